/*
 * Tutorial action that force-closes the open shop. It looks for the HUD scene's shop controller
 * first and falls back to a scene search. The unload flag, false by default, is passed to
 * ForceClose.
 */
using UnityEngine;
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_CloseShop : ITutorialAction
    {
        public readonly bool m_unload;

        public GTA_CloseShop()
        {
            m_unload = false;
        }

        public GTA_CloseShop(bool unload)
        {
            m_unload = unload;
        }

        public void Invoke()
        {
            ShopCtrl shopCtrl = HUDScene.Instance.shopCtrl;
            if (shopCtrl == null)
            {
                shopCtrl = Object.FindObjectOfType<ShopCtrl>();
            }
            if (shopCtrl == null)
            {
                return;
            }

            if (shopCtrl.IsShopOpen)
            {
                shopCtrl.ForceClose(m_unload);
            }
        }
    }
}
