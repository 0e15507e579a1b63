/*
 * Runs a shop panel that sells flower recipes for coins. Activate copies the flower catalogue into
 * m_entries, and Sort narrows and orders that array. The scroller then asks CellAtIndex for each
 * visible row, and UpdateEntry fills in the row's locked or buyable state. A purchase goes from
 * ProceedWithPurchaseAttempt through CanAfford to BuyRecipe. BuyRecipe records the recipe in the
 * player's greenhouse, takes the coins and sorts again. Start must run before Activate, because
 * Sort and UpdateEntry read the cached m_player.
 */
using System;
using System.Collections.Generic;
using Alvotia;
using Alvotia.Cataloging;
using Alvotia.Store;
using Alvotia.UserInterface;
using WELRIVEX;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex {
    public class RecipeShopCtrl : SubshopCtrl {
        [SerializeField]
        private Alvotia.ParticleTrigger m_particleTrig;

        [SerializeField]
        private FlowerPathCatalog m_flwrPathCat;

        [SerializeField]
        private string m_confirmFilePath = string.Empty;

        [SerializeField]
        private GameObject m_shopSelectable;

        [SerializeField]
        private Transform m_canvas;

        /// <summary>
        /// The rows the scroller shows, in display order; a cell index and a ShopSelectable's
        /// m_index both point into this array, so it must not be reordered while those indices are
        /// live.
        /// </summary>
        private FlowerEntry[] m_entries;
        private Player m_player;
        private FlowerPurchaseHndlr purchaseHndlr;
        private ShopItemView m_activeCell;

        /// <summary>
        /// Reports zero rows until Activate has filled m_entries.
        /// </summary>
        public override int NumberOfCells {
            get { return m_entries == null ? 0 : m_entries.Length; }
        }

        public override void Start() {
            base.Start();
            // Caches the local player; sorting, cost checks and purchases all read levels,
            // greenhouse contents and coins from it.
            m_player = Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer;
            purchaseHndlr = new FlowerPurchaseHndlr();
        }

        public override void Activate() {
            // Rebuilds the list from the whole catalogue on every activation, so purchases and
            // level-ups since the last opening are picked up by Sort below.
            m_entries = new FlowerEntry[BeldabexResources.FlowerCatalogue.Values.Count];
            BeldabexResources.FlowerCatalogue.Values.CopyTo(m_entries, 0);
            Sort();
            // Sorting happens before the base activation shows the view, so the scroller sees the
            // final row count.
            base.Activate();
        }

        public override void Deactivate() {
            base.Deactivate();
        }

        /// <summary>
        /// Any purchase the player cannot afford is sent to the coins store front and logged as a
        /// store entry from the flower shop, instead of failing silently.
        /// </summary>
        public override void ProceedWithPurchaseAttempt(ShopItemView view) {
            if(CanAfford(view.m_entryIndex)) {
                BuyRecipe(view);
            }
            else {
                Singleton<BeldabexAnalytics>.Instance.LogStoreEntered(
                    "coins",
                    "flower_shop",
                    true);
                Store.Instance.OpenStoreFront("coins", 0.0f);
            }
        }

        public override void CellAtIndex(InfiniteScrollCell cell, int index) {
            // Uses the Unity object conversion, so a destroyed cell is skipped like a null one.
            if((bool)cell) {
                cell.index = index;
                FlowerShopItemView shopItem = cell as FlowerShopItemView;
                if(shopItem != null) {
                    // The cell's index is a position in the sorted m_entries, not in the
                    // catalogue.
                    FlowerEntry entry = m_entries[index];
                    shopItem.SetShop(this);
                    UpdateEntry(shopItem, entry, index);
                }
            }
        }

        public static int GetCostForFlower(FlowerEntry entry) {
            return entry.RecipeCost;
        }

        /// <summary>
        /// Fills a row in one of two ways. If the player's level has reached the flower's unlock
        /// level, it builds a draggable flower with a price button. Otherwise it shows a greyed-out
        /// locked flower and the level that unlocks it.
        /// </summary>
        protected virtual void UpdateEntry(FlowerShopItemView view,
                                           FlowerEntry entry,
                                           int index) {
            view.SetName(entry.Name);
            view.m_entryIndex = index;

            ToolTipData data = new ToolTipData();
            int unlockLevel = m_player.Experience.LevelDataProvider.GetUnlockLevel(entry.ID);

            // Example: unlock level 4 and player level 4 gives the buyable branch; unlock level 5
            // gives the locked branch.
            if(unlockLevel <= m_player.Experience.Level) {
                var flwrUI = BeldabexUIFactory.Instance
                    .CreateUI(entry.ID, m_flwrPathCat)
                        .AddShopSelectable(index, m_dragAndDropCtrl);
                GameObject flwrItem = flwrUI.GetUI();
                ShopSelectable selectable = flwrItem.GetComponent<ShopSelectable>();
                selectable.Stationary = true;

                int spliceCount = entry.SpliceData == null ?
                    0 : entry.SpliceData.Count;

                view.SetGrowthTime(entry.GrowthTime);
                view.SetCellItem(flwrItem);
                view.m_button.gameObject.SetActive(true);

                int costForFlowerRecipe = GetCostForFlower(entry);
                string resourceCountStr =
                    StringFormatter.Instance.GetFormattedString(costForFlowerRecipe);
                // A cost of zero or less is labelled Free rather than showing a number.
                view.SetButtonValue(costForFlowerRecipe <= 0 ? "Free" : resourceCountStr, 20, true);

                // Uses the count above, which treats null SpliceData as zero.
                if(spliceCount <= 0) {
                    // Flowers without splice ingredients show a coins icon with amount 0 next to
                    // their description.
                    GameObject currencyObj =
                        BeldabexUIFactory.Instance.CreateUI(
                            "coins",
                            Singleton<BeldabexResources>.Instance.EconomyPathCatalog).GetUI();

                    view.SetResourceAmount(currencyObj, 0);
                    view.SetDescription(entry.Description, ShopItemView.CellState.Default);
                }
            }
            else {
                view.SetDescription("Unlocks at level " + unlockLevel,
                        ShopItemView.CellState.Locked);
                GameObject flwrItem =
                        BeldabexUIFactory.Instance.CreateUI(entry.ID, m_flwrPathCat).GetUI();
                view.SetCellItem(flwrItem);
                // The locked flower image is greyed out, and its UIFlowerView, when present, is
                // marked unusable so it cannot be used from the shop.
                view.DisableFlowerUI(flwrItem.GetComponent<Image>(), true);
                UIFlowerView flwrView = flwrItem.GetComponent<UIFlowerView>();
                if (flwrView != null) {
                    flwrView.SetUsabilityState(false, false);
                }
            }
        }

        public override CatalogEntry GetDataForCell(int cellIndex) {
            return null;
        }

        /// <summary>
        /// Runs when a dragged shop flower leaves its cell: it looks up the entry through the
        /// selectable's stored index, raises ItemSelectedEvent with it, and then lets the base turn
        /// the scroll rect off.
        /// </summary>
        protected override void OnCellExited(Draggable draggable, DropTarget dropTarget) {
            Debug.Log("ShopCtrl.OnShopExited");
            if(draggable != null) {
                ShopSelectable shopSelectable = draggable as ShopSelectable;
                FlowerEntry entry = m_entries[shopSelectable.m_index];
                FireItemSelectedEvent(entry);
            }
            base.OnCellExited(draggable, dropTarget);
        }

        /// <summary>
        /// Keeps entries whose unlock level is at most one above the player's level and that the
        /// player has not already bought; an entry not in the greenhouse at all counts as unbought.
        /// Example: at level 5, unlock levels 2, 5 and 6 stay and 7 is dropped.
        /// </summary>
        protected virtual void Sort() {
            List<FlowerEntry> rvalue = new List<FlowerEntry>();
            for(int i=0; i<m_entries.Length; i++) {
                int unlockLevel = m_player.Experience.LevelDataProvider.GetUnlockLevel(m_entries[i].ID);
                if(unlockLevel-m_player.Experience.Level <= 1) {
                    if(m_player.Greenhouse.Contains(m_entries[i].ID)) {
                        if(!m_player.Greenhouse[m_entries[i].ID].Data.IsPurchased) {
                            rvalue.Add(m_entries[i]);
                        }
                    }
                    else {
                        rvalue.Add(m_entries[i]);
                    }
                }
            }

            Alvotia.Progression.Experience.ILevelDataProvider<
                BeldabexLevelData> levelData =
                    m_player.Experience.LevelDataProvider;
            // Orders purchased entries before unpurchased ones (bool CompareTo ranks true above
            // false, and the minus flips it), then by lower unlock level first.
            rvalue.Sort((FlowerEntry a, FlowerEntry b)=> {
                int value = 0;
                bool unlockedA = false;
                if(m_player.Greenhouse.Contains(a.ID)) {
                    unlockedA = m_player.Greenhouse[a.ID].Data.IsPurchased;
                }
                bool unlockedB = false;
                if(m_player.Greenhouse.Contains(b.ID)) {
                    unlockedB = m_player.Greenhouse[b.ID].Data.IsPurchased;
                }
                if(value == 0) {
                    value = -unlockedA.CompareTo(unlockedB);
                }
                if(value == 0) {
                    value = m_player.Experience.LevelDataProvider.GetUnlockLevel(a.ID).CompareTo(m_player.Experience.LevelDataProvider.GetUnlockLevel(b.ID));
                }
                return value;
            });
            m_entries = rvalue.ToArray();
        }

        /// <summary>
        /// Compares the player's coin count with the flower's RecipeCost; equal amounts count as
        /// affordable.
        /// </summary>
        private bool CanAfford(int index) {
            FlowerEntry selected = m_entries[index];
            FlowerEntry target = BeldabexResources.FlowerCatalogue[selected.ID];
            int cost = GetCostForFlower(selected);
            return m_player.Resources["coins"].Count >= cost;
        }

        private void BuyRecipe(ShopItemView view) {

            FlowerEntry selected = m_entries[view.m_entryIndex];
            FlowerEntry target = BeldabexResources.FlowerCatalogue[selected.ID];
            int cost = GetCostForFlower(selected);

            // The coin check is repeated here so a direct call cannot overspend.
            if (m_player.Resources["coins"].Count >= cost) {
                GreenhouseItemData data = new GreenhouseItemData(
                        selected.ID, selected.Tag, true);
            Alvotia.Inventory.InventoryEntry<GreenhouseItemData> itemEntry =
                    new Alvotia.Inventory.InventoryEntry<GreenhouseItemData>(data);
                // Reads the greenhouse count before AddEntry and, when it is positive, adds it
                // back through IncrementCount afterward; an entry holding 3 gets IncrementCount by
                // 3.
                var countForName =m_player.Greenhouse.Contains(selected.ID) ?
                    m_player.Greenhouse.GetEntry(selected.ID).Count : 0;

                // Add to greenhouse.
                m_player.Greenhouse.AddEntry(itemEntry, true);
                if(countForName > 0) {
                    m_player.Greenhouse.IncrementCount(selected.ID, countForName, null);
                }

                // Update global resources.
                m_player.Resources.IncrementCount("coins", -cost, null);

                // Update view.
                UpdateEntry(view as FlowerShopItemView, selected, view.m_entryIndex);

                // Sorting again drops the bought recipe from the list, because Sort excludes
                // purchased entries; resetting the scroller rebuilds the cells from the new array.
                Sort();
                m_subshopView.Scroller.ResetView();
            }
            else {
                Singleton<BeldabexAnalytics>.Instance.LogStoreEntered(
                    "coins",
                    "flower_shop",
                    true);
                Store.Instance.OpenStoreFront("coins", 0.0f);
            }

        }

        /// <summary>
        /// Fills a tooltip with the flower's name, description and growth time. For count of 0 or 1
        /// it adds a single coins row comparing the player's coins with CultivationCost. Otherwise
        /// it adds one row for each splice ingredient, with the player's greenhouse count, the
        /// required ratio and the ingredient's catalogue name.
        /// </summary>
        protected virtual void SetToolTipData(
            ref ToolTipData data, FlowerEntry entry, int count = 0) {
            data.m_title = entry.Name;
            data.m_description = entry.Description;
            data.m_time = entry.GrowthTime.ToString();

            ToolTipItemData currentData = null;
            if (count <= 1)
            {
                currentData = new ToolTipItemData();
                currentData.m_amount = m_player.Resources["coins"].Count;
                currentData.m_targetAmount = entry.CultivationCost;
                currentData.m_title = "coins";
                currentData.id = "coins";

                data.m_itemData = new ToolTipItemData[1];
                data.m_itemData[0] = currentData;
            }
            else
            {
                data.m_itemData = new ToolTipItemData[entry.SpliceData.Count];
                for (int i = 0, l = data.m_itemData.Length; i < l; i++)
                {
                    currentData = new ToolTipItemData();
                    currentData.id = entry.SpliceData[i].m_flowerID;
                    var countVal = 0;
                    m_player.Greenhouse.TryGetCount(entry.SpliceData[i].m_flowerID, out countVal);
                    currentData.m_amount = countVal;
                    currentData.m_targetAmount = entry.SpliceData[i].m_ratio;
                    currentData.m_title = BeldabexResources.FlowerCatalogue[entry.SpliceData[i].m_flowerID].Name;
                    data.m_itemData[i] = currentData;
                }
            }
        }
    }
}
