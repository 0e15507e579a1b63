/*
 * Fills a reward cart from harvests and pays out loot when the cart is full. While enabled, it
 * listens to the local player's greenhouse and resources inventories. Each positive gain of a
 * flower with a non-null origin adds one reward cart certificate to resources. When the resources
 * inventory reports a change to that id and the count has reached the certificate's TargetCount,
 * the count is reset to 0 and a roll from the harvest loot category is granted to the player.
 */
using UnityEngine;
using Alvotia;

namespace Beldabex
{
    public class HarvestRewardTracker : MonoBehaviour
    {
        private const string k_rewardCartID = "reward_cart_cert";

        private Player m_player;
        private RewardCalculator m_rewardHndlr;

        void OnEnable()
        {
            // Subscribes each time the component is enabled; OnDisable removes the same handlers,
            // so the pair keeps at most one subscription.
            m_player = Singleton<PlayerManager>.Instance.LocalPlayer;
            m_player.Greenhouse.InventoryUpdatedEvent += OnGreenhouseItemAdded;
            m_player.Resources.InventoryUpdatedEvent += OnResourceItemAdded;
            m_rewardHndlr = RewardCalculator.Instance;
        }

        void OnDisable()
        {
            if(m_player != null)
            {
                m_player.Greenhouse.InventoryUpdatedEvent -= OnGreenhouseItemAdded;
                m_player.Resources.InventoryUpdatedEvent -= OnResourceItemAdded;
            }
        }

        void OnGreenhouseItemAdded(string id, int count, GameObject origin, Alvotia.Inventory.Inventory<GreenhouseItemData> inventory)
        {
            // Only gains count, only for flower ids and only with a non-null origin; a flower
            // added with no origin object does not move the cart.
            if (count > 0 && BeldabexResources.FlowerCatalogue.ContainsKey(id) && origin != null)
            {
                m_player.Resources.IncrementCount(k_rewardCartID, 1, origin);
            }
        }

        void OnResourceItemAdded(string id, int count, GameObject origin, Alvotia.Inventory.Inventory<Alvotia.Inventory.ItemData> inventory)
        {
            // Without the reward cart certificate in the catalog there is no target, so the cart
            // never pays out.
            if(BeldabexResources.CertificateCatalog.ContainsKey(k_rewardCartID) == false)
            {
                return;
            }

            if (id == k_rewardCartID)
            {
                var cartCount = m_player.Resources[k_rewardCartID].Count;
                // With a target of 10, the tenth harvest triggers the payout. The count is then
                // set to 0, so any overshoot is dropped.
                if (cartCount >= BeldabexResources.CertificateCatalog[k_rewardCartID].TargetCount)
                {
                    //Deduct cart count
                    var cartEntry = m_player.Resources[k_rewardCartID];
                    cartEntry.Count = 0;
                    m_player.Resources.AddEntry(cartEntry, true);


                    //Start Reward Catalog logic
                    var loot = m_rewardHndlr.GetLootInCategory("harvest");
                    // Random.Range on ints excludes its upper end, so it is given rewardMax + 1: a
                    // range of 1 to 3 yields 1, 2 or 3. A maximum of 1 is special-cased to always give 1.
                    var rewardCount = loot.rewardMax == 1 ? 1 : UnityEngine.Random.Range(loot.rewardMin, loot.rewardMax + 1);

                    // An empty item id means the roll gave nothing. Otherwise flowers and tools go
                    // to the greenhouse; map entities, decor and currencies go to resources; and
                    // "xp" goes to experience. An id matching none of these grants nothing.
                    if (string.IsNullOrEmpty(loot.itemID))
                    {
                        //NO LOOT
                    }
                    else if (BeldabexResources.FlowerCatalogue.ContainsKey(loot.itemID)
                    || BeldabexResources.ToolCatalog.ContainsKey(loot.itemID))
                    {
                        m_player.Greenhouse.IncrementCount(loot.itemID, rewardCount, origin);
                    }
                    else if (BeldabexResources.MapEntityCatalog.ContainsKey(loot.itemID)
                        || BeldabexResources.DecorBaseCatalog.ContainsKey(loot.itemID)
                        || BeldabexResources.DecorGiftCatalog.ContainsKey(loot.itemID)
                        || BeldabexResources.CurrencyCatalog.ContainsKey(loot.itemID))
                    {
                        m_player.Resources.IncrementCount(loot.itemID, rewardCount, origin);
                    }
                    else if (loot.itemID == "xp")
                    {
                        m_player.Experience.IncrementExperience(rewardCount, origin);
                    }
                }
            }
        }
    }
}
