/*
 * Builds the list of catalog items that the current player gains between the current and the next
 * experience level, and feeds them to the level progress dialog's infinite-scroll grid, five items
 * per row. OnLevelTapped creates the view, registers this controller as the scroll manager's data
 * source, sets the title from the player's settings and subscribes to the view's events. It then
 * calls Activate to fill the parallel entry and amount lists, and Refresh, which calls back into
 * NumberOfCells and CellAtIndex. Title edits come back through OnDialogTitleChanged, which runs
 * the word filter, stores the result under the "garden_name" setting tag and saves the player.
 * Start must run before OnLevelTapped, because m_player is read there.
 */
using Alvotia;
using Alvotia.EventDispatcher;
using Alvotia.Cataloging;
using WELRIVEX;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class LevelProgressDlgCtrl : StorageCtrl
    {
        const string k_defaultGardenName = "Unnamed Garden";
        /// <summary>
        /// Items per grid row. NumberOfCells and CellAtIndex both use it, so they always agree on
        /// how entries map to rows.
        /// </summary>
        const int k_elementsPerRow = 5;

        /// <summary>
        /// Taken from PlayerManager.CurrentPlayer in Start. OnLevelTapped and Activate dereference
        /// it.
        /// </summary>
        protected Player m_player = null;
        /// <summary>
        /// Parallel to m_amounts: index i in both lists describes the same unlocked item. Activate
        /// replaces both lists each time it runs.
        /// </summary>
        protected List<CatalogEntry> m_entries = null;
        protected List<int> m_amounts = null;

        // View
        protected LevelProgressDlgView m_view = null;
        private Color m_greyTone = new Color(0f, 0f, 0f, 0.5f);

        public LevelProgressDlgCtrl()
        {

        }

        /// <summary>
        /// Row count is the ceiling of entries divided by k_elementsPerRow. For example, 12 entries
        /// give 12/5 = 2 plus 1 for the remainder of 2, so 3 rows. 10 entries give exactly 2 rows
        /// and 0 entries give 0. m_entries must already be set by Activate.
        /// </summary>
        public override int NumberOfCells
        {
            get
            {
                int rows = m_entries.Count / k_elementsPerRow;
                rows += (m_entries.Count % k_elementsPerRow) > 0 ? 1 : 0;
                return rows;
            }
        }

        public override void Start()
        {
            m_player = Alvotia.Singleton<PlayerManager>.Instance.CurrentPlayer;
        }

        /// <summary>
        /// Detaches the close and title handlers, so the view no longer calls into this controller
        /// after it is destroyed.
        /// </summary>
        public override void OnDestroy()
        {
            if (m_view != null)
            {
                m_view.DialogCloseEvent -= OnDialogClosed;
                m_view.DialogTitleChangedEvent -= OnDialogTitleChanged;
            }
        }

        /// <summary>
        /// Diffs the current level's state data against the next level's, then resolves each
        /// differing state to a catalog entry by ID and tag. States with no matching entry are
        /// skipped together with their count, which keeps m_entries and m_amounts index-aligned.
        /// Items appear in the diff dictionary's enumeration order.
        /// </summary>
        public virtual void Activate()
        {
            m_entries = new List<CatalogEntry>();
            m_amounts = new List<int>();
            Dictionary<string, Alvotia.Progression.Experience.StateData> diff = Alvotia.Progression.Experience.LevelDataMergeTool.CreateStateDiff(m_player.Experience.LevelData.StateData, m_player.Experience.NextLevelData.StateData);

            foreach (Alvotia.Progression.Experience.StateData state in diff.Values)
            {
                CatalogEntry entry = BeldabexResources.GetEntryOfType(state.ID, state.Tag);
                if (entry != null)
                {
                    m_entries.Add(entry);
                    m_amounts.Add(state.Count);
                }
            }
        }

        /// <summary>
        /// index is a row. Slot i of that row shows item index*5 + i, so row 2, slot 3 shows item
        /// 13. The loop stops at the first slot past the end of the list, which leaves the
        /// remaining slots of a short last row unfilled.
        /// </summary>
        public override void CellAtIndex(InfiniteScrollCell cell, int index)
        {
            if (cell != null)
            {
                InvItemView invCell = cell as InvItemView;
                if (invCell != null)
                {
                    for (int i = 0; i < invCell.CellCount; i++)
                    {
                        ToolTipData toolTipData = new ToolTipData();
                        int subdex = (index * k_elementsPerRow) + i;
                        if (subdex >= m_entries.Count)
                        {
                            break;
                        }

                        CatalogEntry resource = m_entries[subdex];
                        toolTipData.m_title = resource.Name;
                        toolTipData.m_description = resource.Description;
                        SetToolTipData(ref toolTipData, resource);

                        GameObject gObject = null;
                        // An arrangement with a positive amount shows its stand icon rather than
                        // the plain arrangement icon.
                        if (resource.Tag == (int)BeldabexResources.BeldabexTag.Arrangement && m_amounts[subdex] > 0)
                        {
                            gObject = GetResourceIcon(resource.ID, (int)BeldabexResources.BeldabexTag.ArrangementStand, subdex, invCell.GetComponent<DragAndDropCtrl>());
                        }
                        else
                        {
                            gObject = GetResourceIcon(resource.ID, resource.Tag, subdex, invCell.GetComponent<DragAndDropCtrl>());
                        }

                        if (gObject != null)
                        {
                            // isLocked is false at this point, so the flower view is always set
                            // usable and the selectable is enabled.
                            bool isLocked = false;
                            UIFlowerView flowerViewUI = gObject.GetComponentInChildren<UIFlowerView>();
                            if (flowerViewUI != null)
                            {
                                flowerViewUI.SetUsabilityState(!isLocked, false);
                            }

                            InventorySelectable selectable = gObject.GetComponent<InventorySelectable>();
                            // An item counts as not supported when its ID is absent from all four
                            // catalogs: flower, currency, decor gift and decor base.
                            bool isNotSupported = !BeldabexResources.FlowerCatalogue.ContainsKey(resource.ID) &&
                                !BeldabexResources.CurrencyCatalog.ContainsKey(resource.ID) &&
                                !BeldabexResources.DecorGiftCatalog.ContainsKey(resource.ID) &&
                                !BeldabexResources.DecorBaseCatalog.ContainsKey(resource.ID);

                            invCell.OnViewCreated(gObject.transform, i, resource.ID, isLocked, isNotSupported);

                            // A zero or negative amount shows no label. Otherwise the label is "+"
                            // followed by the formatted amount, so 3 becomes "+" plus the
                            // formatter's rendering of 3.
                            bool callAttention = m_amounts[subdex] <= 0;
                            string text;
                            if (callAttention)
                            {
                                text = string.Empty;
                            }
                            else
                            {
                                text = "+" + StringFormatter.Instance.GetFormattedString(m_amounts[subdex]);
                            }
                            selectable.Disabled = isLocked;
                            selectable.OnToolTipAction(toolTipData, false);

                            ArrangementTypeEntry deluxeEntry = resource as ArrangementTypeEntry;
                            // Arrangement entries with a positive amount get a "Deluxe" title and
                            // an empty count label.
                            if (deluxeEntry != null && m_amounts[subdex] > 0)
                            {
                                toolTipData.m_title = "Deluxe " + resource.Name;
                                text = string.Empty;
                                callAttention = true;
                            }

                            invCell.SetViewData(text, i, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// opens the dialog, sets event listeners and populates it from Activate
        /// </summary>
        public void OnLevelTapped()
        {
            // The view must have this controller as its data source before Refresh, because the
            // scroll manager pulls rows from it.
            m_view = LevelProgressDlgView.Create();
            m_view.m_manager.m_dataSource = this;

            // First looks up a tag keyed by the player's ID. If that is null or empty, it falls
            // back to the "garden_name" tag. The result may still be null, and SetTitle stores
            // null as an empty string.
            string gardenName = m_player.Settings.GetTag(m_player.playerID, null);
            if (gardenName == string.Empty || gardenName == null)
            {
                gardenName = m_player.Settings.GetTag("garden_name", null);
            }
            m_view.SetTitle(gardenName);

            m_view.DialogCloseEvent += OnDialogClosed;
            m_view.DialogTitleChangedEvent += OnDialogTitleChanged;
            m_view.DialogDestroyedEvent += OnDialogDestroyed;
            // The subtitle names the next level, which is the current level plus 1.
            m_view.SetSubtitleLevel(m_player.Experience.Level + 1);

            // Activate must run before Refresh, since the cell callbacks read m_entries and
            // m_amounts.
            Activate();
            m_view.Refresh();

            EventDispatcher.PushEvent("LevelProgressDlgCtrl_OnDlgOpened");
        }

        public override void OnStorageSelected(MapEntityCtrl ctrl)
        {
        }

        public override void OnStorageDeselected(MapEntityCtrl entity)
        {
        }

        /// <summary>
        /// An empty new title is replaced by the configured default name. A non-empty title passes
        /// only when the word filter returns no rejected substring. A rejected title opens an Okay
        /// dialog and restores the previous title. Whatever title ends up shown is written to the
        /// local player's "garden_name" tag, and then m_player is saved.
        /// </summary>
        protected void OnDialogTitleChanged(string prvTitle, string newTitle)
        {
            if (string.IsNullOrEmpty(newTitle))
            {
                string fillDefaultTitle = BeldabexResources.PlayerConfigs.DefaultName;
                m_view.SetTitle(fillDefaultTitle, true);

                if (m_player != null)
                {
                    Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer.Settings.SetTag("garden_name", fillDefaultTitle);
                    m_player.Save();
                }
            }
            else
            {
                if (m_view != null)
                {
                    // verifyString returns the offending part of the text; a null or empty result
                    // means the name passed.
                    string rejectedSubstr = BeldabexResources.WordFilter.verifyString(newTitle, true);
                    if (string.IsNullOrEmpty(rejectedSubstr))
                    {
                        m_view.SetTitle(newTitle, true);
                        if (m_player != null)
                        {
                            Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer.Settings.SetTag("garden_name", newTitle);
                            m_player.Save();
                        }
                    }
                    else
                    {
                        BeldabexGenericDialog gd = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true, "generic", false, string.Empty);
                        gd.Title = "Invalid Name";
                        gd.SubTitle = string.Empty;
                        gd.Description = "Please choose another name for your garden.";
                        m_view.SetTitle(prvTitle, true);
                        if (m_player != null)
                        {
                            Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer.Settings.SetTag("garden_name", prvTitle);
                            m_player.Save();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only broadcasts a dispatcher event; both title arguments are ignored.
        /// </summary>
        public void OnDialogClosed(string prvTitle, string newTitle)
        {
            EventDispatcher.PushEvent("LevelProgressDlgCtrl_OnDlgClosed");
        }

        /// <summary>
        /// Removes all three handlers added in OnLevelTapped and clears every slot's content.
        /// </summary>
        protected void OnDialogDestroyed(IDialog dialog)
        {
            if (m_view != null)
            {
                m_view.DialogCloseEvent -= OnDialogClosed;
                m_view.DialogTitleChangedEvent -= OnDialogTitleChanged;
                m_view.DialogDestroyedEvent -= OnDialogDestroyed;
                m_view.ClearView();
            }
        }

        #region Inventory Model Helpers

        /// <summary>
        /// Title and description come from the entry. Seeds, arrangements and decor then add their
        /// growth, prep or shipping time. Arrangements also replace the description with
        /// UpgradeDescription. Other tags keep only the title and description.
        /// </summary>
        protected void SetToolTipData(ref ToolTipData data, CatalogEntry entry, int count = 1)
        {
            data.m_title = entry.Name;
            data.m_description = entry.Description;

            switch ((BeldabexResources.BeldabexTag)entry.Tag)
            {
                case BeldabexResources.BeldabexTag.Seed:
                    FlowerEntry flowerEntry = (FlowerEntry)entry;
                    if (flowerEntry != null)
                    {
                        data.m_time = flowerEntry.GrowthTime.ToString();
                    }
                    break;
                case BeldabexResources.BeldabexTag.Arrangement:
                    ArrangementTypeEntry arrangeEntry = entry as ArrangementTypeEntry;
                    if (arrangeEntry != null)
                    {
                        data.m_time = arrangeEntry.PrepTime.ToString();
                        data.m_description = arrangeEntry.UpgradeDescription;
                    }
                    break;
                case BeldabexResources.BeldabexTag.DecorBase:
                case BeldabexResources.BeldabexTag.DecorGift:
                    DecorEntry decorEntry = entry as DecorEntry;
                    if (decorEntry != null)
                    {
                        data.m_time = decorEntry.ShippingTime.ToString();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Chooses a path catalog and a path index from the tag, builds the icon through
        /// BeldabexUIFactory and attaches an inventory selectable carrying subdex and the
        /// drag-and-drop controller. An unmatched tag returns null, and CellAtIndex then skips that
        /// slot.
        /// </summary>
        protected GameObject GetResourceIcon(string id, int tag, int subdex, DragAndDropCtrl dragAndDropCtrl)
        {
            int pathIndex = -1;
            switch ((BeldabexResources.BeldabexTag)tag)
            {
                case BeldabexResources.BeldabexTag.MapEntity:
                case BeldabexResources.BeldabexTag.Planter:
                case BeldabexResources.BeldabexTag.Vanity:
                    pathIndex = 0;
                    return BeldabexUIFactory.Instance.CreateUI(id, Alvotia.Singleton<BeldabexResources>.Instance.MapEntityPathCatalog, pathIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
                case BeldabexResources.BeldabexTag.Seed:
                    pathIndex = 0;
                    return BeldabexUIFactory.Instance.CreateUI(id, Alvotia.Singleton<BeldabexResources>.Instance.FlowerPathCatalog, pathIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
                case BeldabexResources.BeldabexTag.Tool:
                case BeldabexResources.BeldabexTag.ExpansionTool:
                    pathIndex = 0;
                    return BeldabexUIFactory.Instance.CreateUI(id, Alvotia.Singleton<BeldabexResources>.Instance.ToolPathCatalog, pathIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
                case BeldabexResources.BeldabexTag.Currency:
                    pathIndex = 0;
                    return BeldabexUIFactory.Instance.CreateUI(id, Alvotia.Singleton<BeldabexResources>.Instance.EconomyPathCatalog, pathIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
                case BeldabexResources.BeldabexTag.DecorBase:
                    // Decor icons ignore the item ID and always use fixed "vase" or "teddy" keys
                    // from the economy catalog.
                    return BeldabexUIFactory.Instance.CreateUI("vase", Alvotia.Singleton<BeldabexResources>.Instance.EconomyPathCatalog, 0).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
                case BeldabexResources.BeldabexTag.DecorGift:
                    return BeldabexUIFactory.Instance.CreateUI("teddy", Alvotia.Singleton<BeldabexResources>.Instance.EconomyPathCatalog, 0).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
                case BeldabexResources.BeldabexTag.Arrangement:
                    pathIndex = 1;
                    return BeldabexUIFactory.Instance.CreateUI(id, Alvotia.Singleton<BeldabexResources>.Instance.ArrangementPathCatalog, pathIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
                case BeldabexResources.BeldabexTag.ArrangementUpgrade:
                    pathIndex = 2;
                    return BeldabexUIFactory.Instance.CreateUI(id, Alvotia.Singleton<BeldabexResources>.Instance.ArrangementPathCatalog, pathIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
                case BeldabexResources.BeldabexTag.ArrangementStand:
                    pathIndex = 1;
                    // A stand uses only the ID text before the first '_'. For example,
                    // "rose_stand" gives "rose". An ID without '_' is used whole.
                    string[] splits = id.Split('_');
                    return BeldabexUIFactory.Instance.CreateUI(splits[0], Alvotia.Singleton<BeldabexResources>.Instance.ArrangementPathCatalog, pathIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
            }
            return null;
        }

        /// <summary>
        /// Tints the first image gray and disables the first Shadow found under the element. images
        /// must hold at least one element.
        /// </summary>
        protected void ConvertToSilhouetteUI(GameObject uiElement, Image[] images)
        {
            images[0].color = Color.gray;

            Shadow shadow = uiElement.GetComponentInChildren<Shadow>();
            if (shadow != null)
            {
                shadow.enabled = false;
            }
        }

        /// <summary>
        /// Greys the first image with m_greyTone and deactivates the GameObjects of all later
        /// images.
        /// </summary>
        protected void ConvertToSilhouetteComplexUI(GameObject uiElement, Image[] images)
        {
            images[0].color = m_greyTone;
            for (int i = 1; i < images.Length; i++)
            {
                images[i].gameObject.SetActive(false);
            }
        }

        #endregion
    }
}
