/*
 * Tutorial action that shows a drag arrow. The arrow is untargeted when the target string is
 * empty; otherwise it is anchored to a GameObject resolved through TargetId and then
 * GameObject.Find. An unresolved target logs a warning and shows nothing, and a missing
 * ArrowManager makes the action do nothing.
 */
using UnityEngine;
using Alvotia.Tutorials;
using Alvotia;

namespace Beldabex
{
    public class GTA_ShowDragArrow : ITutorialAction
    {
        private readonly string m_target;
        private readonly Vector2 m_offset;
        private readonly string m_text;
        private readonly int m_inputDelay;

        private GTA_ShowDragArrow() { }

        public GTA_ShowDragArrow(string target, Vector2 offset, string text, int inputDelay)
        {
            // Slashes and spaces are trimmed from both ends, so a target of "/" becomes empty and
            // selects the untargeted drag arrow.
            m_target = target.Trim(new char[] { '/', ' ' });
            m_offset = offset;
            m_text = text;
            m_inputDelay = inputDelay;
        }

        public void Invoke()
        {
            if (ArrowManager.Instance == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(m_target))
            {
                // Target unspecified: show arrow without any target supplied
                ArrowManager.Instance.ShowDragArrow(m_offset, m_text, m_inputDelay);
            }
            else
            {
                // First, let's check our TargetId LUTs.
                GameObject target = TargetId.Get(m_target);            

                // As a back up, we can just do a basic Find highway.
                if (target == null)
                {
                    target = GameObject.Find(m_target);
                }

                if (target != null)
                {
                    //Show arrow with target specified
                    ArrowManager.Instance.ShowDragArrow(target.transform, m_offset, m_text, m_inputDelay);
                }
                else
                {
                    Debug.LogWarning("Target not found: " + m_target);
                }
            }
        }
    }
}
