/*
 * Shows or hides its own GameObject once, on Awake, from the flower shop config's
 * m_disableAdSwitch flag, following either that flag or its inverse; later changes to the flag are
 * not picked up.
 */
using UnityEngine;

namespace Beldabex
{
    public class AdSwitchSync : MonoBehaviour
    {
        public enum AdSwitchOption
        {
            EnableIfAdsDisabled,
            EnableIfAdsEnabled
        }

        [SerializeField]
        private AdSwitchOption adSwitchOption;

        private void Awake()
        {
            switch (adSwitchOption)
            {
                case AdSwitchOption.EnableIfAdsDisabled:
                    gameObject.SetActive(BeldabexResources.FlowerShopConfig.m_disableAdSwitch);
                    break;

                // An enum value not listed falls through to the EnableIfAdsEnabled behaviour.
                default:
                case AdSwitchOption.EnableIfAdsEnabled:
                    gameObject.SetActive(!BeldabexResources.FlowerShopConfig.m_disableAdSwitch);
                    break;
            }
        }
    }
}
