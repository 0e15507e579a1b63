/*
 * Turns the sibling ShopCtrl's opened and closed events into named EventDispatcher events, passing
 * the opened subshop's type name as text.
 */
using UnityEngine;
using Alvotia.EventDispatcher;


namespace Beldabex
{
    // This class executes shop EventDispatcher events
    public class ShopCtrlEventDispatcher : MonoBehaviour
    {
        private ShopCtrl m_shopCtrl;
        
        void Awake()
        {
            m_shopCtrl = GetComponent<ShopCtrl>();
        }

        /// <summary>
        /// Awake runs before OnEnable, so the ShopCtrl lookup is already done. Handlers stay
        /// attached only while this component is enabled, and nothing is attached if no ShopCtrl
        /// shares the GameObject.
        /// </summary>
        void OnEnable()
        {
            if (m_shopCtrl != null)
            {
                m_shopCtrl.ShopOpenedEvent += handleShopOpened;
                m_shopCtrl.ShopClosedEvent += handleShopClosed;
            }
        }

        void OnDisable()
        {
            if (m_shopCtrl != null)
            {
                m_shopCtrl.ShopOpenedEvent -= handleShopOpened;
                m_shopCtrl.ShopClosedEvent -= handleShopClosed;
            }
        }

        private void handleShopOpened(ShopCtrl sender, SubshopCtrl subshop, bool wasForced)
        {            
            EventDispatcher.PushEvent("Shop_OnOpen", subshop.Type.ToString());
        }
        
        private void handleShopClosed(ShopCtrl sender, bool wasForced)
        {
            EventDispatcher.PushEvent("Shop_OnClose");    
        }
    }
}
