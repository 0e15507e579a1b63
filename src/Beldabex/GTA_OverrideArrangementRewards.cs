/*
 * Tutorial action that gives the scene's FlowerShopCtrl a fresh reward override holding the coins,
 * experience and prestige fixed at construction.
 */
using UnityEngine;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_OverrideArrangementRewards : ITutorialAction
    {
        private readonly int m_coins;
        private readonly int m_experience;
        private readonly int m_prestige;

        private GTA_OverrideArrangementRewards() { }

        public GTA_OverrideArrangementRewards(int coins, int experience, int prestige)
        {
            m_coins = coins;
            m_experience = experience;
            m_prestige = prestige;
        }

        public void Invoke()
        {
            FlowerShopCtrl flowerShopCtrl = Object.FindObjectOfType<FlowerShopCtrl>();
            if (flowerShopCtrl != null)
            {
                // A new object is created on each call, so earlier override values are replaced
                // rather than changed in place.
                flowerShopCtrl.RewardOverride = new ArrangementRewardData();
                flowerShopCtrl.RewardOverride.coins = m_coins;
                flowerShopCtrl.RewardOverride.experience = m_experience;
                flowerShopCtrl.RewardOverride.prestige = m_prestige;
            }
        }
    }
}
