/*
 * Fills the vanity shop's scrolling list from the map entity catalog. Activate copies every
 * catalog entry and Sort keeps the ones the player may see, ordered by ownership and unlock level.
 * CellAtIndex then builds each cell as placeable, locked with an unlock level, owned with a count,
 * or priced. When the shop opens, the list centres on the first entry marked as a new item.
 * Dragging an item out of its cell raises the item-selected event for that entry.
 */
using Alvotia;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WELRIVEX;

namespace Beldabex
{
	public class VanityShopCtrl : SubshopCtrl
	{
		/// <summary>
		/// Placeholder cell moved into the scroll content so that CenterOn has a target at the new
		/// item's row.
		/// </summary>
		[SerializeField]
		private RectTransform m_targetCell;

		protected Player m_player;
		protected MapEntityEntry[] m_entries;

		/// <summary>
		/// Valid only after Activate has filled m_entries.
		/// </summary>
		public override int NumberOfCells
		{
			get
			{
				return m_entries.Length;
			}
		}

		/// <summary>
		/// Activate, Sort and CellAtIndex all read m_player, so they depend on Start having run.
		/// </summary>
		public override void Start()
		{
			base.Start();
			m_player = PlayerManager.Instance.LocalPlayer;
		}

		public override void Activate()
		{
			m_subshopView.Scroller.RefreshView();
			m_entries = new MapEntityEntry[BeldabexResources.MapEntityCatalog.Values.Count];
			BeldabexResources.MapEntityCatalog.Values.CopyTo(m_entries, 0);
			// Sort filters and orders m_entries before base.Activate runs.
			Sort();
			base.Activate();
		}

        /// <summary>
        /// If no entry matches a new item, newItemIndex stays 0 and the list centres on the first
        /// row.
        /// </summary>
        protected void AttemptAutoScrollToNewItem(ItemAquisitionData.NewItemLocation location)
        {
            if (m_player.ItemAquisitionData.ContainsNewItem(location))
            {
                InfiniteScrollManager scrollManager = GetComponentInChildren<InfiniteScrollManager>();
                // Gives the target cell the prototype's transform settings, so its height matches
                // a real cell.
                RectTransform transform = scrollManager.m_cellPrototype.transform as RectTransform;
                transform.CopyTo(m_targetCell);
                NewItemData newItemData = null;
                int newItemIndex = 0;

                for( int index = 0; index < m_entries.Length; ++index )
                {
                    if (newItemData != null)
                    {
                        break;
                    }
                    var mapEntry = m_entries[index];

                    newItemData = m_player.ItemAquisitionData.GetItemWithID( mapEntry.ID, false );
                    if( newItemData != null )
                    {
                        newItemIndex = index;
                        break;
                    }
                }
               
                var position = scrollManager.m_scrollRect.content.transform.position;
                m_targetCell.transform.position = position;
                m_targetCell.SetParent(scrollManager.m_scrollRect.content);
                position = m_targetCell.transform.localPosition;
                // Places the target at its row, assuming equal cell heights. For example, content
                // yMax 0, cell height 120 and index 3 give y = -360.
                position.y = scrollManager.m_scrollRect.content.rect.yMax - m_targetCell.rect.height * newItemIndex;
                m_targetCell.transform.localPosition = position;
                m_scrollToContent.CenterOn(m_targetCell);
            }
        }

		public override void CellAtIndex(InfiniteScrollCell cell, int index)
		{
			if (cell)
			{
				cell.index = index;
				ShopItemView simpleCell = cell as ShopItemView;
				if (simpleCell != null)
				{
					if (index >= m_entries.Length)
					{
						return;
					}

					MapEntityEntry entry = m_entries[index];
					if (entry != null)
					{
						simpleCell.Name.text = entry.Name;
						int itemsAvailable = 0;
						int standingQuantity = 0;

						// Missing IDs leave both counts at 0.
						m_player.Resources.TryGetCount(entry.ID, out itemsAvailable);
						m_player.Resources.TryGetMin(entry.ID, out standingQuantity);				
						var recentlyVisitedItem = m_player.ItemAquisitionData.GetItemWithID( entry.ID, true );
						simpleCell.IsNewItem = recentlyVisitedItem != null;
						var itemGameObject = BeldabexUIFactory.Instance.CreateUI(entry.ID, BeldabexResources.Instance.MapEntityPathCatalog).AddShopSelectable(index, m_dragAndDropCtrl).GetUI();
						var itemView = itemGameObject.GetComponent<ShopSelectable>();
						// Items that are in stock or tagged Physical get a draggable cell; all
						// others go to the greyed branch below.
						if (itemsAvailable > 0 || entry.Tag == (int)WELRIVEX.TagType.Physical)
						{
							itemView.Controller = m_dragAndDropCtrl;
							simpleCell.SetCellItem(itemGameObject);
							// An item counts as unlocked if the player already holds it or the
							// current level data lists it.
							bool levelCriteriaMet = m_player.Resources.Contains( entry.ID );
							if( !levelCriteriaMet )
							{
								levelCriteriaMet = m_player.Experience.LevelData.StateData.ContainsKey( entry.ID );
							}
							if( !levelCriteriaMet )
							{
								var levelData = m_player.Experience.NextLevelData;
								int level = 0;
								bool showNextLevelLabel = levelData.StateData.ContainsKey( entry.ID );
								if( showNextLevelLabel )
								{
									level = m_player.Experience.Level + 1;
								}
								else
								{
									level = m_player.Experience.LevelDataProvider.GetUnlockLevel( entry.ID );
								}

								// At level 5, an item in the next level's data gives level 6, and
								// the label "Unlocks at level 6" shows. An unlock level at or
								// below 5 adds no label.
								if( level - m_player.Experience.Level > 0 )
								{
									simpleCell.SetDescription(string.Format("Unlocks at level {0}", level), ShopItemView.CellState.SneakPeek );
									itemView.Stationary = true;
								}
							}
							else if( standingQuantity > 0 )
							{
								simpleCell.SetInventoryCount( standingQuantity, 0, 0 );
							}
							else
							{
								var catalage = BeldabexResources.Instance.EconomyPathCatalog;
								itemGameObject = BeldabexUIFactory.Instance.CreateUI(entry.CostType, catalage).GetUI();
								var converter = BeldabexResources.EconomyConverter;
								// Converts the score into the cost type's amount and rounds halves
								// away from zero, so 2.5 becomes 3.
								int roundedValue = (int)System.Math.Round (converter.PointsToValue(entry.CostType, entry.Score), MidpointRounding.AwayFromZero);
								simpleCell.SetResourceAmount(itemGameObject, roundedValue);
                                simpleCell.SetDescription( string.Empty, ShopItemView.CellState.Default );
							}
						}
						else
						{
							Image[] icons = itemGameObject.GetComponentsInChildren<Image>();
							// Every channel is 102/255, which is 0.4.
							float greyness = 102.0f / 255.0f;
							Color grey = new Color(greyness, greyness, greyness);
							foreach (Image icon in icons)
							{
								icon.color = grey;
							}

							itemView.Stationary = true;						
							simpleCell.SetCellItem(itemGameObject);
						}
					}
				}
			}
		}

		public override WELRIVEX.CatalogEntry GetDataForCell(int cellIndex)
		{
			return null;
		}

		/// <summary>
		/// Looks up the entry by the selectable's index into m_entries, so that index must match
		/// the current sorted order.
		/// </summary>
		protected override void OnCellExited( Alvotia.Draggable draggable, Alvotia.DropTarget dropTarget )
		{
			if (draggable != null)
			{
				ShopSelectable selectable = draggable as ShopSelectable;

				ToolTip toolTip = ToolTipManager.Instance.ActiveTip;
				if (toolTip != null)
				{
					toolTip.Configure(null, null, true);
					toolTip.Hide();
				}

				MapEntityEntry entry = m_entries[selectable.m_index];
				FireItemSelectedEvent(entry);
			}
			base.OnCellExited(draggable, dropTarget);
		}

        public override void OnShopOpened()
        {
            base.OnShopOpened();
            AttemptAutoScrollToNewItem( ItemAquisitionData.NewItemLocation.VanityShop );
        }

        public override void OnShopClosed()
        {
            base.OnShopClosed();
        }

		/// <summary>
		/// Keeps Virtual entries only when the player holds them with Min above 0, keeps all
		/// Physical entries, and drops every other tag.
		/// </summary>
		protected void Sort()
		{
			List<MapEntityEntry> oldList = new List<MapEntityEntry>();

			foreach (var entry in m_entries)
			{
				if (entry.Tag == (int)WELRIVEX.TagType.Virtual)
				{
					if (m_player.Resources.Contains(entry.ID) && m_player.Resources[entry.ID].Min > 0)
					{
						oldList.Add(entry);
					}
				}
				else if (entry.Tag == (int)WELRIVEX.TagType.Physical)
				{
					oldList.Add(entry);
				}
			}

            m_entries = oldList.ToArray();

			var levelDataProvider = m_player.Experience.LevelDataProvider;

			// Owned items come first, ordered by ascending catalog Score. Among unowned items,
			// those in the next level's data come first and the rest follow by ascending unlock
			// level. Any remaining tie is broken by Name.
			Array.Sort(m_entries, (a, b) =>
			{
                int result = 0;

				bool contains = false;
				bool contains2 = false;

				contains = m_player.Resources.Contains(a.ID);
				contains2 = m_player.Resources.Contains(b.ID);

				// Negating the comparison puts true before false.
				result = -contains.CompareTo( contains2 );
				if (result == 0)
				{
					if (contains && contains2)
					{
						result = BeldabexResources.MapEntityCatalog[a.ID].Score.CompareTo(BeldabexResources.MapEntityCatalog[b.ID].Score);
	                    }
	                    else if (!contains && !contains2)
	                    {
						contains = m_player.Experience.NextLevelData.StateData.ContainsKey(a.ID);
						contains2 = m_player.Experience.NextLevelData.StateData.ContainsKey(b.ID);

	                        result = -contains.CompareTo(contains2);
	                        if (result == 0)
	                        {
							if (!contains && !contains2)
							{
								result = levelDataProvider.GetUnlockLevel(a.ID).CompareTo(levelDataProvider.GetUnlockLevel(b.ID));
							}
	                        }
	                    }
	                }

	                if (result == 0)
	                {
	                    result = BeldabexResources.MapEntityCatalog[a.ID].Name.CompareTo(BeldabexResources.MapEntityCatalog[b.ID].Name);
	                }

	                return result;
	            });
		}
    }
}
