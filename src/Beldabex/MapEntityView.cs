/*
 * Renders a map entity: it mirrors the sprite to show the four facings and plays a selection
 * trigger on the animator. The selection state is kept in m_isSelected. SetSelected updates it,
 * and it also gates the trigger and keeps the FadeInOut coroutine pulsing.
 */
using System.Collections;
using UnityEngine;

namespace Beldabex
{
    public class MapEntityView : MonoBehaviour
    {
        public enum Rotation
        {
            North,
            East,
            South,
            West
        }

        /// <summary>
        /// FadeInOut scales each colour by cos(2πt) × 0.18 + 0.82, so brightness swings between
        /// 0.64 and 1.0 once per second.
        /// </summary>
        public const float k_fadeAmplitude = 0.18f;
        public const float k_maxAmplitudeDiff = 0.82f;
        public const float k_twoPi = 2f * Mathf.PI;

        [SerializeField] protected SpriteRenderer[] m_spriteRenderers;

        [SerializeField]
        [Space(10)]
        protected Animator m_animator;
        protected bool m_isSelected;
        [SerializeField] protected string m_selectedTriggerName = "IsSelected";

        protected virtual void OnBecameVisible() {}
        protected virtual void OnBecameInvisible() {}

        public virtual void SetRotation(Rotation rotation)
        {
            // North and South force a positive X scale, while East and West force a negative one,
            // and the size is kept. For example, a scale of (-2, 1, 1) becomes (2, 1, 1) when
            // facing North and stays (-2, 1, 1) when facing East.
            switch (rotation)
            {
                case Rotation.North:
                case Rotation.South:
                    Vector3 iso = transform.localScale;
                    transform.localScale = new Vector3(Mathf.Abs(iso.x), iso.y, iso.z);
                    break;
                default:
                    Vector3 ortho = transform.localScale;
                    transform.localScale = new Vector3(Mathf.Abs(ortho.x) * -1, ortho.y, ortho.z);
                    break;
            }
            PlaySelectedAnim();
        }

        public virtual void SetSelected(bool isSelected)
        {
            // A repeated call with the same state returns early, so the trigger does not replay.
            if (isSelected == m_isSelected)
            {
                return;
            }

            m_isSelected = isSelected;
            // Both this object and its parent are activated on every state change, including
            // deselection.
            gameObject.transform.parent.gameObject.SetActive(true);
            gameObject.SetActive(true);

            PlaySelectedAnim();
        }

        protected IEnumerator FadeInOut()
        {
            if (m_spriteRenderers == null)
            {
                yield break;
            }

            // The original colours are saved once, so each frame scales from them instead of
            // compounding the change.
            int count = m_spriteRenderers.Length;
            Color[] origColours = new Color[count];
            for (int i = 0; i < count; ++i)
            {
                SpriteRenderer renderer = m_spriteRenderers[i];
                if (renderer != null)
                {
                    origColours[i] = renderer.color;
                }
            }

            while (m_isSelected)
            {
                for (int i = 0; i < count; ++i)
                {
                    SpriteRenderer renderer = m_spriteRenderers[i];
                    if (renderer != null)
                    {
                        float cosValue = Mathf.Cos(Time.time * k_twoPi) * k_fadeAmplitude + k_maxAmplitudeDiff;
                        // The three-argument Color constructor sets alpha to 1, so any
                        // transparency is lost while pulsing until the original colours are
                        // restored below.
                        renderer.color = new Color(origColours[i].r * cosValue, origColours[i].g * cosValue, origColours[i].b * cosValue);
                    }
                }
                yield return null;
            }

            for (int i = 0; i < count; ++i)
            {
                SpriteRenderer renderer = m_spriteRenderers[i];
                if (renderer != null)
                {
                    renderer.color = origColours[i];
                }
            }
        }

        protected virtual void PlaySelectedAnim()
        {
            if (m_isSelected && m_animator != null && !string.IsNullOrEmpty(m_selectedTriggerName))
            {
                m_animator.SetTrigger(m_selectedTriggerName);
            }
        }
    }
}
