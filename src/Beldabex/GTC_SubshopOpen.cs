using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    /// <summary>
    /// Tutorial condition that is true when the shop is open and its current subshop's name equals
    /// the given name. It returns false if no ShopCtrl, open shop or current subshop exists, and
    /// the ShopCtrl is held on the instance after it is first found.
    /// </summary>
    public class GTC_SubshopOpen : ITutorialCondition
    {
        private readonly string m_shopName;
        private ShopCtrl m_shopCtrl;

        private GTC_SubshopOpen()
        {}

        public GTC_SubshopOpen(string shopName)
        {
            m_shopName = shopName;
        }

        public bool Evaluate()
        {
            if(m_shopCtrl == null)
            {
                m_shopCtrl = UnityEngine.Object.FindObjectOfType<ShopCtrl>();
            }

            if(m_shopCtrl == null)
            {
                return false;
            }
        
            if(!m_shopCtrl.IsShopOpen)
            {
                return false;
            }

            SubshopCtrl subShop = m_shopCtrl.GetCurrentSubShop();
            if(subShop == null)
            {
                return false;
            }

            // The name comparison is exact string equality, so a differently cased name fails.
            return subShop.name.Equals(m_shopName);
        }
    }
}
