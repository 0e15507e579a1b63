using UnityEngine;
using Alvotia;
using Alvotia.Inventory;
using System;

namespace Beldabex
{
    /// <summary>
    /// Class that designates particle-based hand off to UI
    /// </summary>
    public class EconomyRewardAnimCtrl : RewardAnimCtrl
    {
        // Particle Prefab to designate resource
        [SerializeField] private GameObject m_iconPrefab = null;
        // Store display where we send new value
        [SerializeField] private BeldabexStoreDisplayCtrl m_storeDisplayCtrl = null;
        [SerializeField] private string m_resourceName = "coins";

        // Cache current persistent value
        private int previousValue = 0;

        protected override void Awake()
        {
            base.Awake();
            // Generate object pool
            if (m_iconPrefab != null)
            {
                // Pools five icons up front to reuse particles.
                m_iconPrefab.CreatePool(5);
            }
        }
        protected override void AddEventListener()
        {
            if (m_player != null)
            {
                m_player.Resources.InventoryUpdatedEvent += handleInventoryChanged;
                // Seeds the baseline so the first update animates only the delta.
                m_player.Resources.TryGetCount(m_resourceName, out previousValue);
            }
        }

        protected override void RemoveEventListener()
        {
            if (m_player != null)
            {
                m_player.Resources.InventoryUpdatedEvent -= handleInventoryChanged;
            }
        }

        /// <summary>
        /// Handle out HandleAnimationRequest
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="amount"></param>
        /// <param name="origin"></param>
        protected override void HandleAnimationRequest(string resourceId, int amount, GameObject origin)
        {
            // Treats a request as the current value plus amount, so the later real inventory event
            // sees no further gain.
            handleInventoryChanged(resourceId, previousValue + amount, origin, null);
        }

        private void handleInventoryChanged(string id, int count, GameObject origin, Inventory<ItemData> inventory)
        {
            // Exit if not currency
            if (!id.Equals(m_resourceName))
            { return; }

            // Calculate 
            int amount = count - previousValue;
            previousValue = count;

            if(amount > 0 && origin != null)
            {
                var view = m_iconPrefab.GetComponent<UISingleView>();
                if(view != null)
                {
                    view.ResetView();
                }
                // Trigger animation
                ShowRewardAnimation(amount, origin, m_iconPrefab);
            }
            else
            {
                // Update persitent display total
                m_storeDisplayCtrl.UpdateInventoryValue(0);
            }
        }

        /// <summary>
        /// Animation complete, perform override if needed...
        /// </summary>
        /// <param name="amount"></param>
        protected override void OnAnimationComplete(int amount)
        {
            // Update total animation
            m_incomingTotal -= amount;

            // The display is shown minus what is still in flight, so it ticks up as each icon
            // lands.
            if (m_storeDisplayCtrl != null)
            {
                m_storeDisplayCtrl.UpdateInventoryValue(-m_incomingTotal);
            }

            // Destroy particle
            base.OnAnimationComplete(amount);
        }

    }

}
