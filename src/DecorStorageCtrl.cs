/*
 * Builds and serves the decor storage list. OnStorageSelected pushes the detail dialog, registers
 * this object as its scroll manager's data source, hooks the close and confirm events and calls
 * Activate, which takes the local player, makes new collections and runs Sort. Sort gathers the
 * flower and tool ids that are unlocked at the player's level or still held in the decor
 * inventory, orders them by owned count, adds four blank ids and refreshes the dialog. The scroll
 * manager then reads NumberOfCells and calls CellAtIndex, which fills the four slots of a row with
 * an icon, tooltip, sell option and quantity.
 */
using System;
using System.Collections.Generic;
using Alvotia;
using Alvotia.Progression.Experience;
using UnityEngine;
using Beldabex;

/// <summary>
/// Data source for the storage detail list. It shows unlocked or owned flowers and tools, four per
/// row, with counts, tooltips and sell options.
/// </summary>
public class DecorStorageCtrl : Beldabex.StorageCtrl
{
    /// <summary>
    /// Set by OnStorageSelected. CellAtIndex moves the sell button into its ViewPort, and Sort
    /// refreshes it when it exists.
    /// </summary>
    protected DecorStorageDetailView m_detailView;
    protected Beldabex.DecorStorageUpgradeCtrl m_upgradeDialog;
    /// <summary>
    /// Display order of the list, padding ids included. CellAtIndex reads slot ids from here by
    /// flat index.
    /// </summary>
    private List<string> m_entryIDs;
    /// <summary>
    /// Maps each listed id to its catalog entry, and the padding ids to null. Both collections are
    /// made in Activate, so NumberOfCells and CellAtIndex need Activate to have run first.
    /// </summary>
    private Dictionary<string, WELRIVEX.CatalogEntry> m_entries;
    private Beldabex.Player m_player;
    private MissingResourcesCtrl m_resourceDialogCtrl;

    /// <summary>
    /// The storage key is set before base.Start runs, so the base start sees the decor key.
    /// </summary>
    public override void Start()
    {
        m_storageKey = "decor";
        base.Start();
        // OnStorageConfirmEvent shows this controller, which comes from the same GameObject.
        m_upgradeCtrl = GetComponent<Beldabex.DecorStorageUpgradeCtrl>();
    }

    /// <summary>
    /// Each call replaces both collections, so a list from an earlier opening is dropped and
    /// rebuilt.
    /// </summary>
    public void Activate()
    {
        m_player = PlayerManager.Instance.LocalPlayer;
        m_entries = new Dictionary<string, WELRIVEX.CatalogEntry>();
        m_entryIDs = new List<string>();
        Sort();
    }

    /// <summary>
    /// The count includes the four padding ids, so 8 real entries give 12 entries and exactly 3
    /// rows, the last of them blank.
    /// </summary>
    public override int NumberOfCells
    {
        get
        {
            // Rounds up to whole rows of four. For example 9 entries give 2.25, which becomes 3
            // rows.
            float dub = (m_entries.Count / 4.0f);
            if (dub % 1 > 0)
            {
                dub++;
            }

            return (int)dub;
        }
    }

    /// <summary>
    /// Each cell is one row. Slot i of row index holds the entry at index * 4 + i.
    /// </summary>
    public override void CellAtIndex(InfiniteScrollCell cell, int index)
    {
        if (cell)
        {
            cell.index = index;
            InvItemView item = cell as InvItemView;


            if (item != null)
            {
                ToolTipData data = new ToolTipData();
                string id = string.Empty;
                // Row index times 4 gives the first entry in the row. Slots past the end of the
                // list stay empty.
                int pointer = index * 4;
                Transform inst = null;
                for (int i = 0; i < 4; i++)
                {
                    // A new ToolTipData for each slot, so a title or timer from the slot before
                    // does not carry over.
                    data = new ToolTipData();
                    if (m_entries.Count > pointer + i)
                    {                      
                        int entryIndex = pointer + i;
                        id = m_entryIDs[entryIndex];

                        //tool name
                        if (m_entries.ContainsKey(id) && m_entries[id] != null)
                        {
                            data.m_title = m_entries[id].Name;
                        }

                        //tool desc
                        if (BeldabexResources.FlowerCatalogue.ContainsKey(id))
                        {
                            // Flower ids get their description through a FlowerEntry cast of the
                            // stored entry; other ids use the base entry's Description.
                            FlowerEntry fe = m_entries[id] as FlowerEntry;
                            data.m_description = fe.Description;
                        }
                        else
                        {
                            if (m_entries.ContainsKey(id) && m_entries[id] != null)
                            {
                                data.m_description = m_entries[id].Description;
                            }
                        }

                        //tool timer
                        if (BeldabexResources.FlowerCatalogue.ContainsKey(id))
                        {
                            FlowerEntry entry = BeldabexResources.FlowerCatalogue[id];
                            if (entry != null)
                            {
                                // Only flowers get a timer line, the growth time followed by "
                                // Sec".
                                data.m_time = entry.GrowthTime.ToString() + " Sec";
                            }
                        }

                        // The padding ids start with a space and match no catalog, so no icon is
                        // created for them.
                        if (id != string.Empty)
                        {
                            inst = null;
                            //new model
                            if (BeldabexResources.FlowerCatalogue.ContainsKey(id))
                            {
                                // The icon is built from the path catalog matching the id's
                                // catalog; an id in neither catalog gets no icon, and the rest of
                                // the slot setup is skipped.
                                inst = BeldabexUIFactory.Instance.CreateUI(id, BeldabexResources.Instance.FlowerPathCatalog).AddShopSelectable(index, item.GetComponent<DragAndDropCtrl>()).GetUI().transform;
                            }
                            else if (BeldabexResources.ToolCatalog.ContainsKey(id))
                            {
                                inst = BeldabexUIFactory.Instance.CreateUI(id, BeldabexResources.Instance.ToolPathCatalog).AddShopSelectable(index, item.GetComponent<DragAndDropCtrl>()).GetUI().transform;
                            }


                            // saleVal keeps its default when the id is in neither catalog.
                            SellItem sellItem;
                            sellItem = new SellItem();
                            sellItem.id = id;

                            if (BeldabexResources.FlowerCatalogue.ContainsKey(id))
                            {
                                FlowerEntry entry = BeldabexResources.FlowerCatalogue[id];
                                // Sale value is the score converted to coins and rounded up, for
                                // example 2.1 becomes 3.
                                sellItem.saleVal = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("coins", entry.Score));
                            }
                            else if (BeldabexResources.ToolCatalog.ContainsKey(id))
                            {
                                ToolEntry entry = BeldabexResources.ToolCatalog[id];
                                sellItem.saleVal = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("coins", entry.Score));
                            }

                            if (inst != null)
                            {
                                ShopSelectable selectable = inst.GetComponent<ShopSelectable>();
                                if (selectable != null)
                                {
                                    // Uses the flat entry index, not the row index that was given
                                    // to AddShopSelectable.
                                    selectable.m_index = entryIndex;
                                    // The tooltip action is applied here and again after
                                    // CreateToolTip below, so it is set both before and after the
                                    // resource tooltip is created.
                                    selectable.OnToolTipAction(data, "tooltip_text");
                                    selectable.Stationary = true;
                                    selectable.SetSellOption(sellItem, true);
                                    item.OnViewCreated(inst, i);

                                    // The label count is read from the player's Greenhouse; an id
                                    // it does not hold shows 0.
                                    int quantity = m_player.Greenhouse.Contains(id)
                                        ? m_player.Greenhouse[id].Count
                                        : 0;

                                    item.SetViewData(StringFormatter.Instance.GetFormattedString(quantity), i);
                                    ToolTipManager.Instance.CreateToolTip("tooltip_resource");
                                    selectable.OnToolTipAction(data, "tooltip_text");

                                    // The shared sell button is created the first time a cell is
                                    // filled with an icon.
                                    if (SellInvBtnCtrl.Instance == null)
                                    {
                                        SellInvBtnCtrl.Create();
                                    }

                                    // The single shared sell button is moved into this list's
                                    // viewport each time a cell is filled.
                                    SellInvBtnCtrl.Instance.transform.SetParent(m_detailView.ViewPort);
                                    SellInvBtnCtrl.Instance.transform.localScale = Vector3.one;

                                    // Sales made through this selectable are reported to the row
                                    // view.
                                    selectable.ItemAmountSoldEvent += item.OnItemSold;
                                }
                            }
                            
                        }
                    }
                }
            }
        }
    }

    public override void OnStorageSelected(MapEntityCtrl entity)
    {
        // The data source is assigned before the null check, so a failed create throws here.
        m_detailView = DecorStorageDetailView.Create();
        m_detailView.m_manager.m_dataSource = this;
        if (m_detailView != null)
        {
            // These handlers are removed again in OnStorageClosedEvent.
            m_detailView.CloseSelectedEvent += OnStorageClosedEvent;
            m_detailView.ConfirmSelectedEvent += OnStorageConfirmEvent;
        }
        // Activate runs after the data source is set, so the Refresh at the end of Sort rebuilds
        // the new dialog's list.
        Activate();
    }

    public override void OnStorageDeselected(MapEntityCtrl entity)
    {

    }

    /// <summary>
    /// Unhooks from the current dialog and hides the active tooltip.
    /// </summary>
    protected void OnStorageClosedEvent(DecorStorageDetailView view)
    {
        if (m_detailView != null)
        {
            m_detailView.CloseSelectedEvent -= OnStorageClosedEvent;
            m_detailView.ConfirmSelectedEvent -= OnStorageConfirmEvent;
        }

        ToolTipManager.Instance.ActiveTip.Hide();
    }

    /// <summary>
    /// Confirm opens the upgrade controller found in Start, and does nothing if there is none.
    /// </summary>
    protected void OnStorageConfirmEvent(DecorStorageDetailView view)
    {
        if (m_upgradeCtrl != null)
        {
            m_upgradeCtrl.Show();
        }
    }

    /// <summary>
    /// An id is listed when its unlock level is at most the player's level, or, failing that, when
    /// the decor inventory holds a count above 0. For example an unlock level of 5 lists the id
    /// from player level 5 up.
    /// </summary>
    private void Sort()
    {
        m_entries.Clear();
        m_entryIDs.Clear();
        ExperienceManager<BeldabexLevelData> xp = m_player.Experience;
        // Entries were cleared just above, so this condition always holds and the list is always
        // rebuilt.
        int entryCount = BeldabexResources.FlowerCatalogue.Keys.Count + BeldabexResources.ToolCatalog.Keys.Count;
        if (m_entries == null || m_entries.Count != entryCount)
        {
            foreach (string id in BeldabexResources.FlowerCatalogue.Keys)
            {
                if (xp.LevelDataProvider.GetUnlockLevel(id) <= xp.Level)
                {
                    if (!m_entries.ContainsKey(id))
                    {
                        m_entries.Add(id, BeldabexResources.FlowerCatalogue[id]);
                        m_entryIDs.Add(id);
                    }
                }
                else if (m_player.DecorInventory.Contains(id) && m_player.DecorInventory[id].Count > 0)
                {
                    // Locked ids are still listed while the player owns some, so owned items do
                    // not vanish from storage.
                    m_entries.Add(id, BeldabexResources.FlowerCatalogue[id]);
                    m_entryIDs.Add(id);
                }
            }
            // Tools follow the same rule as flowers, added after all flowers and before sorting.
            foreach (string id in BeldabexResources.ToolCatalog.Keys)
            {
                // Shears are never listed.
                if (id != "shears")
                {
                    if (xp.LevelDataProvider.GetUnlockLevel(id) <= xp.Level)
                    {
                        if (!m_entries.ContainsKey(id))
                        {
                            m_entries.Add(id, BeldabexResources.ToolCatalog[id]);
                            m_entryIDs.Add(id);
                        }
                    }
                    else if (m_player.DecorInventory.Contains(id) && m_player.DecorInventory[id].Count > 0)
                    {
                        m_entries.Add(id, BeldabexResources.ToolCatalog[id]);
                        m_entryIDs.Add(id);
                    }
                }
            }
        }

        // Example: a holds 5 and b holds 2, so 5.CompareTo(2) is 1, negated to -1, and a comes
        // first.
        m_entryIDs.Sort(
            delegate (string a, string b)
            {
                int aCount = 0;
                m_player.DecorInventory.TryGetCount(a, out aCount);
                int bCount = 0;
                m_player.DecorInventory.TryGetCount(b, out bCount);
                int val = 0;
                // Sorts by the owned count from high to low, and ties are broken by id, so the
                // order is stable.
                val = -aCount.CompareTo(bCount);

                if (val == 0)
                {
                    val = a.CompareTo(b);
                }

                return val;
            }
        );

        // Adds four ids made of a space and a number after sorting, so they always come last and
        // fill out the final row.
        for (int i = 0; i < 4; i++)
        {
            // Padding entries map to null, so their slots get no title, description, icon or
            // count.
            m_entries.Add(" " + i, null);
            m_entryIDs.Add(" " + i);
        }

        // On the first Activate from OnStorageSelected the dialog exists, so the list is refreshed
        // with the new order.
        if (m_detailView != null)
        {
            m_detailView.Refresh();
        }
    }

    /// <summary>
    /// Works on PlayerManager's local player directly, not on m_player, so it does not depend on
    /// Activate having run.
    /// </summary>
    private void SavePlayersInventory() {
        PlayerManager.Instance.LocalPlayer.MarkComponentDirty(Beldabex.Player.PlayerComponent.Inventory);
        PlayerManager.Instance.LocalPlayer.Save();
    }
}
