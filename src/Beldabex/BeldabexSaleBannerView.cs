/*
 * Drives a sale banner: it shows or hides the banner through an animated panel, copies a
 * time-remaining string into a text label, and moves the banner to a world-space Y position.
 * Setting TimeRemainingTxt pushes the text to the label at once. SetTargetPosition restarts a
 * single stored coroutine, so only one move runs at a time. A move either interpolates Y over a
 * duration or, with zero time, pins Y while the panel animates, keeping whatever X the animation
 * sets.
 */
using Alvotia;
using Alvotia.Store;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Beldabex
{
    public class BeldabexSaleBannerView : MonoBehaviour
    {
        [SerializeField]
        private AnimatedPanel   m_animPanel = null;

        [SerializeField]
        private TextMeshProUGUI m_saleTimeTxt = null;

        /// <summary>
        /// Handle of the last started move, kept so a new target stops the previous move before it
        /// can fight over the position.
        /// </summary>
        Coroutine               m_routine;

        private string m_timeRemainingTxt = string.Empty;

        [SerializeField]
        private RectTransform m_view = null;

        public RectTransform View
        {
            get
            {
                return m_view;
            }
        }

        public AnimatedPanel AnimatedPanel
        {
            get
            {
                return m_animPanel;
            }
        }

        public string TimeRemainingTxt
        {
            get
            {
                return m_timeRemainingTxt;
            }
            set
            {
                m_timeRemainingTxt = value;
                // The label is refreshed on every assignment, even when the text is unchanged.
                UpdateBannerSaleTxt();
            }
        }

        private void UpdateBannerSaleTxt()
        {
            if (m_saleTimeTxt != null)
            {
                m_saleTimeTxt.text = TimeRemainingTxt;
            }
        }

        public void Hide()
        {
            m_animPanel.Hide();
        }

        public void Show()
        {
            m_animPanel.Show();
        }

        /// <summary>
        /// Only pos.y is used; X is taken from the transform each frame and Z from where the move
        /// starts.
        /// </summary>
        public void SetTargetPosition(Vector3 pos, float time = 0)
        {
            if (m_routine == null)
            {
                m_routine = StartCoroutine(LerpToTargetYPosition_cr(pos.y, time));
            }
            else
            {
                StopCoroutine(m_routine);
                m_routine = StartCoroutine(LerpToTargetYPosition_cr(pos.y, time));
            }
        }

        private IEnumerator LerpToTargetYPosition_cr(float globalYPosition, float time)
        {
            Vector3 startPos = transform.position;
            Vector3 targetPos = startPos;

            targetPos.y = globalYPosition;

            if (time > 0)
            {
                float elapseTime = 0;
                float targetTime = time;
                // Example: with time 0.5, pct climbs from 0 toward 1 frame by frame; Vector3.Lerp
                // clamps pct above 1, and the final assignment below snaps exactly to the target.
                while (elapseTime <= targetTime)
                {
                    float pct = elapseTime / targetTime;
                    transform.position = Vector3.Lerp(startPos, targetPos, pct);
                    yield return null;
                    elapseTime += Time.deltaTime;

                    // X is re-read after each frame so horizontal motion applied elsewhere is
                    // kept; only Y is interpolated.
                    startPos.x = targetPos.x = transform.position.x;
                }
            }
            else
            {
                // With no duration, Y is held at the target each frame for as long as the panel
                // animates; if it is not animating, the loop is skipped and the snap below applies
                // at once.
                while (AnimatedPanel.isAnimating)
                {
                    startPos.x = targetPos.x = transform.position.x;
                    transform.position = targetPos;
                    yield return null;
                }
            }
            transform.position = targetPos;
        }
    }
}
