/*
 * Fills a scrolling tool panel from the tool catalogue and turns a drag out of a cell into an
 * item-selected event. Activate copies the catalogue into m_entries, reads the local player and
 * orders the entries with SortByActiveTool. CellAtIndex then builds each cell from m_entries by
 * index, and OnCellExited maps a dragged selectable back to its entry through that same array.
 * ToolID must be set before Activate, because both the ordering and each cell's choice between a
 * draggable and a stationary view compare against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvotia;
using Alvotia.Cataloging;
using Alvotia.UserInterface;
using WELRIVEX;
using UnityEngine;

namespace Beldabex {
	/// <summary>
	/// Tool panel: lists every tool, with the active one first, and lets them be dragged out.
	/// </summary>
	public class ToolShopCtrl : SubshopCtrl {

		/// <summary>
		/// Path catalogue handed to the UI factory when each tool's cell item is created.
		/// </summary>
		[SerializeField]
		private ToolPathCatalog m_resourcePaths;
		[SerializeField]
		private GameObject m_shopSelectable;

        /// <summary>
        /// Must be set before Activate, as the sort and cell states read it then.
        /// </summary>
        public string ToolID {
            private get {
                return m_toolID;
            }
            set {
                m_toolID = value;
            }
        }

		/// <summary>
		/// Catalogue tools in display order; cell indices and the index handed to each selectable
		/// both point into this array.
		/// </summary>
		private ToolEntry[] m_entries;
		/// <summary>
		/// Local player read at Activate; while it is null, cells get their index but no content.
		/// </summary>
		private Player m_player;
        private string m_toolID;

		/// <summary>
		/// Throws if read before Activate has filled m_entries.
		/// </summary>
		public override int NumberOfCells { get { return m_entries.Length; } }

		/// <summary>
		/// Each call rebuilds the list from the catalogue, so a ToolID changed since the last call
		/// takes effect here; sorting finishes before base.Activate runs.
		/// </summary>
		public override void Activate() {
			m_player = Singleton<PlayerManager>.Instance.LocalPlayer;
			m_entries = new ToolEntry[BeldabexResources.ToolCatalog.Count];
			BeldabexResources.ToolCatalog.Values.CopyTo(m_entries, 0);
			SortByActiveTool();
			base.Activate();
		}

		public override void CellAtIndex(InfiniteScrollCell cell, int index) {
			// Unity's bool conversion on the cell is false for both null and destroyed objects.
			if((bool)cell) {
				cell.index = index;
				ShopItemView shopItem = cell as ShopItemView;
				if(shopItem != null) {
					ToolTipData data = new ToolTipData();

					ToolEntry entry = m_entries[index];
					if(m_player != null) {
						shopItem.Name.text = entry.Name;
						shopItem.SetDescription(entry.Description, ShopItemView.CellState.Default);
                        // The planter shows no owned count.
                        if (entry.ID != ToolEntry.TagToString(ToolType.Planter))
                        {
                            var countValue = 0;
                            // The minimum is used for tools not yet in the greenhouse; an existing
                            // entry overrides it with its count.
                            m_player.Greenhouse.TryGetMin(entry.ID, out countValue);
                            if(m_player.Greenhouse.Contains(entry.ID)) {
                                countValue = m_player.Greenhouse[entry.ID].Count;
                            }
                            // For example, a minimum of 2 with no greenhouse entry shows 2, while
                            // a greenhouse entry holding 5 shows 5.
                            shopItem.SetInventoryCount(countValue, 0, 0, true);
                        }

                        // Tools other than the active one are shown disabled but remain
                        // stationary, so they cannot be dragged.
                        if (m_toolID != entry.ID)
                        {
                            var itemUI = BeldabexUIFactory.Instance.CreateUI(entry.ID, m_resourcePaths)
                                .AddShopSelectable(index, m_dragAndDropCtrl);
                            var toolItem = itemUI.GetUI();
                            shopItem.SetCellItem(toolItem);
                            // The first Image under the tool item is the one passed to be greyed
                            // out.
                            shopItem.DisableToolUI(toolItem.GetComponentInChildren<UnityEngine.UI.Image>(), true);

                            var selectable = toolItem.GetComponent<ShopSelectable>();

                            SetToolTipData(ref data, entry);
                            selectable.OnToolTipAction(data, "tooltip_text");
                            selectable.Stationary = true;
                        }
                        else
                        {
                            var itemUI = BeldabexUIFactory.Instance.CreateUI(entry.ID, m_resourcePaths)
                                    .AddShopSelectable(index, m_dragAndDropCtrl);
                            var toolItem = itemUI.GetUI();
                            shopItem.SetCellItem(toolItem);
                            // The active tool's selectable keeps Stationary unset, so its item can
                            // be dragged out, unlike the others.
                            shopItem.DisablePlanterUI(null, false);
                            SetToolTipData(ref data, entry);

                            toolItem.GetComponent<ShopSelectable>().OnToolTipAction(data, "tooltip_text");
                        }
                    }
				}
			}
		}

		private void CreateSelectable(ToolEntry entry, Transform parent, int index, bool disabled) {
			if(m_resourcePaths != null) {
				string path =
					m_resourcePaths.GetPath(
						entry.ID, ToolPathCatalog.ToolResourceType.Inventory);
				if(path != string.Empty) {
					GameObject obj = Alvotia.ResourceManagement.ResourceManager.Inventory.CreateResourceAtPath(path);
					ShopSelectable selectable = GameObject.Instantiate(m_shopSelectable).GetComponent<ShopSelectable>();
					if(disabled) {
						selectable.OnDisable();
					}
					if(selectable != null) {
						Vector2 scale = selectable.transform.localScale;
						selectable.m_index = index;
						selectable.transform.SetParent(parent);
						selectable.transform.localScale = scale;
						selectable.transform.localPosition = Vector3.zero;
						selectable.Controller = m_dragAndDropCtrl;
					}

					if(obj != null) {
						obj.transform.SetParent(selectable.transform);
						obj.transform.localScale = Vector3.one;
						obj.transform.localPosition = Vector3.zero;
					}
				}
			}
		}

		/// <summary>
		/// Cells carry no catalogue data here; every index yields null.
		/// </summary>
		public override CatalogEntry GetDataForCell(int cellIndex) {
			return null;
		}

		/// <summary>
		/// Closes the open tooltip, clearing its content before hiding it, then reports the dragged
		/// tool; the base handler runs whether or not a draggable was given.
		/// </summary>
		protected override void OnCellExited(Draggable draggable, DropTarget dropTarget) {
			if(draggable != null) {
				ShopSelectable shopSelectable = draggable as ShopSelectable;
				ToolTip tip = ToolTipManager.Instance.ActiveTip;
				if(tip != null) {
					tip.Configure(null, null, true);
					tip.Hide();
				}
				// m_index is read against m_entries, so the array must keep the order it had when
				// the cells were built; only Activate replaces it.
				ToolEntry entry = m_entries[shopSelectable.m_index];
				FireItemSelectedEvent(entry);
			}
			base.OnCellExited(draggable, dropTarget);
		}

		private void SortByActiveTool() {
			// With the None tool active the list keeps catalogue order and still includes the None
			// entry.
			if(m_toolID != ToolEntry.TagToString(ToolType.None)) {
				// Example: catalogue order None, c, a, b with ToolID b gives b, a, c; with a
				// ToolID that matches no entry, the result is a, b, c with nothing moved to the
				// front.
				List<ToolEntry> temp = new List<ToolEntry>();
				ToolEntry activeTool = null;
				foreach(ToolEntry e in m_entries) {
                    if (e.ID != ToolEntry.TagToString(ToolType.None)) {
                        if (e.ID != m_toolID)
                        {
                            temp.Add(e);
                        }
                        else
                        {
                            activeTool = e;
                        }
                    }
				}
				// Other tools sort by ID, and the active tool is put back in front.
				temp = temp.OrderBy(element => element.ID).ToList();
				if(activeTool != null) {
					temp.Insert(0, activeTool);
				}
				m_entries = temp.ToArray();
			}
		}

		/// <summary>
		/// Overridable hook that fills the tooltip title and description from the entry; it writes
		/// through ref into the data the caller then passes to OnToolTipAction.
		/// </summary>
		protected virtual void SetToolTipData(ref ToolTipData data, ToolEntry entry) {
			data.m_title = entry.Name;
			data.m_description = entry.Description;
		}
	}
}
