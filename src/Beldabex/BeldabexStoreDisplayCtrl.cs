/*
 * Shows the local player's balance of one resource and keeps it current by subscribing to the
 * player's inventory updates. The player is looked up lazily from PlayerManager and cached.
 * InitValue sets the starting value and hands the resource ID to an optional sale banner, and the
 * listener overrides add or remove OnInventoryUpdate only while m_updateAutomatically is set. Sale
 * display updates also pass the catalogue's sale end date on to the banner.
 */
using Alvotia;
using Alvotia.Inventory;
using Alvotia.Store;
using UnityEngine;

namespace Beldabex
{
    public class BeldabexStoreDisplayCtrl : StoreDisplayCtrl
    {
        [SpaceAttribute(10)]
        [SerializeField]
        private BeldabexSaleBannerCtrl m_saleBanner = null;

        protected Player m_player;

        [SerializeField]
        private bool m_updateAutomatically = true;

        /// <summary>
        /// Shows the current count plus delta, e.g. 40 with delta -5 shows 35; it reads m_player
        /// directly, so before the lazy lookup the count is 0.
        /// </summary>
        public void UpdateInventoryValue(int delta = 0)
        {
            int count = 0;
            if (m_player != null)
            {
                m_player.Resources.TryGetCount(ResourceID, out count);
            }
            HandleInventoryChanged(ResourceID, count + delta, Vector3.zero);
        }

        private Player LocalPlayer
        {
            get
            {
                // The first non-null player is cached; while PlayerManager is absent it returns
                // null and retries on the next access.
                if (m_player == null && Singleton<PlayerManager>.Instance != null)
                {
                    m_player = Singleton<PlayerManager>.Instance.LocalPlayer;
                }
                return m_player;
            }
        }

        protected override void InitValue()
        {
            if (m_saleBanner != null)
            {
                m_saleBanner.ResourceID = ResourceID;
            }

            var count = 0;
            if (LocalPlayer != null)
            {
                LocalPlayer.Resources.TryGetCount(ResourceID, out count);
            }
            SetValue(count, Vector3.zero);
        }

        protected override void StartResourceListener()
        {
            if (LocalPlayer != null && m_updateAutomatically)
            {
                LocalPlayer.Resources.InventoryUpdatedEvent += OnInventoryUpdate;
            }
        }

        protected override void StopResourceListener()
        {
            if (LocalPlayer != null && LocalPlayer.Resources != null && m_updateAutomatically)
            {
                LocalPlayer.Resources.InventoryUpdatedEvent -= OnInventoryUpdate;
            }
        }

        protected void OnInventoryUpdate(string resourceID, int amount, GameObject origin, Inventory<ItemData> inventory)
        {
            Vector3 pos;
            pos = new Vector3();

            // The event's origin is ignored and the change is shown at the zero position.
            HandleInventoryChanged(resourceID, amount, pos);
        }

        public override void UpdateSaleDisplay(SaleDisplayCtrl saleDisplayCtrl, System.DateTime saleEndDate)
        {
            base.UpdateSaleDisplay(saleDisplayCtrl, saleEndDate);
            if (m_saleBanner != null)
            {
                // The banner's end date comes from the catalogue rather than the saleEndDate
                // argument.
                m_saleBanner.EndDate = Catalogue.GetSaleEndDate();
            }
        }

        public override void OnEntryPointSelected()
        {
            // Store entry is logged before the base handler runs.
            Singleton<BeldabexAnalytics>.Instance.LogStoreEntered(ResourceID, "freemium_bar", false);
            base.OnEntryPointSelected();
        }
    }
}
