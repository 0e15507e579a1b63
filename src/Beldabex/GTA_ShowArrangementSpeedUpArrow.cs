/*
 * Tutorial action that asks ArrowManager to show the arrangement speed-up arrow with the offset,
 * text and input delay fixed at construction; without an ArrowManager instance it returns early.
 */
using UnityEngine;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_ShowArrangementSpeedUpArrow : ITutorialAction
    {
        private readonly Vector2 m_offset;
        private readonly string m_text;
        private readonly int m_inputDelay;

        private GTA_ShowArrangementSpeedUpArrow() { }

        public GTA_ShowArrangementSpeedUpArrow(Vector2 offset, string text, int inputDelay)
        {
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
            ArrowManager.Instance.ShowArrangementSpeedUpArrow(m_offset, m_text, m_inputDelay);
        }
    }
}
