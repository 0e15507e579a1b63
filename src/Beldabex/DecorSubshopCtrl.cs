/*
 * Runs a scrollable decor shop page. On first activation it copies every entry of the subclass's
 * catalog into m_entries, sorts them by unlock level, resource count and score, and subscribes to
 * the player's decor inventory so any change redraws the scroller. CellAtIndex and UpdateEntry
 * fill each cell, showing a locked, draggable or purchasable state depending on SelectableCells.
 * ProceedWithPurchaseAttempt checks pending shipments, storage and funds before BuyDecor charges
 * currency, adds the item, queues or clears a shipment and saves the player. An optional inventory
 * copy lets callers stage counts and later write them back with ApplyInventoryChanges.
 */
using Alvotia;
using Alvotia.Cataloging;
using Alvotia.Ads;
using Alvotia.Inventory;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beldabex
{
    public abstract class DecorSubshopCtrl : SubshopCtrl
    {
        /// <summary>
        /// Found with GetComponentInParent during the first Activate, so it is null until then.
        /// </summary>
        public Canvas m_canvas { get; private set; }

        /// <summary>
        /// Defaults to true. When false the shop is in purchase mode: cells show buy buttons and
        /// ship times, are not draggable, and Sort drops entries with zero ShippingTime and zero
        /// CostScore.
        /// </summary>
        private bool m_selectableCells = true;

        public bool SelectableCells
        {
            get { return m_selectableCells; }
            // Marks every ShopSelectable below this object, including inactive ones, as Stationary
            // when selection is turned off. It does not re-sort or refresh cells, so the filter
            // Sort applied at activation stays as it was.
            set
            {
                m_selectableCells = value;
                var selectables = transform.GetComponentsInChildren<ShopSelectable>(true);
                for(int i = 0; i < selectables.Length; i++)
                {
                    selectables[i].Stationary = !m_selectableCells;
                }
            }
        }

        public override int NumberOfCells
        {
            get
            {
                // Zero until Activate has filled m_entries; after Sort it counts only the entries
                // that survived filtering.
                return m_entries != null ? m_entries.Length : 0;
            }
        }

        /// <summary>
        /// Staged inventory snapshot. While non-null, GetInventoryEntry reads only from it and
        /// never falls back to the player's decor inventory.
        /// </summary>
        private InventoryEntry<DecorItemData>[] m_inventoryCopy;

        /// <summary>
        /// Gets an inventory entry using it's id.
        /// </summary>
        public InventoryEntry<DecorItemData> GetInventoryEntry(string entryId)
        {
            // An ID missing from a loaded copy returns null even when the live inventory holds it.
            if(m_inventoryCopy != null)
            {
                for(int i = 0; i < m_inventoryCopy.Length; i++)
                {
                    if(m_inventoryCopy[i].ID.CompareTo(entryId) == 0)
                    {
                        return m_inventoryCopy[i];
                    }
                }
            }
            else if (m_player.DecorInventory.Contains(entryId))
            {
                return m_player.DecorInventory.GetEntry(entryId);
            }
            return null;
        }

        public void LoadInventoryCopy(FixedSizeInventory<DecorItemData> sourceInventory)
        {
            // A null source means the player's own decor inventory; the subclass's EntryTag is
            // passed to CopyTo as an int.
            if(sourceInventory == null)
            {
                sourceInventory = m_player.DecorInventory;
            }
            sourceInventory.CopyTo(out m_inventoryCopy, (int)EntryTag);
        }

        public void DiscardInventoryCopy()
        {
            // Afterwards lookups go back to the live inventory; staged counts that were not
            // applied first are lost.
            m_inventoryCopy = null;
        }

        public void ApplyInventoryChanges(FixedSizeInventory<DecorItemData> destinationInventory)
        {
            // Writes each staged count back by ID with SetCount, defaulting to the player's decor
            // inventory. Does nothing without a copy, and the copy stays loaded afterwards.
            if(destinationInventory == null)
            {
                destinationInventory = m_player.DecorInventory;
            }
            if (m_inventoryCopy != null)
            {
                for (int i = 0; i < m_inventoryCopy.Length; i++)
                {
                    destinationInventory.SetCount(m_inventoryCopy[i].ID, m_inventoryCopy[i].Count);
                }
            }
        }

        /// <summary>
        /// Handed to every decor cell in CellAtIndex.
        /// </summary>
        [SerializeField]
        private ShopItemAdCtrl m_adCtrl;

        [SerializeField]
        protected ResourcePathCatalog m_resourcePaths;
        [SerializeField]
        protected GameObject m_shopSelectable;
        public abstract BeldabexResources.BeldabexTag EntryTag { get; }
        public abstract WELRIVEX.Catalog<DecorEntry> BeldabexCatalog { get; }
        /// <summary>
        /// Display order of the cells: cell indices, view.m_entryIndex and ShopSelectable.m_index
        /// all index into this array, so re-sorting it changes which entry each index refers to.
        /// </summary>
        protected DecorEntry[] m_entries;
        protected Player m_player;
        protected ShopItemView m_activeCell;

        public override void Activate()
        {
            // Setup runs only while not loaded. Sort needs the player, so with no local player the
            // entries stay in catalog order and no inventory subscription is made.
            if (!IsLoaded)
            {
                m_player = PlayerManager.Instance.LocalPlayer;
                m_canvas = GetComponentInParent<Canvas>();
                if (m_player != null)
                {
                    m_player.DecorInventory.InventoryUpdatedEvent += OnResourcesUpdated;
                }
                m_entries = new DecorEntry[BeldabexCatalog.Count];
                BeldabexCatalog.Values.CopyTo(m_entries, 0);

                if (m_player != null)
                {
                    Sort();
                }
            }
            base.Activate();
            // Runs on every activation, not only the first, so cells are redrawn each time the
            // shop opens.
            m_subshopView.Scroller.RefreshView();
        }

        protected abstract int ResourcePathIndex { get; }

        protected abstract int LockedResourcePathIndex { get; }

        public override void Deactivate()
        {
            base.Deactivate();
        }

        /// <summary>
        /// Three outcomes. A shipment still under way is sped up with gems through the final
        /// BuyDecor call. A finished shipment is only removed. With no shipment, a new item is
        /// bought with gems or coins after the storage and funds checks.
        /// </summary>
        public override void ProceedWithPurchaseAttempt(ShopItemView view)
        {
            // view.index is the cell index set in CellAtIndex.
            var entry = m_entries[view.index];

            var decorShipmentData = m_player.FlowerShopData.GetDecorShipmentData(entry.ID);
            if(decorShipmentData != null)
            {
                // Speeding up needs the gem speed-up cost; a shortfall opens the gem store and
                // aborts.
                if(decorShipmentData.shipTimeRemaining > 0)
                {
                    int cost = decorShipmentData.GetSpeedUpCost();
                    if (m_player.Resources["gems"].Count < cost)
                    {
                        Alvotia.Store.Store.Instance.OpenStoreFront("gems", 0f);
                        return;
                    }
                }
                else
                {
                    // A shipment whose time has run out is cleared without charging or buying.
                    m_player.FlowerShopData.RemoveDecorShipment(decorShipmentData);
                    return;
                }
            }
            else
            {
                // Full storage fires m_storageFullEvent instead of buying.
                if(m_player.DecorInventory.ItemCount >= m_player.DecorInventory.Size)
                {
                    m_storageFullEvent.Invoke();
                    return;
                }
                // A positive GemCost makes the item gem-priced and its CoinCost is ignored;
                // BuyDecor makes the same choice when charging.
                if (entry.GemCost > 0)
                {
                    if (m_player.Resources["gems"].Count < entry.GemCost)
                    {
                        Alvotia.Store.Store.Instance.OpenStoreFront("gems", 0f);
                        return;
                    }
                    // Balance over price before paying, for analytics: 30 gems for a 10-gem item
                    // logs 3.0.
                    float gemsRatio = entry.GemCost > 0 ? (float)m_player.Resources["gems"].Count / (float)entry.GemCost : 0.0f;
                    BuyDecor(view as DecorShopItemView, decorShipmentData);
                    Singleton<BeldabexAnalytics>.Instance.LogDecorHardPurchase(entry.ID, entry.GemCost, gemsRatio);
                }
                else
                {
                    // A coin shortfall hands off to the missing-resources flow instead of opening
                    // the store.
                    if (m_player.Resources["coins"].Count < entry.CoinCost)
                    {
                        AttemptSupplimentPurchase(view as DecorShopItemView, "coins", entry.CoinCost);
                        return;
                    }
                    float coinRatio = entry.CoinCost > 0 ? (float)m_player.Resources["coins"].Count / (float)entry.CoinCost : 0.0f;
                    BuyDecor(view as DecorShopItemView, decorShipmentData);
                    Singleton<BeldabexAnalytics>.Instance.LogDecorSoftPurchase(entry.ID, entry.CoinCost, coinRatio);
                }
                // Returning here keeps the final BuyDecor call for the speed-up case only.
                return;
            }

            BuyDecor(view as DecorShopItemView, decorShipmentData);
        }

        /// <summary>
        /// Closes the HUD shop, registers a callback on MissingResourcesCtrl and asks it to buy the
        /// missing currency. The callback buys the decor and reopens the shop only when that
        /// purchase succeeds.
        /// </summary>
        private void AttemptSupplimentPurchase(DecorShopItemView view, string currencyID, int amt)
        {
            if (HUDScene.Instance.shopCtrl != null)
            {
                HUDScene.Instance.shopCtrl.ForceClose();
            }

            var differenceAmount = Mathf.Abs(m_player.Resources[currencyID].Count - amt);
            var currencyEntry = BeldabexResources.CurrencyCatalog[currencyID];
            // Balance captured before the missing currency is bought, so the logged ratio reflects
            // what the player had: 40 coins for a 100-coin item logs 0.4.
            int currencyCount = m_player.Resources[currencyID].Count;

            var missingResourcesCtrl = MissingResourcesCtrl.Instance;
            missingResourcesCtrl.SetPurchaseListener(delegate (bool result)
            {
                if (result)
                {
                    // Entry and shipment state are looked up when the callback runs, not when it
                    // was registered.
                    var entry = m_entries[view.index];
                    var decorShipmentData = m_player.FlowerShopData.GetDecorShipmentData(entry.ID);
                    BuyDecor(view, decorShipmentData);
                    float coinRatio = amt > 0 ? (float)currencyCount / (float)amt : 0f;
                    Singleton<BeldabexAnalytics>.Instance.LogDecorSupplimentPurchase(entry.ID, amt, coinRatio, missingResourcesCtrl.SupplimentCost);
                    if (HUDScene.Instance.shopCtrl != null)
                    {
                        HUDScene.Instance.shopCtrl.ForceOpen();
                    }
                }
            });

            // The full price amt is passed, not the shortfall.
            missingResourcesCtrl.PurchaseMissingResource("decor_shop", currencyEntry, amt);
        }

        private void BuyDecor(DecorShopItemView view, DecorShipmentData decorShipmentData)
        {
            // A failed DecorShopItemView cast upstream arrives here as null and is logged only
            // when m_allowDebug is set.
            if (view == null)
            {
                if (m_allowDebug)
                {
                    Debug.LogError("DecorSubShopCtrl: Cell view is not a DecorShopItemView. Purchase was not made.");
                }
                return;
            }
            // Uses the m_entryIndex stored by CellAtIndex rather than view.index.
            var entry = m_entries[view.m_entryIndex];

            if(decorShipmentData != null)
            {
                // Gems are charged only while the shipment is still running; in either case the
                // shipment is removed.
                if (decorShipmentData.shipTimeRemaining > 0)
                {
                    int speedUpCost = decorShipmentData.GetSpeedUpCost();

                    int numberOfPurchaseItems = m_player.Resources["gems"].Count;
                    m_player.Resources.IncrementCount("gems", -speedUpCost);
                    // Pre-payment balance over speed-up cost: 50 gems against a 25-gem speed-up
                    // logs 2.0.
                    float ratio = speedUpCost > 0 ? (float)numberOfPurchaseItems / (float)speedUpCost : 0.0f;
                    Singleton<BeldabexAnalytics>.Instance.LogSpeedUpShipment(ratio, speedUpCost);
                }
                m_player.FlowerShopData.RemoveDecorShipment(decorShipmentData);
            }
            else
            {
                if (entry.GemCost > 0)
                {
                    m_player.Resources.IncrementCount("gems", -entry.GemCost);
                }
                else
                {
                    m_player.Resources.IncrementCount("coins", -entry.CoinCost);
                }
                // The item joins the inventory immediately while a shipment is also queued;
                // UpdateEntry subtracts one from the shown count while that shipment exists.
                m_player.DecorInventory.IncrementCount(entry.ID, 1, null, true, entry.Tag);
                
                // Rate is the gem value of ShippingScore rounded up, divided by ShippingTime: a
                // value of 7.2 rounds to 8, and a ShippingTime of 4 gives 2.0.
                float shippingRate = Mathf.Ceil(BeldabexResources.EconomyConverter.PointsToValue("gems", entry.ShippingScore)) / entry.ShippingTime;
                m_player.FlowerShopData.AddDecorShipment(entry.ID, entry.ShippingTime, shippingRate, "gems", Alvotia.RestfulService.ServiceSession.ServerNow);
            }

            // Both inventory and game state changed, so both components are marked dirty before
            // saving.
            m_player.MarkComponentDirty(Player.PlayerComponent.Inventory);
            m_player.MarkComponentDirty(Player.PlayerComponent.GameState);
            Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer.Save();

            // Redraws this cell right away with its new state.
            UpdateEntry(view, entry, view.m_entryIndex);
        }

        public override void UnloadShop()
        {
            // Removes the handler added in Activate.
            if (m_player != null)
            {
                m_player.DecorInventory.InventoryUpdatedEvent -= OnResourcesUpdated;
            }
            base.UnloadShop();
        }

        public override void CellAtIndex(InfiniteScrollCell cell, int index)
        {
            // Cells that are not DecorShopItemView only get their index set.
            if (cell != null)
            {
                //Setup the cell view for the specified entry.
                cell.index = index;
                var decorCell = cell as DecorShopItemView;
                if (decorCell != null)
                {
                    decorCell.m_adCtrl = m_adCtrl;
                    var entry = m_entries[index];

                    decorCell.SetShop(this);

                    decorCell.Name.text = entry.Name;
                    // BuyDecor reads this index back, so it must be set before any purchase from
                    // the cell.
                    decorCell.m_entryIndex = index;

                    UpdateEntry(decorCell, entry, index);
                }
            }
        }

        /// <summary>
        /// An entry counts as unlocked when it is in the inventory, in the current level's state
        /// data, or has no positive unlock level. Otherwise the cell shows its unlock level and
        /// gets no stars, count, purchase button or ship time. Does nothing without a player.
        /// </summary>
        protected virtual void UpdateEntry(DecorShopItemView view, DecorEntry entry, int index)
        {
            if (m_player != null)
            {
                bool lockedItem = false;
                var inventoryEntry = GetInventoryEntry(entry.ID);
                bool unlocked = inventoryEntry != null;
                if (!unlocked)
                {
                    unlocked = m_player.Experience.LevelData.StateData.ContainsKey(entry.ID);
                }
                if (!unlocked)
                {
                    int unlockLevel = 0;
                    // For a level-4 player, an entry in the next level's data reads "Unlocks at
                    // level 5"; other entries ask LevelDataProvider.
                    bool unlocksNextLevel = m_player.Experience.NextLevelData.StateData.ContainsKey(entry.ID);
                    if (unlocksNextLevel)
                    {
                        unlockLevel = m_player.Experience.Level + 1;
                    }
                    else
                    {
                        unlockLevel = m_player.Experience.LevelDataProvider.GetUnlockLevel(entry.ID);
                    }

                    if (unlockLevel > 0)
                    {
                        view.SetDescription("Unlocks at level " + unlockLevel, ShopItemView.CellState.Locked);
                        lockedItem = true;
                    }
                    else
                    {
                        // An unlock level of zero or less is treated as already available.
                        unlocked = true;
                    }
                }
                if (unlocked)
                {
                    // Showing star rating
                    var config = BeldabexResources.DecorConfig;
                    if (config != null)
                    {
                        view.SetStarRating(config.GetStarCount(entry.Score));
                    }
                    else
                    {
                        // Without a decor config every unlocked cell shows 0.5 stars.
                        view.SetStarRating(0.5f);
                    }

                    // Showing inventory count.
                    if (entry.Unlimited)
                    {
                        view.HideInventoryCount();
                    }
                    else
                    {
                        var shipment = m_player.FlowerShopData.GetDecorShipmentData(entry.ID);
                        int inventoryCount = inventoryEntry != null ? inventoryEntry.Count : 0;
                        // Hides the unit added by BuyDecor that is still in transit: 3 owned with
                        // a pending shipment displays 2.
                        if (inventoryCount > 0 && shipment != null)
                        {
                            inventoryCount -= 1;
                        }
                        view.SetFlowerShopInventoryAmount(inventoryCount, 0);
                    }

                    // Buy buttons appear only in purchase mode and never for unlimited entries;
                    // the last argument is 1 for gem prices and 0 for coin prices.
                    if (m_selectableCells == false && entry.Unlimited == false)
                    {
                        if (entry.GemCost > 0)
                        {
                            view.ShowPurchaseButton(entry.GemCost, entry.ID, 1);
                        }
                        else
                        {
                            view.ShowPurchaseButton(entry.CoinCost, entry.ID, 0);
                        }
                    }

                    // New-item state is checked only for cells that are active in the hierarchy.
                    if (view.gameObject != null && view.gameObject.activeInHierarchy)
                    {
                        var itemData = m_player.ItemAquisitionData.GetItemWithID(entry.ID, true);
                        view.IsNewItem = itemData != null;
                    }
                }

                // Ship time is shown only in purchase mode, for unlocked entries with a positive
                // ShippingTime.
                if(!lockedItem && m_selectableCells == false && entry.ShippingTime > 0)
                {
                    view.ShowShipTime(entry.ID);
                }
                else
                {
                    view.HideShipTime();
                }

                // In selectable mode, unlocked items get a ShopSelectable carrying the entry index
                // and drag-and-drop controller, which makes them draggable. Locked items and
                // purchase-mode items get plain UI.
                var factory = BeldabexUIFactory.Instance.CreateUI(entry.ID, m_resourcePaths, ResourcePathIndex);
                if(lockedItem || !m_selectableCells)
                {
                    view.SetCellItem(factory.GetUI());
                }
                else
                {
                    view.SetCellItem(factory.AddShopSelectable(index, m_dragAndDropCtrl).GetUI());
                }
                if (!lockedItem)
                {
                    // Clears any lock text left on the view by an earlier call.
                    view.SetDescription(String.Empty, ShopItemView.CellState.Default);
                    if (m_selectableCells)
                    {
                        view.HideButton();
                    }
                }

                view.SetDragArrowVisible(!lockedItem && m_selectableCells);
            }
        }

        public override WELRIVEX.CatalogEntry GetDataForCell(int cellIndex)
        {
            // No catalog entry is exposed per cell; every index returns null.
            return null;
        }

        public Draggable LastSelectedDraggable { get; private set; }

        protected override void OnCellExited(Draggable draggable, DropTarget dropTarget)
        {
            // Set on every cell exit, even when the draggable is null.
            LastSelectedDraggable = draggable;

            if (draggable != null)
            {
                // Treats the draggable as a ShopSelectable whose m_index points into the current
                // m_entries. The selected entry is reported before the base handling runs.
                var cell = draggable as ShopSelectable;
                var entry = m_entries[cell.m_index];
                FireItemSelectedEvent(entry);
            }

            base.OnCellExited(draggable, dropTarget);
        }

        protected void OnResourcesUpdated(string id, int count, GameObject origin, Inventory<DecorItemData> inventory)
        {
            // Ignores its arguments and redraws the whole scroller on any decor inventory change.
            m_subshopView.Scroller.RefreshView();
        }

        /// <summary>
        /// Static scratch list shared by all instances, reused by HasInventory to hold catalog
        /// keys.
        /// </summary>
        static List<string> keys = new List<string>();
        private void Sort()
        {
            var levelDataProvider = m_player.Experience.LevelDataProvider;

            List<DecorEntry> entriesList = new List<DecorEntry>();
            Dictionary<string, int> unlockLevels = new Dictionary<string, int>();

            for (int i = 0; i < m_entries.Length; i++)
            {
                var entry = m_entries[i];
                var inventoryEntry = GetInventoryEntry(entry.ID);

                // In purchase mode, entries with no shipping time and no cost score are left out
                // of the shop.
                if (m_selectableCells == false && entry.ShippingTime == 0 && entry.CostScore == 0)
                {
                    //This item is not buyable yet.
                    continue;
                }

                // Unlock levels are computed once per entry for the comparator; Dictionary.Add
                // throws if two entries share an ID.
                unlockLevels.Add(entry.ID, levelDataProvider.GetUnlockLevel(entry.ID));

                entriesList.Add(entry);
            }

            // Orders ascending by unlock level, then by the player's resource count for the ID,
            // then by Score. For example, levels 2 and 5 put the level-2 entry first whatever the
            // counts.
            entriesList.Sort(
                delegate (DecorEntry a, DecorEntry b)
                {
                    int result = 0;

                    int aCount = 0;
                    m_player.Resources.TryGetCount(a.ID, out aCount);
                    int bCount = 0;
                    m_player.Resources.TryGetCount(b.ID, out bCount);

                    result = unlockLevels[a.ID].CompareTo(unlockLevels[b.ID]);
                    if (result == 0) { result = aCount.CompareTo(bCount); }
                    if (result == 0) { result = a.Score.CompareTo(b.Score); }
                    return result;
                }
                );

            // Replaces m_entries with the filtered, sorted list, so NumberOfCells can shrink.
            m_entries = entriesList.ToArray();
        }

        public static bool HasInventory(WELRIVEX.Catalog<DecorEntry> decorCatalog)
        {
            // Returns true as soon as one catalog entry is owned in the decor inventory or
            // unlocked by experience. Returns false with no player or inventory, with an empty
            // catalog, or when nothing is available.
            if ((PlayerManager.Instance == null) || (PlayerManager.Instance.LocalPlayer == null) || (PlayerManager.Instance.LocalPlayer.DecorInventory == null))
            {
                return false;
            }
            keys.Clear();
            keys.AddRange(decorCatalog.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                DecorEntry entry = decorCatalog[keys[i]];
                int level = 0;
                bool unlocked = PlayerManager.Instance.LocalPlayer.DecorInventory.Contains(entry.ID);
                if (!unlocked)
                {
                    unlocked = PlayerManager.Instance.LocalPlayer.Experience.IsUnlocked(entry.ID, out level);
                }
                if (unlocked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Invoked when a purchase is refused because ItemCount has reached Size.
        /// </summary>
        [SerializeField]
        private UnityEvent m_storageFullEvent;
    }
}
