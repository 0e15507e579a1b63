/*
 * Runs a paged seed shop widget that opens around a selected map entity and lists flowers from the
 * catalogue. OnEntitySelected copies the catalogue, Sort filters it by level state and the current
 * Colour and orders it, the view is sized to pages, and GeneratePage fills the visible cells. Page
 * flips and purchases call GeneratePage again. Each LateUpdate keeps the view next to its target
 * and inside the screen. Dragging a cell out spawns a draggable flower and hides the widget.
 * Picking up a locked cell opens the recipe purchase dialog and hides the view until the purchase
 * succeeds or is cancelled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Beldabex
{
	public class SeedShopWidgetCtrl : CultivationWidgetCtrl, Beldabex.IGlobalWidget
	{
		[SerializeField] protected DragAndDestroyCtrl m_dragAndDestroy;
		/// <summary>
		/// The drag controller spawned last; its destroy event is the only one this widget listens
		/// to.
		/// </summary>
		protected DragAndDestroyCtrl m_draggableFlwr;
		protected PurchaseRecipeDlgCtrl m_purchaseRecipeCtrl;
		protected Transform m_target = null;

		protected Player m_player;
		protected FlowerEntry[] m_entries;
		[SerializeField] protected int m_elementsPerPage = 5;
		/// <summary>
		/// Zero-based page currently shown; Hide resets it to 0.
		/// </summary>
		protected int m_pageIndex = 0;

		/// <summary>
		/// Filter applied by Sort, so it must be set before OnEntitySelected.
		/// </summary>
		protected FlowerEntry.FlowerColour m_colour = FlowerEntry.FlowerColour.Undefined;

		public int EntryCount
		{
			get { return m_entries != null ? m_entries.Length : 0; }
		}

		public FlowerEntry GetFlowerEntry(int index)
		{
			if (m_entries != null && index >= 0 && index < EntryCount)
			{
				return m_entries[index];
			}

			return null;
		}

		/// <summary>
		/// Only indices on the current page map to a cell. With 5 per page on page 2 the range is
		/// 10..14, so index 12 returns cell 2; other indices return null.
		/// </summary>
		public FanWidgetItemView GetFanWidgetItemView(int index)
		{
			int startIndex = m_elementsPerPage * m_pageIndex;
			int endIndex = startIndex + m_elementsPerPage - 1;

			if (index >= startIndex && index <= endIndex)
			{
				int pageIndex = (index - startIndex);

				return m_view.GetCell(pageIndex);
			}

			return (null);
		}

		/// <summary>
		/// Returns the cell of the first entry with this ID, or null when that entry is not on the
		/// current page.
		/// </summary>
		public FanWidgetItemView GetFanWidgetItemView(string flowerId)
		{
			for (int i = 0; i < EntryCount; i++)
			{
				FlowerEntry entry = GetFlowerEntry(i);
				if (entry != null
					&& entry.ID.Equals(flowerId))
				{
					return GetFanWidgetItemView(i);
				}
			}

			return null;
		}

		public bool HasFlower(string flowerId)
		{
			for (int i = 0; i < EntryCount; i++)
			{
				FlowerEntry entry = GetFlowerEntry(i);
				if (entry != null
					&& entry.ID.Equals(flowerId))
				{
					return true;
				}
			}

			return false;
		}

		public FlowerEntry.FlowerColour Colour
		{
			get { return m_colour; }
			set { m_colour = value; }
		}

		public Rect Bounds
		{
			get { return m_rectTransform.rect; }
		}

		protected override void Start()
		{
			base.Start();

			// Needs a PlanterCtrl on the same object, which gets a reference back to this widget.
			GetComponent<PlanterCtrl>().SeedShopWidget = this;

			m_player = Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer;
			m_purchaseRecipeCtrl = new PurchaseRecipeDlgCtrl();
			// These handlers re-show the view that OnItemPickedUp hides while the dialog is open;
			// OnDestroy removes them.
			m_purchaseRecipeCtrl.RecipePurchaseSuccessEvent += OnRecipePurchaseSuccess;
			m_purchaseRecipeCtrl.RecipePurchaseCancelledEvent += OnRecipePurchaseCancelled;
		}

		protected override void LateUpdate()
		{
			base.LateUpdate();

			if (m_view != null && m_target != null)
			{
				// The view is cast to SeedShopWidgetView for ActiveBounds, which serves both as
				// the size gauge for placement and as the rect checked against the screen.
				SeedShopWidgetView view = (m_view as SeedShopWidgetView);

				RectTransform widget = m_view.transform as RectTransform;

				// re-position the widget around it's target, maintaining the desired orientation.
				GlobalWidgetPositionSystem.Instance.Widget2TargetPlacement(ref widget, m_target.position, view.ActiveBounds);

				// attempt to apply any remaining offset to move the widget within the screen space.
				Rect screenBounds = new Rect(Vector2.zero, new Vector2((float)Screen.width, (float)Screen.height));
				// Placement only keeps the widget inside the canvas rect; this second pass
				// measures the active bounds against the full screen and shifts the widget by any
				// remaining overflow.
				Vector2 disOff = GlobalWidgetPositionSystem.Instance.OutOfBoundsDistance(screenBounds,
					view.ActiveBounds.GetScreenRect(RectTransformExtension.OriginPosition.BottomLeft));

				widget.position += (Vector3)disOff;
			}
		}

		protected override void OnDestroy()
		{
			if (m_purchaseRecipeCtrl != null)
			{
				m_purchaseRecipeCtrl.RecipePurchaseSuccessEvent -= OnRecipePurchaseSuccess;
				m_purchaseRecipeCtrl.RecipePurchaseCancelledEvent -= OnRecipePurchaseCancelled;
			}

			m_target = null;

			base.OnDestroy();
		}

		public void SetTarget(Transform target)
		{
			m_target = target;
		}

		// Get all seeds to fit to this planter station page
		protected virtual void GeneratePage()
		{
			// Slot i on this page shows entry startIndex + i, so with 5 per page, page 1 shows
			// entries 5..9.
			int startIndex = (m_elementsPerPage * m_pageIndex);
			for (int i = 0; i < m_elementsPerPage; i++)
			{
				if (m_view != null)
				{
					if ((startIndex + i) < m_entries.Length)
					{
						// The selectable is created with the absolute entry index, which
						// OnCellExited and OnItemPickedUp use to look up m_entries.
						FlowerEntry entry = m_entries[(startIndex + i)];

						/**
					 * Generate an instance of the UI element, and fill the new view
					 * with the supplied information.
					 */
						GameObject uiGO = BeldabexUIFactory.Instance.CreateUI((entry).ID, Alvotia.Singleton<BeldabexResources>.Instance.FlowerPathCatalog).AddFanWidgetSelectable(startIndex + i).GetUI();

						FanWidgetSelectable selectable = uiGO.GetComponent<FanWidgetSelectable>();
						// Each newly created selectable is subscribed to this controller's drag
						// handlers.
						selectable.ThresholdPassedEvent += this.OnCellExited;
						selectable.SelectableDroppedEvent += this.OnItemDropped;
						selectable.SelectablePickedUpEvent += this.OnItemPickedUp;

						// configure and load data onto a custom tooltip.
						ToolTipData data = new ToolTipData();
						// Entries with splice data get a tooltip listing their ingredients; others
						// show a coin or seed cost.
						int spliceCount = entry.SpliceData != null ? entry.SpliceData.Count : 0;
						SetToolTipData(ref data, entry, spliceCount);

						// check to see whether the player has unlocked the flower
						// or whether it is still levelled locked.
						bool isUnlocked = m_player.Greenhouse.Contains(entry.ID)
							&& m_player.Greenhouse[entry.ID].Data.IsPurchased;
						selectable.OnToolTipAction(data, isUnlocked);

						m_view.SetItemID(i, entry.ID);

						int count = 0;
						m_player.Greenhouse.TryGetCount(entry.ID, out count);

						// Make sure that the new entity is visible
						m_view.SetCellActiveAt(i, true);

						NewItemData newItem = m_player.ItemAquisitionData.GetItemWithID(entry.ID, true);

						// Purchased flowers show their owned count; unpurchased ones pass true
						// when an acquisition record exists and false otherwise.
						if (m_player.Greenhouse.Contains(entry.ID)
							&& m_player.Greenhouse[entry.ID].Data.IsPurchased)
						{
							m_view.SetAmount(i, count.ToString());
						}
						else if (newItem != null)
						{
							m_view.SetAmount(i, true);
						}
						else
						{
							m_view.SetAmount(i, false);
						}

						// Traced case by case: a purchased flower is never new, one in the
						// greenhouse but unpurchased is always new, and one absent from the
						// greenhouse is new only with an acquisition record.
						bool isNew = (newItem != null);
						if (m_player.Greenhouse.Contains(entry.ID))
						{
							if (m_player.Greenhouse[entry.ID].Data.IsPurchased)
							{
								isNew = false;
							}
							else if (!isNew)
							{
								isNew = !m_player.Greenhouse[entry.ID].Data.IsPurchased;
							}
						}

						m_view.SetItemViewIcon(i, uiGO.transform as RectTransform, isNew);

						// Locked cells are marked Disabled, which OnItemPickedUp uses to offer the
						// purchase dialog instead of a drag.
						if (!isUnlocked)
						{
							selectable.Disabled = true;
						}

						UIFlowerView flower = uiGO.GetComponentInChildren<UIFlowerView>();
						if (flower != null)
						{
							flower.SetUsabilityState(isUnlocked, true);
						}

						m_view.DisableElementAt(i, !isUnlocked);
					}
					else
					{
						// Slots past the last entry are cleared and disabled, for example slots
						// 2..4 on the last page of 12 entries at 5 per page.
						m_view.RefreshCellAt(i);
						m_view.DisableElementAt(i, true);
						m_view.SetAmount(i, false);
						m_view.SetItemViewIcon(i, null, false);
					}
				}
			}

			if (m_view != null)
			{
				bool hasNewItems = false;
				// Scans every entry, not just this page, and stops at the first with an
				// acquisition record, so the toast flag reflects the whole list.
				for (int i = 0; i < m_entries.Length; i++)
				{
					hasNewItems = m_player.ItemAquisitionData.GetItemWithID(m_entries[i].ID, false) != null;

					if (hasNewItems)
					{
						break;
					}
				}

				m_view.RefreshToastIcons(hasNewItems);
			}
		}

		protected override void Show()
		{
			base.Show();
		}

		protected override void Hide()
		{
			base.Hide();

			if (m_view != null)
			{
				// Pairs with the subscription in OnEntitySelected; Hide is what removes these
				// handlers.
				m_view.ForwardPageFlipEvent -= this.OnForwardPageFlip;
				m_view.BackwardPageFlipEvent -= this.OnBackwardPageFlip;
			}

			m_pageIndex = 0;
		}

		protected override void Sort()
		{
			List<FlowerEntry> tempEntries = new List<FlowerEntry>();
			for (int i = 0; i < m_entries.Length; i++)
			{
				FlowerEntry flower = m_entries[i];

				// Only flowers with an entry in the level state data and of the current Colour
				// remain; the rest stay out of m_entries until the next selection reloads the
				// catalogue.
				bool isMapUnlocked = m_player.Experience.LevelData.StateData.ContainsKey(flower.ID);
				if (isMapUnlocked
					&& m_colour == m_entries[i].Colour)
				{
					tempEntries.Add(m_entries[i]);
				}
			}

			tempEntries.Sort((FlowerEntry a, FlowerEntry b) => {
				int value = 0;

				bool aIsLoaded = false;
				if (m_player.Greenhouse.Contains(a.ID))
				{
					aIsLoaded = m_player.Greenhouse[a.ID].Data.IsPurchased;
				}

				bool bIsLoaded = false;
				if (m_player.Greenhouse.Contains(b.ID))
				{
					bIsLoaded = m_player.Greenhouse[b.ID].Data.IsPurchased;
				}

				// loaded elements will be higher on the sorted list.
				if(value == 0)
				{
					// CompareTo orders false before true, so negating it puts purchased entries
					// first.
					value = -aIsLoaded.CompareTo(bIsLoaded);
				}
				
				if(value == 0)
				{
					// Ties on purchase state are ordered by ascending unlock level, so of two
					// unpurchased flowers unlocking at levels 3 and 7, the level 3 one comes
					// first. List.Sort is not stable, so full ties may come out in any order.
					value = m_player.Experience.LevelDataProvider.GetUnlockLevel(a.ID).CompareTo(m_player.Experience.LevelDataProvider.GetUnlockLevel(b.ID));
				}

				return (value);
			});

			m_entries = tempEntries.ToArray();
		}

		public override void OnEntitySelected (Transform mapEditable)
		{
			SetTarget(mapEditable);

			base.OnEntitySelected(mapEditable);

			// The catalogue is copied afresh on each selection because Sort overwrites m_entries
			// with a filtered list.
			m_entries = new FlowerEntry[BeldabexResources.FlowerCatalogue.Count];
			BeldabexResources.FlowerCatalogue.Values.CopyTo(m_entries, 0);

			Sort();

			if (m_view != null)
			{
				// The view is sized only on first use: 12 entries at 5 per page give 5 cells over
				// 3 pages, and later selections keep those sizes.
				if (m_view.MaxCellCount == 0)
				{
					int pageCount = Mathf.CeilToInt(((float)m_entries.Length / (float)m_elementsPerPage));
					m_view.SetMaxCellCount(Mathf.Clamp(m_entries.Length, 0, m_elementsPerPage), pageCount);
				}

				m_view.ForwardPageFlipEvent += this.OnForwardPageFlip;
				m_view.BackwardPageFlipEvent += this.OnBackwardPageFlip;
			}

			// Needs m_entries set above; OnRecipePurchaseSuccess and the page flip handlers rely
			// on a selection having run first.
			GeneratePage();
		}

		public override void OnEntityDeselected (Transform mapEditable)
		{
			base.OnEntityDeselected(mapEditable);
		}

		protected void OnRecipePurchaseSuccess()
		{
			GeneratePage();

			if (m_view != null)
			{
				m_view.gameObject.SetActive(true);
			}
			
			if(Alvotia.Singleton<GameDataManager>.Instance.m_isLocalPlayerMap)
			{
				// Inventory is marked dirty only on the local player's own map.
				Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer.MarkComponentDirty(Player.PlayerComponent.Inventory);
			}
		}

		protected void OnRecipePurchaseCancelled()
		{
			if (m_view != null)
			{
				m_view.gameObject.SetActive(true);
			}
		}

		protected void OnForwardPageFlip(int diff)
		{
			m_pageIndex += diff;

			// Wraps to the first page once the index passes the last page. With 12 entries at 5
			// per page the limit is 2.4, so page 3 wraps to 0; with 10 entries the limit is 2.0,
			// so page 2 wraps.
			if (m_pageIndex >= ((float)m_entries.Length / (float)m_elementsPerPage))
			{
				m_pageIndex = 0;
			}

			(m_view as SeedShopWidgetView).SetActivePage(m_pageIndex);

			GeneratePage();
		}

		protected void OnBackwardPageFlip(int diff)
		{
			m_pageIndex += diff;

			// Backward flips clamp at the first page instead of wrapping.
			if (m_pageIndex < 0)
			{
				m_pageIndex = 0;
			}

			GeneratePage();
		}

		public override void OnCellExited(FanWidgetSelectable selectable)
		{
			if (null != selectable)
			{
				// m_index is the absolute entry index assigned in GeneratePage.
				string id = m_entries[selectable.m_index].ID;

				GameObject flower = (FlowerFactory.Instance.CreateUICtrl(id, this.transform.parent));

				// configure drag
				DragAndDestroyCtrl dragCtrl = Instantiate(m_dragAndDestroy).GetComponent<DragAndDestroyCtrl>();
				// The mouse position is converted through the main camera, placing the drag object
				// at the pointer's world x and y.
				dragCtrl.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				dragCtrl.ItemTag = DragAndDestroyCtrl.Tag.Flower;

				ToolTip toolTip = ToolTipManager.Instance.ActiveTip;
				if (toolTip != null)
				{
					dragCtrl.SetToolTip(toolTip.gameObject, 0.25f);
				}

				// Unsubscribing from the previous drag object means only the latest drag's
				// destruction hides this widget.
				if (m_draggableFlwr != null)
				{
					m_draggableFlwr.OnItemDestroyed -= this.OnDraggableDestroyed;
				}
				m_draggableFlwr = dragCtrl;
				dragCtrl.OnItemDestroyed += this.OnDraggableDestroyed;

				flower.transform.SetParent(dragCtrl.m_canvas.transform);
				dragCtrl.m_id = id;
				// Scale follows camera zoom relative to an orthographic size of 3 and the cell's
				// own scale: size 6 with cell scale 1 gives 0.02.
				dragCtrl.transform.localScale = Vector3.one * 0.01f * (Camera.main.orthographicSize / 3.0f) * selectable.transform.localScale.x;

				if (toolTip != null)
				{
					toolTip.Configure(dragCtrl.transform as RectTransform, null, false);
					toolTip.Show();
				}
			}

			// The widget is hidden whether or not selectable was null.
			this.Hide();

			base.OnCellExited(selectable);

		}

		public override void OnItemDropped(FanWidgetSelectable selectable)
		{
			base.OnItemDropped(selectable);
		}

		public override void OnItemPickedUp (FanWidgetSelectable selectable)
		{
			// A disabled cell is a flower the player has not purchased, so picking it up opens the
			// recipe dialog when its index is in range.
			if (selectable.Disabled)
			{
				int index = selectable.m_index;
				if (index >= 0 && index < m_entries.Length)
				{
					FlowerEntry entry = m_entries[index];
					if (entry != null)
					{
						bool displayed = m_purchaseRecipeCtrl.DisplayRecipe(m_entries[index]);

						if (displayed
							&& m_view != null)
						{
							// Hidden while the dialog is up; OnRecipePurchaseSuccess and
							// OnRecipePurchaseCancelled reactivate it.
							m_view.gameObject.SetActive(false);
						}
					}
				}
			}

			base.OnItemPickedUp(selectable);
		}

		/// <summary>
		/// Any destruction of the current drag object hides the widget; state is ignored.
		/// </summary>
		protected virtual void OnDraggableDestroyed(bool state)
		{
			this.Hide();
		}

		protected virtual void SetToolTipData(ref ToolTipData data, FlowerEntry entry, int count = 0)
		{
			data.m_title = entry.Name;
			data.m_description = entry.Description;
			data.m_time = entry.GrowthTime.ToString();

			ToolTipItemData itemData = null;
			// With no splice data the tooltip has one row comparing the player's coins with the
			// cultivation cost, titled "seed" when the cost is zero or below.
			if (count <= 0)
			{
				itemData = new ToolTipItemData();
				itemData.m_amount = m_player.Resources["coins"].Count;
				itemData.m_targetAmount = (int)entry.CultivationCost;
				if (itemData.m_targetAmount <= 0)
				{
					itemData.m_title = "seed";
					itemData.id = "seed";
				}
				else
				{
					itemData.m_title = "coins";
					itemData.id = "coins";
				}

				data.m_itemData = new ToolTipItemData[1];
				data.m_itemData[0] = itemData;
			}
			else
			{
				// One row per splice ingredient, comparing the player's owned count of it, zero
				// when absent, with the required ratio truncated to int.
				data.m_itemData = new ToolTipItemData[entry.SpliceData.Count];
				for (int i = 0; i < data.m_itemData.Length; i++)
				{
					itemData = new ToolTipItemData();
					itemData.id = entry.SpliceData[i].m_flowerID;
					
					int tempCount = 0;
					if (m_player.Greenhouse.Contains(entry.SpliceData[i].m_flowerID))
					{
						m_player.Greenhouse.TryGetCount(entry.SpliceData[i].m_flowerID, out tempCount);
					}

					itemData.m_amount = tempCount;
					itemData.m_targetAmount = (int)entry.SpliceData[i].m_ratio;
					// Ingredient IDs must exist in FlowerCatalogue for this name lookup.
					itemData.m_title = BeldabexResources.FlowerCatalogue[entry.SpliceData[i].m_flowerID].Name;
					data.m_itemData[i] = itemData;
				}
			}
		}

		public void DisableFlowerUI(Image ui, bool disable)
		{
			// With disable false the colours are left as they are, so this does not restore a
			// greyed image.
			if (disable && ui != null)
			{
				Color grey = new Color(0.5f, 0.5f, 0.5f, 1.0f);

				// Colour the background gray
				ui.color = grey;

				// And leave everything else white. Descendant 0 is the background.
				Image[] children = ui.transform.GetComponentsInChildren<Image>();

				// Starts at 1 because GetComponentsInChildren also returns the Image on ui itself.
				for (int i = 1; i < children.Length; ++i) {
					children[i].color = Color.white;
				}

			}
		}
	}
}
