/*
 * Tutorial action that asks ArrowManager to show the shop tab arrow for the shop type given at
 * construction, with the stored offset, text and input delay; it returns early when no
 * ArrowManager instance exists.
 */
using UnityEngine;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_ShowShopTabArrow : ITutorialAction
    {
        private readonly string m_shopType;
        private readonly Vector2 m_offset;
        private readonly string m_text;
        private readonly int m_inputDelay;

        private GTA_ShowShopTabArrow() { }

        public GTA_ShowShopTabArrow(string shopType, Vector2 offset, string text, int inputDelay)
        {
            m_shopType = shopType;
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
            ArrowManager.Instance.ShowShopTabArrow(m_shopType, m_offset, m_text, m_inputDelay);
        }
    }
}
