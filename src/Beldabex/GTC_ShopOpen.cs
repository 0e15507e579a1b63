using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    /// <summary>
    /// Tutorial condition that is true while the scene's ShopCtrl reports the shop as open. It
    /// returns false when no ShopCtrl can be found.
    /// </summary>
    public class GTC_ShopOpen : ITutorialCondition
    {
        private ShopCtrl m_shopCtrl;

        public GTC_ShopOpen()
        {
            // intentionally empty
        }

        public bool Evaluate()
        {
            // The controller is held after it is first found, so the scene is searched only while
            // none is held.
            if(m_shopCtrl == null)
            {
                m_shopCtrl = UnityEngine.Object.FindObjectOfType<ShopCtrl>();
            }

            if(m_shopCtrl == null)
            {
                return false;
            }
        
            return m_shopCtrl.IsShopOpen;
        }
    }
}
