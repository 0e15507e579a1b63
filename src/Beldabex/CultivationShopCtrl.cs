using System;
using System.Collections.Generic;
using Alvotia;
using Alvotia.Progression.Experience;
using Alvotia.Inventory;
using UnityEngine;
using WELRIVEX;

namespace Beldabex
{
	/// <summary>
	/// Lists growable resource items with unlock level, stock and coin price, and lets them be
	/// dragged onto the map.
	/// </summary>
	public class CultivationShopCtrl : SubshopCtrl
	{
		[SerializeField] private RectTransform m_targetCell;
		MapEntityEntry[] m_entries;
		Player m_player;

		// Use this for initialization
		public override void Activate()
		{
			if ( !IsLoaded )
			{
				m_player = PlayerManager.Instance.LocalPlayer;
				if ( m_player != null )
				{
					// Unsubscribed in UnloadShop; the list refreshes on every inventory change.
					m_player.Resources.InventoryUpdatedEvent += new Alvotia.Inventory.Inventory<Alvotia.Inventory.ItemData>.InventoryUpdatedHandler(OnResourcesUpdated);
				}
				m_entries = new MapEntityEntry[ BeldabexResources.MapEntityCatalog.Count ];
				// Sort keeps only Resource-tagged entries, so NumberOfCells can be smaller than
				// the catalog.
				BeldabexResources.MapEntityCatalog.Values.CopyTo( m_entries, 0 );
				Sort();
			}
			base.Activate();
		}

		protected void AttemptAutoScrollToNewItem( ItemAquisitionData.NewItemLocation location )
		{
			if ( m_player.ItemAquisitionData.ContainsNewItem( location  ) )
			{
				// Get a reference to the scroll view
				InfiniteScrollManager scroller = GetComponentInChildren<InfiniteScrollManager>();

				// Make sure the cell that we want to move to has 
				// the same offset as all the other cells in the scroll view
				RectTransform prototype = scroller.m_cellPrototype.transform as RectTransform;
				// Gives the target cell the prototype's size and anchors so the offset computed
				// below lines up with real cells.
				prototype.CopyTo( m_targetCell );

				// Need to find the entry of the new item in order to know its index
				NewItemData data = null;
				int found = 0;
				for ( int i = 0; i < m_entries.Length; ++i )
				{
					// Never true here, since the loop breaks as soon as data is set.
					if ( data != null )
					{
						break;
					}
					data = m_player.ItemAquisitionData.GetItemWithID( m_entries[i].ID, false );
					if ( data != null )
					{
						found = i;
						break;
					}
				}

				// Quick hack to get everything positioned properly
				Vector3 pos = scroller.m_scrollRect.content.position;
				m_targetCell.position = pos;
				m_targetCell.SetParent( scroller.m_scrollRect.content );
				pos = m_targetCell.localPosition;
				// Assumes every cell is the same height: with 100-unit cells and found = 3, the
				// target sits 300 below the top of the content.
				pos.y = scroller.m_scrollRect.content.rect.yMax - (m_targetCell.rect.height * found);
				m_targetCell.localPosition = pos;
				m_scrollToContent.CenterOn( m_targetCell );
			}
		}

		public override void UnloadShop()
		{
			if ( m_player != null )
			{
				// A new delegate wrapping the same method still unsubscribes, because delegate
				// removal compares target and method.
				m_player.Resources.InventoryUpdatedEvent -= new Alvotia.Inventory.Inventory<Alvotia.Inventory.ItemData>.InventoryUpdatedHandler(OnResourcesUpdated);
			}
			base.UnloadShop();
		}

		#region InfiniteScroll
		/// <summary>
		/// The number of cells to bind. Called every time an infinite scroll listener
		/// Reloads views. Usually the number of items in you model
		/// </summary>
		/// <value>The number of cells</value>
		public override int NumberOfCells
		{
			get
			{
				return m_entries.Length;
			}
		}

		public override void CellAtIndex( InfiniteScrollCell cell, int index )
		{
			if ( cell )
			{
				cell.index = index;
				MapEntityShopItemView cellview = cell as MapEntityShopItemView;

				if ( cellview != null )
				{
					bool isCellUsable = false;

					//Setup name and view listing state of cell.
					MapEntityEntry entry = m_entries[ index ]; 
					
					if ( m_player != null )
					{
						//Set view listing state for that cell. Do not open that cell if user cannot access it.

						ToolTipData toolTipData = new ToolTipData();

						//Unlocked by level.
						bool isResourceUnlocked = m_player.Resources.Contains( entry.ID );				
						// A resource in the current level's unlock data counts as unlocked even if
						// not yet owned.
						if ( !isResourceUnlocked ) { isResourceUnlocked = m_player.Experience.LevelData.StateData.ContainsKey( entry.ID ); }

						//Check if the resource is unlocked on next lvl
						if( !isResourceUnlocked )
						{
							int requiredLvlToUnlock = 0;

							// Next level
							bool isResourceUnlockedNextLevel = m_player.Experience.NextLevelData.StateData.ContainsKey(entry.ID);
							if( isResourceUnlockedNextLevel )
							{
								requiredLvlToUnlock = m_player.Experience.Level + 1;
							}
							else
							{
								// other levels
								requiredLvlToUnlock = m_player.Experience.LevelDataProvider.GetUnlockLevel( entry.ID );
							}

							// A positive unlock level shows the lock text; 0 or less means no
							// level requirement, so the item is treated as unlocked.
							if ( requiredLvlToUnlock > 0 ) 
							{
								cellview.SetDescription("Unlocks at level " + requiredLvlToUnlock, ShopItemView.CellState.Locked);
								isCellUsable = true;
							}
							else 
							{
								isResourceUnlocked = true;
							}
						}

						//Unlocked by accessor.
						int resourceMin = 0;
						int resourceMax = 0;
						int resourceCount = 0;
						if ( isResourceUnlocked )
						{
							m_player.Resources.TryGetMin( entry.ID, out resourceMin );

							InventoryEntry<ItemData> resourceEntry = m_player.Resources[ entry.ID ];
							if ( resourceEntry != null ) 
							{
								resourceCount = resourceEntry.Count;
								resourceMax   = resourceEntry.Max;
							}

							// Marked usable when stock is at max and there is no minimum.
							if( ( resourceCount >= resourceMax ) && ( resourceMin <= 0 ) ){ isCellUsable = true;     }
						}
						
						cellview.Name.text = entry.Name;
						cellview.SetInventoryCount( resourceMin, resourceCount, resourceMax );
						
						//Activate view lists or icon.
						GameObject cultivationCell = null ;

						cultivationCell = BeldabexUIFactory.Instance.CreateUI( entry.ID, Alvotia.Singleton<BeldabexResources>.Instance.MapEntityPathCatalog ).AddShopSelectable( index ,m_dragAndDropCtrl ).GetUI();					

						ShopSelectable selectable = cultivationCell.GetComponent<ShopSelectable>();
						selectable.Controller = m_dragAndDropCtrl;
						selectable.m_index    = index;
						cellview.SetCellItem( cultivationCell, true );

						//Active Cell check
						NewItemData data = m_player.ItemAquisitionData.GetItemWithID( entry.ID, true );
						// Only flagged new when owned and still below max, so a full item loses
						// the badge.
						cellview.IsNewItem = data != null && m_player.Resources.Contains( entry.ID ) && ( m_player.Resources[entry.ID].Count < m_player.Resources[entry.ID].Max );
						
						UISingleView atomView = cultivationCell.GetComponentInChildren< UISingleView >();
						if( atomView != null ) { atomView.SetUsabilityState( isCellUsable ); }

						if ( isCellUsable == true ) { selectable.Stationary = true; }
						
						//If player doesn't have enough.
						if ( resourceCount < resourceMax ) 
						{
							cultivationCell = BeldabexUIFactory.Instance.CreateUI( "coins", Alvotia.Singleton<BeldabexResources>.Instance.EconomyPathCatalog ).GetUI();

							// Rounds halves away from zero, e.g. 2.5 coins displays as 3.
							int textscorevalue = (int)Math.Round( BeldabexResources.EconomyConverter.PointsToValue( "coins", entry.Score ), MidpointRounding.AwayFromZero );
							cellview.SetResourceAmount(cultivationCell, textscorevalue);
							cellview.SetDescription(entry.Description, ShopItemView.CellState.Default);
						} //If player has enough.
						else if ( isResourceUnlocked )
						{
							cellview.SetDescription(String.Empty, ShopItemView.CellState.Unavailable);
						}
					}
				}					
			}		
		}
		
		public override CatalogEntry GetDataForCell( int cellIndex )
		{
			// Returns no data; dragged entries are looked up by the selectable's index instead.
			return null;
		}
		#endregion

		protected override void OnCellExited( Draggable draggable, DropTarget dropTarget )
		{
			if( draggable != null )
			{
				ShopSelectable selectable = draggable as ShopSelectable;
				
				//Clear tooltip.
				{
					ToolTip tip = ToolTipManager.Instance.ActiveTip;
					if( tip != null ) 
					{
						tip.Configure( null, null, true );
						tip.Hide( );
					}
				}
				
				//Broadcast dragged entry.
				{
					// m_index was set in CellAtIndex and indexes the sorted m_entries, so the
					// order must not change while cells are live.
					MapEntityEntry entry = m_entries[ selectable.m_index ];
					FireItemSelectedEvent(entry);
				}
			}
			base.OnCellExited( draggable, dropTarget );
		}

		protected void OnResourcesUpdated( String id, int count, GameObject origin, Inventory<ItemData> inventory )
		{
			m_subshopView.Scroller.RefreshView();
		}

		// Called when anything is done that opens this shop
		public override void OnShopOpened()
		{
			base.OnShopOpened();
			AttemptAutoScrollToNewItem( ItemAquisitionData.NewItemLocation.CultivationShop );
		}

		// Called when anything that opened this shop is closed
		public override void OnShopClosed()
		{
			base.OnShopClosed();
		}
		
		private void Sort()
		{			
			ILevelDataProvider<BeldabexLevelData> levelDataProvider = m_player != null ? m_player.Experience.LevelDataProvider : null;

			List<MapEntityEntry> tempEntries = new List<MapEntityEntry>();

			for( int i = 0; i < m_entries.Length; ++i )
			{
				// Drops every catalog entry not tagged as a Planter.
				if( m_entries[i].Tag == (int)BeldabexResources.BeldabexTag.Planter )
				{
					tempEntries.Add(m_entries[i]);
				}
			}

			m_entries = tempEntries.ToArray();

			if ( m_player == null )
			{
				return;
			}

			//Sort Shop Entries.
			Array.Sort( m_entries, delegate( MapEntityEntry a, MapEntityEntry b ) {
				
				int compareResult     = 0;
				
				//Sort by aquisition bool.
				compareResult = -m_player.Resources.Contains( a.ID ).CompareTo( m_player.Resources.Contains( b.ID ) );
				
				//Sort by headroom, and then baseScore.
				if( compareResult == 0 ) 
				{
					if( m_player.Resources.Contains( a.ID ) )
					{
						int aCount    = m_player.Resources.GetCount( a.ID );
						int aMax      = m_player.Resources.GetMax( a.ID );
						// Headroom is clamped at 0, so being over max counts the same as being
						// full.
						int aHeadroom = Mathf.Max( 0, aMax - aCount );
						int bCount    = m_player.Resources.GetCount( b.ID );
						int bMax      = m_player.Resources.GetMax( b.ID );
						int bHeadroom = Mathf.Max( 0, bMax - bCount );
						
						//Both or neither are useable.
						if( ( ( aHeadroom == 0 ) && ( bHeadroom == 0 ) ) || ( ( aHeadroom > 0 ) && ( bHeadroom > 0 ) ) ) { 
							compareResult = a.BaseScore.CompareTo( b.BaseScore ); 
						} //A is usable, B is not.
						else if ( aHeadroom > 0 ) {
							compareResult = -1;
						} //B is usable, A is not.
						else {						
							compareResult = 1;
						}
					} //Neither can be aquired, sort by score.
					else {
						compareResult = a.BaseScore.CompareTo( b.BaseScore );
					}
				}
				
				return compareResult;
			});
		}

		protected virtual void SetToolTipData( ref ToolTipData data, MapEntityEntry entry )
		{
			data.m_title       = entry.Name;
			data.m_description = entry.Description;
			data.m_time        = String.Empty;
		}
	}
}
