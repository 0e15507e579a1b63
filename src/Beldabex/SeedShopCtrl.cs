/*
 * Runs a shop panel of flower seeds for one colour, where a seed becomes usable once its recipe
 * has been bought. Activate copies the catalogue, and Sort keeps only flowers of the colour set
 * through Colour that are close to the player's level. CellAtIndex names each row, and UpdateEntry
 * chooses one of three states: unlocked and bought shows costs and stock, unlocked but unbought
 * offers the recipe for coins, and locked shows the unlock level. Buying goes through
 * ProceedWithPurchaseAttempt, CanAfford and BuyRecipe, and the row is refreshed in place without
 * sorting again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvotia;
using Alvotia.Cataloging;
using Alvotia.Store;
using Alvotia.UserInterface;
using WELRIVEX;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex {
    public class SeedShopCtrl : SubshopCtrl {

        [SerializeField]
        protected ShopCtrl m_shopCtrl;

        [SerializeField]
        protected FlowerPathCatalog m_flwrPathCat;

        [SerializeField]
        protected GameObject m_shopSelectable;

        [SerializeField]
        private bool m_saveInventoryWhenDeactivated = true;

        [SerializeField]
        protected Transform m_canvas;

        /// <summary>
        /// The filtered, ordered rows; cell indices and ShopSelectable indices both refer to
        /// positions in this array.
        /// </summary>
        protected FlowerEntry[] m_entries;
        protected Player m_player;
        protected ShopItemView m_activeCell;

        /// <summary>
        /// The colour filter applied in Sort; it must be set before Activate, and the Undefined
        /// default only matches entries whose colour is Undefined.
        /// </summary>
        protected FlowerEntry.FlowerColour m_colour = FlowerEntry.FlowerColour.Undefined;
        public FlowerEntry.FlowerColour Colour {
            set {
                m_colour = value;
            }
            get {
                return m_colour;
            }
        }

        /// <summary>
        /// Sends the player to the coins store front, with an analytics log, whenever CanAfford
        /// says no.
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

        public override int NumberOfCells {
            // Needs m_entries, so it can only be read after Activate.
            get { return m_entries.Length; }
        }

        public override void Start() {
            base.Start();
            m_player = Singleton<PlayerManager>.Instance.LocalPlayer;
        }

        public override void Activate() {
            m_entries = new FlowerEntry[BeldabexResources.FlowerCatalogue.Values.Count];
            BeldabexResources.FlowerCatalogue.Values.CopyTo(m_entries, 0);
            // Sort reads m_player, so Start must have run before the first activation.
            Sort();
            base.Activate();
        }

        public override void Deactivate() {
            base.Deactivate();
        }

        public override void CellAtIndex(InfiniteScrollCell cell, int index) {
            if((bool)cell) {
                cell.index = index;
                FlowerShopItemView shopItem = cell as FlowerShopItemView;
                if(shopItem != null) {
                    FlowerEntry entry = m_entries[index];
                    shopItem.SetShop(this);
                    int unlockLevel = 0;
                    // A flower already bought in the greenhouse shows its real name even when the
                    // level check fails.
                    bool isPreviouslyPurchased = m_player.Greenhouse.Contains(entry.ID) && m_player.Greenhouse[entry.ID].Data.IsPurchased;
                    if(m_player.Experience.IsUnlocked(entry.ID, out unlockLevel) || isPreviouslyPurchased) {
                        shopItem.SetName(entry.Name);
                    }
                    else {
                        shopItem.SetName("Unknown");
                    }

                    shopItem.m_entryIndex = index;
                    UpdateEntry(shopItem, entry, index);
                }
            }
        }

        /// <summary>
        /// Sets up one row according to the flower's state. A bought flower shows its growing cost,
        /// the player's stock, its growth time and a draggable flower. An unlocked but unbought
        /// flower shows a locked "Recipe Required" cell with a price button. A flower still below
        /// its unlock level shows a greyed cell with that level.
        /// </summary>
        protected virtual void UpdateEntry(FlowerShopItemView view,
                                           FlowerEntry entry,
                                           int index) {
            GameObject flwrItem = null;
            int unlockLevel = 0;
            if(m_player.Experience.IsUnlocked(entry.ID, out unlockLevel)) {
                if(m_player.Greenhouse.Contains(entry.ID) && m_player.Greenhouse[entry.ID].Data.IsPurchased) {
                    // With no splice ingredients the growing cost is shown in coins as
                    // CultivationCost.
                    if(entry.SpliceData.Count <= 0) {
                        GameObject currency =
                            BeldabexUIFactory.Instance.CreateUI(
                                "coins",
                                Singleton<BeldabexResources>.Instance.EconomyPathCatalog).GetUI();

                        view.SetResourceAmount(currency, entry.CultivationCost);
                        view.SetDescription(entry.Description, ShopItemView.CellState.Default);
                    }
                    else {
                        // A spliced flower shows its first two ingredients with their ratios; only
                        // indices 0 and 1 are read, so SpliceData needs at least two items here.
                        var flowerUISplice = new GameObject[2];
                        flowerUISplice[0] = BeldabexUIFactory.Instance.CreateUI(
                            entry.SpliceData[0].m_flowerID, m_flwrPathCat).GetUI();
                        flowerUISplice[1] = BeldabexUIFactory.Instance.CreateUI(
                            entry.SpliceData[1].m_flowerID, m_flwrPathCat).GetUI();

                        int[] ratios = new int[2] {
							entry.SpliceData[0].m_ratio,
                            entry.SpliceData[1].m_ratio
						};
                        view.SetResourceAmount(flowerUISplice, ratios);
                        view.SetDescription(entry.Description, ShopItemView.CellState.Default);
                    }

                    // Only reached for flowers in the greenhouse, so the indexer lookup has an
                    // entry to return.
                    int flwrCount = m_player.Greenhouse[entry.ID].Count;
                    view.SetInventoryCount(flwrCount, 0, 0, true);
                    view.SetGrowthTime(entry.GrowthTime);

                    // Only bought flowers get a ShopSelectable, so only they can be dragged out of
                    // the shop.
                    flwrItem = BeldabexUIFactory.Instance
                        .CreateUI(entry.ID, m_flwrPathCat)
                            .AddShopSelectable(index, m_dragAndDropCtrl)
                                .GetUI();
                    view.SetCellItem(flwrItem);
                }
                else {
                    view.SetDescription("Recipe Required",
						ShopItemView.CellState.Locked);
                    flwrItem =
                        BeldabexUIFactory.Instance.CreateUI(entry.ID, m_flwrPathCat).GetUI();
                    view.SetCellItem(flwrItem, true);
                    view.DisableFlowerUI(
                        flwrItem.GetComponentInChildren<UnityEngine.UI.Image>(), true);

                    // Converts the recipe's score to coins and rounds half away from zero; a value
                    // of 12.5 shows 13 and 12.4 shows 12. The same formula is used in BuyRecipe,
                    // so the label matches the charge.
                    int costForFlowerRecipe = (int)Math.Round(
                        BeldabexResources.EconomyConverter.PointsToValue(
                            "coins", entry.RecipeCostScore), MidpointRounding.AwayFromZero);
                    string resourceCountStr =
                        StringFormatter.Instance.GetFormattedString(costForFlowerRecipe);
                    view.SetButtonValue(costForFlowerRecipe > 0 ? resourceCountStr : "Free",
                        24, true);
                }
            }
            else {
                view.Name.text = "Unknown";
                view.SetDescription("Unlocks at \n level " +
                        m_player.Experience.LevelDataProvider.GetUnlockLevel(entry.ID),
                        ShopItemView.CellState.Locked);
                flwrItem =
                        BeldabexUIFactory.Instance.CreateUI(entry.ID, m_flwrPathCat).GetUI();
                view.SetCellItem(flwrItem, true);
                view.DisableFlowerUI(flwrItem.GetComponent<Image>(), true);
            }
        }

        public override CatalogEntry GetDataForCell(int cellIndex) {
            return null;
        }

        /// <summary>
        /// Besides raising ItemSelectedEvent for the dragged entry, it hides any open tooltip
        /// before the drag continues out of the shop.
        /// </summary>
        protected override void OnCellExited(Draggable draggable, DropTarget dropTarget) {
            Debug.Log("ShopCtrl.OnShopExited");
            if(draggable != null) {
                ShopSelectable shopSelectable = draggable as ShopSelectable;
                if (ToolTipManager.Instance.ActiveTip != null) {
                    ToolTipManager.Instance.ActiveTip.Hide();
                }
                FlowerEntry entry = m_entries[shopSelectable.m_index];
                FireItemSelectedEvent(entry);
            }
            base.OnCellExited(draggable, dropTarget);
        }

        /// <summary>
        /// Keeps flowers within one level of unlocking that also match m_colour, then puts
        /// purchased ones first and orders by unlock level ascending. Example: at level 3 with
        /// colour Red, a red flower unlocking at 4 stays, a red one at 5 and a blue one at 2 are
        /// dropped.
        /// </summary>
        protected virtual void Sort() {
            List<FlowerEntry> rvalue = new List<FlowerEntry>();
            for(int i=0; i<m_entries.Length; i++) {
                int unlockLevel = m_player.Experience.LevelDataProvider.GetUnlockLevel(m_entries[i].ID);
                if(unlockLevel - m_player.Experience.Level <= 1 && m_colour == m_entries[i].Colour) {
                    rvalue.Add(m_entries[i]);
                }
            }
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
        /// True once the player's level has reached the flower's unlock level; unlock level 5 at
        /// level 5 is true, at level 4 false.
        /// </summary>
        public static bool IsFlowerUnlocked(Player player, string flowerID) {
            bool rValue = false;
            if(player.Experience.LevelDataProvider.GetUnlockLevel(flowerID) <= player.Experience.Level) {
                rValue = true;
            }
            return rValue;
        }

        /// <summary>
        /// Lets subclasses turn tooltips off; the base value is true.
        /// </summary>
        protected virtual bool ShowTooltip {
            get{ return true; }
        }

        /// <summary>
        /// Fills only the growth time and cost rows of a tooltip. With count of 1 or less,
        /// including the default, it adds a single coins row against CultivationCost. Above that,
        /// it adds one row for each splice ingredient with greenhouse stock, the required ratio and
        /// the ingredient's catalogue name.
        /// </summary>
        protected virtual void SetToolTipData(
            ref ToolTipData data, FlowerEntry entry, int count = 1) {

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

        private bool CanAfford(int index) {
            FlowerEntry selected = m_entries[index];
            FlowerEntry target = BeldabexResources.FlowerCatalogue[selected.ID];
            int cost = 0;
            // Cost counts only for spliced flowers; others are treated as affordable at zero,
            // while BuyRecipe always charges the recipe price.
            if(target.SpliceData.Count > 0) {
                cost = (int)Math.Round(
                    BeldabexResources.EconomyConverter.PointsToValue(
                        "coins",selected.RecipeCostScore), MidpointRounding.AwayFromZero);
            }

            // Having exactly the cost counts as affordable.
            return m_player.Resources["coins"].Count >= cost;
        }

        private void BuyRecipe(ShopItemView view) {

            FlowerEntry selected = m_entries[view.m_entryIndex];
            FlowerEntry target = BeldabexResources.FlowerCatalogue[selected.ID];
            // Charges the RecipeCostScore price, the same amount shown on the button.
            int cost = (int)Math.Round(
                BeldabexResources.EconomyConverter.PointsToValue(
                    "coins", selected.RecipeCostScore), MidpointRounding.AwayFromZero);

            if (m_player.Resources["coins"].Count >= cost) {
                GreenhouseItemData data = new GreenhouseItemData(
                        selected.ID, selected.Tag, true);
                Alvotia.Inventory.InventoryEntry<GreenhouseItemData> itemEntry =
                    new Alvotia.Inventory.InventoryEntry<GreenhouseItemData>(data);
                // The previous greenhouse count is read before AddEntry and re-added afterward
                // when positive, so a flower holding 2 gets IncrementCount by 2.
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
                view.DisableFlowerUI(null, false);
                UpdateEntry(view as FlowerShopItemView, selected, view.m_entryIndex);
            }
            else {
                Singleton<BeldabexAnalytics>.Instance.LogStoreEntered(
                    "coins",
                    "flower_shop",
                    true);
                Store.Instance.OpenStoreFront("coins", 0.0f);
            }
        }
    }
}
