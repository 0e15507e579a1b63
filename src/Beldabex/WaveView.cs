/*
 * Loops a wave sprite's colour between m_inColour and m_outColour, holding each colour for
 * m_downTime. Start launches Run, which chains the FadeTo and Wait coroutines. It also reports
 * when the sprite becomes visible or invisible through VisibilityChangedEvent.
 */
namespace Beldabex
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class WaveView : MonoBehaviour
    {
        public Color m_inColour;
        public Color m_outColour;
        [SerializeField]
        private SpriteRenderer m_waveSprite;
        public bool m_isRunning = true;
        public float m_fadeTime = 1f;
        public float m_downTime = 1f;
        public Action<WaveView, bool> VisibilityChangedEvent;

        /// <summary>
        /// Lerps from the colour at the moment the fade starts. With a time of 1, the sprite is
        /// halfway there after 0.5 seconds.
        /// </summary>
        protected IEnumerator FadeTo(Color color, float time)
        {
            float elapsedTime = 0f;
            Color origColour = this.m_waveSprite.color;
            // Exits once the elapsed time reaches the fade time, then sets the target exactly.
            // A time of 0 or less sets the target without waiting a frame.
            while (elapsedTime < time)
            {
                elapsedTime += Time.deltaTime;
                this.m_waveSprite.color = Color.Lerp(origColour, color, elapsedTime / time);
                yield return null;
            }
            this.m_waveSprite.color = color;
        }

        protected void OnBecameInvisible()
        {
            if (this.VisibilityChangedEvent != null)
            {
                this.VisibilityChangedEvent(this, false);
            }
        }

        protected void OnBecameVisible()
        {
            if (this.VisibilityChangedEvent != null)
            {
                this.VisibilityChangedEvent(this, true);
            }
        }

        /// <summary>
        /// m_isRunning is checked only between full cycles, so clearing it stops the loop after the
        /// current cycle ends. While it is false, the coroutine checks again every frame.
        /// </summary>
        protected IEnumerator Run()
        {
            while (true)
            {
                while (this.m_isRunning)
                {
                    yield return this.FadeTo(this.m_inColour, this.m_fadeTime);
                    yield return this.Wait(this.m_downTime);
                    yield return this.FadeTo(this.m_outColour, this.m_fadeTime);
                    yield return this.Wait(this.m_downTime);
                }
                yield return null;
            }
        }

        protected void Start()
        {
            base.StartCoroutine(this.Run());
        }

        /// <summary>
        /// Any positive time waits at least one frame; a time of 0 or less returns at once.
        /// </summary>
        protected IEnumerator Wait(float time)
        {
            float elapsedTime = 0f;
            while (elapsedTime < time)
            {
                elapsedTime += Time.deltaTime;
                yield return null;
            }
        }
    }
}
