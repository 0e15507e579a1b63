/*
 * Runs the flower page of the seed shop, which lists greenhouse flowers for dragging and never
 * makes a direct purchase. Sort keeps entries whose Tag is 5 and that are not toggled off. It
 * shows flowers the player owns or, unless hidden, has unlocked, filtered by a colour bitmask, and
 * it can append the locked flower with the lowest level as a "next unlock" cell. Cells get a name,
 * inventory count, drag support and, when ShowTooltip is set, a reward tooltip for the arrangement
 * type chosen in a FlowerShopCtrl found in the scene. A staged greenhouse copy can replace live
 * counts for lookups and be written back later.
 */
using Alvotia;
using Alvotia.Ads;
using Alvotia.Cataloging;
using Alvotia.Inventory;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class FlowerSubshopCtrl : SeedShopCtrl
    {
        /// <summary>
        /// When set, and items outside the inventory are not hidden, Sort appends the locked flower
        /// with the lowest level as the last cell.
        /// </summary>
        [SerializeField]
        private bool m_showNextUnlock;
        private bool m_hideItemsNotInInventory;

        /// <summary>
        /// If true, flowers that are not within the player's inventory below the "Next Unlock" flower in the shop
        /// are hidden. Otherwise all flowers within the shop are displayed, even if they are not reachable.
        /// </summary>
        public bool HideItemsNotInInventory
        {
            get { return m_hideItemsNotInInventory; }
            // Only read by Sort, so a new value takes effect at the next sort.
            set { m_hideItemsNotInInventory = value; }
        }

        private bool showItemsNotInInventory
        {
            // Inverse of m_hideItemsNotInInventory, read by Sort.
            get { return m_hideItemsNotInInventory == false; }
        }

        /// <summary>
        /// Gets an inventory entry using it's id.
        /// </summary>
        public InventoryEntry<GreenhouseItemData> GetInventoryEntry(string entryId)
        {
            // While a staged copy exists, only it is searched; an ID absent from it returns null
            // even if the greenhouse has it.
            if (m_inventoryCopy != null)
            {
                for (int i = 0; i < m_inventoryCopy.Length; i++)
                {
                    if (m_inventoryCopy[i].ID.CompareTo(entryId) == 0)
                    {
                        return m_inventoryCopy[i];
                    }
                }
            }
            else if (m_player.Greenhouse.Contains(entryId))
            {
                return m_player.Greenhouse.GetEntry(entryId);
            }
            return null;
        }

        public int GetInventoryCount(string entryId)
        {
            var inventoryEntry = GetInventoryEntry(entryId);
            // Missing entries count as zero.
            return inventoryEntry != null ? inventoryEntry.Count : 0;
        }

        public void LoadInventoryCopy(FixedSizeInventory<GreenhouseItemData> sourceInventory)
        {
            // A null source means the player's greenhouse; 5 is the same value Sort requires of
            // entry Tags.
            if (sourceInventory == null)
            {
                sourceInventory = m_player.Greenhouse;
            }
            sourceInventory.CopyTo(out m_inventoryCopy, 5);
        }

        public void DiscardInventoryCopy()
        {
            m_inventoryCopy = null;
        }

        public void ApplyInventoryChanges(FixedSizeInventory<GreenhouseItemData> destinationInventory)
        {
            // Writes each staged count back by ID, defaulting to the greenhouse. Does nothing
            // without a copy, and the copy stays loaded.
            if (destinationInventory == null)
            {
                destinationInventory = m_player.Greenhouse;
            }
            if (m_inventoryCopy != null)
            {
                for (int i = 0; i < m_inventoryCopy.Length; i++)
                {
                    destinationInventory.SetCount(m_inventoryCopy[i].ID, m_inventoryCopy[i].Count);
                }
            }
        }

        public int ColourSelectionValue
        {
            get{ return m_selectedColours; }
        }

        public bool GetColourIsSelected(FlowerEntry.FlowerColour colour)
        {
            // A mask of zero means no filter, so every colour passes. Otherwise bit n stands for
            // colour value n: mask 5 selects values 0 and 2, and value 2 tests flag 4. Negative
            // colour values never pass a non-zero mask.
            if (m_selectedColours == 0)
            {
                return true;
            }
            int colorValue = (int)colour;
            if (colorValue < 0)
            {
                return false;
            }
            int testFlag = 1 << colorValue;
            int bitwiseResult = m_selectedColours & testFlag;
            return bitwiseResult != 0;
        }

        public void SetColourIsSelected(FlowerEntry.FlowerColour colour, bool value)
        {
            // Sets or clears the colour's bit. Clearing the last set bit returns the mask to zero,
            // which shows all colours again. Negative values are ignored, and Sort is not rerun
            // here.
            int colorValue = (int)colour;
            if (colorValue < 0)
            {
                return;
            }
            if (value)
            {
                m_selectedColours |= 1 << colorValue;
            }
            else
            {
                m_selectedColours &= ~(1 << colorValue);
            }
        }

        public void SelectAllColours()
        {
            // Zero is the show-everything state.
            m_selectedColours = 0;
        }

        public override void ProceedWithPurchaseAttempt(ShopItemView view)
        {
            //No such thing as direct purchases in flowers community. There are buy intent shipments. 
        }

        public override void CellAtIndex(InfiniteScrollCell cell, int index)
        {
            if (cell)
            {
                //Setup the cell view for the specified entry.
                cell.index = index;
                FlowerShopItemView flowerCell = cell as FlowerShopItemView;
                if (flowerCell != null)
                {
                    var entry = m_entries[index];

                    flowerCell.SetShop(this);

                    var inventoryEntry = GetInventoryEntry(entry.ID);
                    int level = 0;
                    // Owned means marked purchased or a positive count; otherwise the name shows
                    // only if experience has unlocked the flower.
                    bool unlocked = inventoryEntry != null && (inventoryEntry.Data.IsPurchased || inventoryEntry.Count > 0);
                    if (unlocked || m_player.Experience.IsUnlocked(entry.ID, out level))
                    {
                        flowerCell.SetName(entry.Name);
                    }
                    else
                    {
                        flowerCell.SetName("Unknown");
                    }
                    flowerCell.m_entryIndex = index;
                    UpdateEntry(flowerCell, entry, index);
                }
            }
        }

        protected override void UpdateEntry(FlowerShopItemView view, FlowerEntry entry, int index)
        {
            // The next-unlock cell is drawn locked, with no ShopSelectable and a disabled image,
            // so it cannot be dragged. Every other cell is draggable and shows its count.
            GameObject ui = null;
            ToolTipData toolTipData = null;

            if (ShowTooltip)
            {
                // The FlowerShopCtrl is searched for once and cached; if none exists, the tooltip
                // is built with a null arrangement type.
                if (m_flowerShopCtrl == null)
                {
                    m_flowerShopCtrl = UnityEngine.Object.FindObjectOfType<FlowerShopCtrl>();
                }
                ArrangementTypeEntry arrangementType = m_flowerShopCtrl != null ? m_flowerShopCtrl.selectedArrangementType : null;
                toolTipData = new ToolTipData();
                SetToolTipData(ref toolTipData, entry, arrangementType);
            }

            if (entry == nextUnlockEntry)
            {
                view.SetName("Unknown");
                view.SetDescription("Unlocks at \n level " + nextUnlockLevel, ShopItemView.CellState.Locked);
                ui = BeldabexUIFactory.Instance.CreateUI(entry.ID, m_flwrPathCat).GetUI();
                view.SetCellItem(ui, true);
                view.DisableFlowerUI(ui.GetComponent<Image>(), true);
                view.SetDragArrowVisible(false);
            }
            else
            {
                ui = BeldabexUIFactory.Instance.CreateUI(entry.ID, m_flwrPathCat).AddShopSelectable(index, m_dragAndDropCtrl).GetUI();
                view.SetCellItem(ui);
                if (ShowTooltip)
                {
                    // Attaches the reward tooltip to the ShopSelectable just added to this cell's
                    // UI.
                    ui.GetComponentInChildren<ShopSelectable>().OnToolTipAction(toolTipData, "tooltip_rewards");
                }
                view.SetInventoryCount(GetInventoryCount(entry.ID), 0, 0);
                view.SetDragArrowVisible(true);
            }
        }

        public Draggable LastSelectedDraggable { get; private set; }

        protected override void OnCellExited(Draggable draggable, DropTarget dropTarget)
        {
            LastSelectedDraggable = draggable;
            base.OnCellExited(draggable, dropTarget);
        }

        /// <summary>
        /// Set by Sort; UpdateEntry compares entries against it by reference.
        /// </summary>
        private FlowerEntry nextUnlockEntry;
        private int nextUnlockLevel;
        protected override void Sort()
        {
            List<FlowerEntry> entriesList = new List<FlowerEntry>();

            nextUnlockEntry = null;
            nextUnlockLevel = 0;

            for (int i = 0; i < m_entries.Length; i++)
            {
                if (m_entries[i].Tag == 5)
                {
                    if (ToggleObject.IsToggledOff("FlowerSubshop:" + m_entries[i].ID))
                        continue;
                    var inventoryEntry = GetInventoryEntry(m_entries[i].ID);

                    int level = 0;
                    bool unlocked = inventoryEntry != null && (inventoryEntry.Data.IsPurchased || inventoryEntry.Count > 0);
                    // When items outside the inventory are hidden, IsUnlocked is not called and
                    // level stays 0. The first such flower is then recorded but never appended,
                    // because the append also requires showing those items.
                    if (unlocked || (showItemsNotInInventory && m_player.Experience.IsUnlocked(m_entries[i].ID, out level)))
                    {
                        bool meetsColourCriteria = GetColourIsSelected(m_entries[i].Colour);
                        if (meetsColourCriteria)
                        {
                            entriesList.Add(m_entries[i]);
                        }
                    }
                    else if (nextUnlockEntry == null || level < nextUnlockLevel)
                    {
                        // Keeps the unavailable flower with the lowest level from IsUnlocked, and
                        // ties keep the first seen: levels 8, 6, 6 pick the first level-6 flower.
                        // The colour filter is not applied to it.
                        nextUnlockEntry = m_entries[i];
                        nextUnlockLevel = level;
                    }
                }
            }

            // Entries with any inventory entry, even at zero count, come before those without one.
            // Two such entries order by count descending, 5 before 2. Everything else orders by
            // Score descending.
            entriesList.Sort(
                delegate (FlowerEntry a, FlowerEntry b)
                {
                    int result = 0;

                    if (GetInventoryEntry(a.ID) != null && GetInventoryEntry(b.ID) != null)
                    {
                        result = -GetInventoryCount(a.ID).CompareTo(GetInventoryCount(b.ID));
                    }
                    else if (GetInventoryEntry(a.ID) == null && GetInventoryEntry(b.ID) != null)
                    {
                        result = 1;
                    }
                    else if (GetInventoryEntry(a.ID) != null && GetInventoryEntry(b.ID) == null)
                    {
                        result = -1;
                    }
                    else if (GetInventoryEntry(a.ID) == null && GetInventoryEntry(b.ID) == null)
                    {
                        result = -a.Score.CompareTo(b.Score);
                    }

                    if (result == 0)
                    {
                        result = -a.Score.CompareTo(b.Score);
                    }
                    return result;
                }
                );

            // Appended after sorting so the next-unlock cell is always last.
            if (showItemsNotInInventory && m_showNextUnlock && nextUnlockEntry != null)
            {
                entriesList.Add(nextUnlockEntry);
            }
            m_entries = entriesList.ToArray();
        }

        protected void SetToolTipData(ref ToolTipData data, FlowerEntry flower, ArrangementTypeEntry arrangementType)
        {
            // Fills slot 0 with the coin reward and slot 1 with experience. Slot 2 gets prestige
            // only for players holding the prestige league certificate, and the array is sized to
            // match that choice.
            data.m_title = flower.Name;
            bool isPrestigeLeague = m_player.HasCertificate("prestige_league_cert");
            data.m_itemData = new ToolTipItemData[isPrestigeLeague ? 3 : 2];
            ToolTipItemData itemData = null;
            int reward = ArrangementRewardFactory.GetCoinReward(flower, arrangementType);
            itemData = new ToolTipItemData();
            itemData.m_amount = reward;
            itemData.m_title = "coins";
            itemData.id = "coins";
            data.m_itemData[0] = itemData;

            reward = ArrangementRewardFactory.GetExperienceReward(flower, arrangementType);
            itemData = new ToolTipItemData();
            itemData.m_amount = reward;
            itemData.m_title = "xp";
            itemData.id = "xp";
            data.m_itemData[1] = itemData;

            if (isPrestigeLeague)
            {
                reward = ArrangementRewardFactory.GetPrestigeReward(flower, arrangementType);
                itemData = new ToolTipItemData();
                itemData.m_amount = reward;
                itemData.m_title = "prestige";
                itemData.id = "prestige";
                data.m_itemData[2] = itemData;
            }
        }

        /// <summary>
        /// Staged greenhouse snapshot; null means lookups use the live greenhouse.
        /// </summary>
        private InventoryEntry<GreenhouseItemData>[] m_inventoryCopy;
        /// <summary>
        /// Colour filter bitmask; zero means all colours.
        /// </summary>
        private int m_selectedColours;
        /// <summary>
        /// Found and cached by UpdateEntry the first time a tooltip is needed.
        /// </summary>
        private FlowerShopCtrl m_flowerShopCtrl;
    }
}
