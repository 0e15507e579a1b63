/*
 * Tutorial action that asks ArrowManager to show the layout arrow for the layout index and child
 * name given at construction, along with the stored offset, text and input delay; it returns early
 * when no ArrowManager instance exists.
 */
using UnityEngine;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_ShowLayoutArrow : ITutorialAction
    {
        private readonly int m_index;
        private readonly string m_childName;
        private readonly Vector2 m_offset;
        private readonly string m_text;
        private readonly int m_inputDelay;

        private GTA_ShowLayoutArrow() { }

        public GTA_ShowLayoutArrow(int index, string childName, Vector2 offset, string text, int inputDelay)
        {
            m_index = index;
            m_childName = childName;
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
            ArrowManager.Instance.ShowLayoutArrow(m_index, m_childName, m_offset, m_text, m_inputDelay);
        }
    }
}
