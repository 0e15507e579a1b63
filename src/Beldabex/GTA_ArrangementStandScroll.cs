/*
 * Tutorial action that turns scrolling of the flower shop's display stand view on or off, using
 * the FlowerShopCtrl found in the scene; without one, Invoke has no effect.
 */
using UnityEngine;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_ArrangementStandScroll : ITutorialAction
    {
        private readonly bool m_scrollEnabled;

        private GTA_ArrangementStandScroll() { }

        public GTA_ArrangementStandScroll(bool scrollEnabled)
        {
            m_scrollEnabled = scrollEnabled;
        }

        public void Invoke()
        {
            FlowerShopCtrl flowerShopCtrl = Object.FindObjectOfType<FlowerShopCtrl>();
            if (flowerShopCtrl != null)
            {
                flowerShopCtrl.displayStandViewCtrl.SetScrollEnabled(m_scrollEnabled);
            }
        }
    }
}
