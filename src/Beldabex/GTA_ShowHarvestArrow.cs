/*
 * Tutorial action that asks ArrowManager to show the harvest arrow for the planter id given at
 * construction, with the stored offset, text and input delay; it returns early when no
 * ArrowManager instance exists.
 */
using UnityEngine;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_ShowHarvestArrow : ITutorialAction
    {
        private readonly string m_planterId;
        private readonly Vector2 m_offset;
        private readonly string m_text;
        private readonly int m_inputDelay;

        private GTA_ShowHarvestArrow() { }

        public GTA_ShowHarvestArrow(string planterId, Vector2 offset, string text, int inputDelay)
        {
            m_planterId = planterId;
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
            ArrowManager.Instance.ShowHarvestArrow(m_planterId, m_offset, m_text, m_inputDelay);
        }
    }
}
