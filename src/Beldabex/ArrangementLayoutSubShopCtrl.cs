/*
 * Runs a shop tab that lists saved flower-arrangement layout slots for the arrangement type
 * currently being edited. When the shop is not yet loaded, Activate takes the local player and
 * calls LoadSlotEntries. That method first moves a legacy shared slot counter into per-type
 * counters. It then builds an optional default entry, one entry per owned or saved slot, and
 * possibly one extra slot for sale. CellAtIndex draws each entry as default, for sale, saved or
 * empty, and the Use, Save, Purchase and Rename handlers read or write the player's layout data by
 * SlotIndex. The arrangementCtrl property must be set first, because ArrangementTypeId and the
 * undo-count refresh both depend on it.
 */
using Alvotia;
using Alvotia.Cataloging;
using Alvotia.Inventory;
using WELRIVEX;
using System;
using System.ComponentModel;
using UnityEngine;

namespace Beldabex {	
	public class ArrangementLayoutSubshopCtrl : SubshopCtrl {
		private const string k_emptyArrangementMessage     = "Flowers are required to save a design.";
		private const string k_overwriteArrangementMessage = "Are you sure you want to save your current design to this slot? The existing design saved there will be lost and cannot be recovered.";

		[SerializeField] private bool m_includeDefaultLayout = true;
		[SerializeField] private string m_defaultName        = "Gnolan's {0}";
		[SerializeField] private string[] m_defaultFlowers   = new string[] { "rose_red", "tulip_yellow", "rose_orange" };

		private ArrangementCtrl m_arrangementCtrl;
		protected ArrangementLayoutEntry[] m_entries;
		protected ArrangementLayoutEntry m_slotForSale;
		protected Player m_player;

		/// <summary>
		/// Sentinel SlotIndex for the default entry. Real slots are numbered from 0, so -1 never
		/// collides with a saved layout.
		/// </summary>
		private int k_defaultIndex = -1;

		/// <summary>
		/// Holds the layout found by OnSavePressed until the overwrite dialog's Yes answer reaches
		/// handleSaveConfirmed.
		/// </summary>
		private ArrangementLayout layoutAwaitingConfirmation;

		/// <summary>
		/// Builds the per-type purchased-slot counter key, for example "layout_slot_vase" for type
		/// ID "vase". Returns an empty key for a null type.
		/// </summary>
		private String GetResourceKey( ArrangementTypeEntry arrangementType ) {
			if ( arrangementType == null ) { return string.Empty; }
			return "layout_slot" + "_" + arrangementType.ID;
		}

		private String GetResourceKey( string arrangementTypeId ) {
			if ( string.IsNullOrEmpty( arrangementTypeId ) ) { return string.Empty; }
			return "layout_slot" + "_" + arrangementTypeId;
		}

		//Upgrade generic slots to specific slots
		private void ConvertGenericToSpecificSlots( Player player ) {
			//Convert established count to specific count.
			int oldCount = 0;
			// Runs only while the legacy "layout_slot" count exists and is positive. Every
			// qualifying type receives the full old count rather than a share of it, and the
			// counter is removed afterwards so the migration does not repeat.
			if ( player.Resources.TryGetCount( "layout_slot", out oldCount ) && ( oldCount > 0 ) ) {
				//Apply to existing and unlocked arrangements.
				foreach ( var cursor in BeldabexResources.ArrangementTypeCatalog.Values ) {
					int levelUnlocked = 0;
					bool established = player.Resources.Contains( cursor.ID );
					// A type qualifies if the player already holds it as a resource or if it is
					// unlocked through experience.
					if ( !established ) { established = player.Experience.IsUnlocked( cursor.ID, out levelUnlocked ); }
					if ( established ) {
						m_player.Resources.SetCount( GetResourceKey( cursor ), oldCount, null );
					}
				}

				//Remove the old counter.
				player.Resources.RemoveEntry( "layout_slot" );
			}
		}
		
		// Called when the parent shop's object is enabled, just before OnStoreOpened is called.
		public override void Activate() {
			// m_player must be assigned before LoadSlotEntries, which reads it throughout.
			if ( !IsLoaded ) {
				m_player = PlayerManager.Instance.LocalPlayer;
				LoadSlotEntries();
			}
			base.Activate();
		}

		// Called when the parent shop's object is disabled, after OnStoreClosed is called.
		public override void Deactivate() {
			base.Deactivate();
		}

		void OnValidate() {
			if ( m_type != ShopCtrl.ShopType.ArrangementLayout ) {
				m_type = ShopCtrl.ShopType.ArrangementLayout;
			}
		}

		public ArrangementCtrl arrangementCtrl {
			get { return m_arrangementCtrl; }
			set {
				// The early return stops the same controller being subscribed twice. Assigning a
				// new controller first detaches the handler from the old one.
				if ( m_arrangementCtrl == value ) { return; }

				if ( m_arrangementCtrl != null ) { m_arrangementCtrl.OnUndoStackCountChanged -= handleUndoStackCountChanged; }
				
				m_arrangementCtrl = value;
				
				if ( m_arrangementCtrl != null ) { m_arrangementCtrl.OnUndoStackCountChanged += handleUndoStackCountChanged; }
			}
		}

		public string ArrangementTypeId {
			// Empty when no controller or arrangement is set. The resource key then becomes empty
			// and layouts are looked up under an empty type ID.
			get { return m_arrangementCtrl != null && m_arrangementCtrl.arrangement != null ? m_arrangementCtrl.arrangement.typeId : string.Empty; }
		}
		
		public ArrangementTypeEntry GetArrangementTypeEntry() {
			if ( string.IsNullOrEmpty( ArrangementTypeId ) ) { return null; }
			
			ArrangementTypeEntry result = null;
			BeldabexResources.ArrangementTypeCatalog.TryGetValue( ArrangementTypeId, out result );
			return result;
		}

		/// <summary>
		/// The type name falls back to "Arrangement" when the type is not in the catalog. For a
		/// type named "Vase", the default entry formats m_defaultName with "Vase", and slot index 2
		/// gives "Vase 3".
		/// </summary>
		public string GetDefaultArrangementName( int slotIndex ) {
			ArrangementTypeEntry type = GetArrangementTypeEntry();
			string typeName           = type != null ? type.Name : "Arrangement";

			//Special case for personilzation of default layout.
			if ( slotIndex == k_defaultIndex ) {
				return string.Format( m_defaultName, typeName );
			}
			else {
				const string kDefaultLayoutName = "{0} {1}";
				return string.Format( kDefaultLayoutName, typeName, slotIndex + 1 );
			}
		}

		/// <summary>
		/// Any entry on the undo stack counts as unsaved work.
		/// </summary>
		public bool WorkingCopyHasChanges {
			get { return m_arrangementCtrl != null && m_arrangementCtrl.UndoStackCount > 0; }
		}

		#region Infinite Scroll
		public override int NumberOfCells {
			get { return m_entries != null ? m_entries.Length : 0; }
		}
		#endregion

		private void LoadSlotEntries() {
			//Convert previous slot system to new one.
			ConvertGenericToSpecificSlots( m_player );

			//Slots = free slots + bought slots.
			int boughtSlots = 0;
			m_player.Resources.TryGetCount( GetResourceKey( ArrangementTypeId ), out boughtSlots );
			// Owned slots are the bought count plus the configured free count.
			int slotsForSale = boughtSlots + BeldabexResources.FlowerShopConfig.getFreeLayoutSlotCount();
			
			//Include empty slots for sale.
			ArrangementLayout [] layouts = m_player.ArrangementLayoutData.GetLayouts( ArrangementTypeId );
			// Saved layouts beyond the owned count still get cells. Example: 2 saved layouts with
			// 1 bought and 2 free slots gives numSlots = 3.
			int numSlots = Mathf.Max( layouts.Length, slotsForSale );
			
			int nextCost  = BeldabexResources.FlowerShopConfig.getNextPurchaseCost( boughtSlots );
			// The post-increment records the old numSlots as the index of one appended slot for
			// sale and grows numSlots by one. Continuing the example, slotsIndx = 3 and numSlots =
			// 4. When no further purchase cost is configured, slotsIndx is -1 and no slot is
			// offered.
			int slotsIndx = ( nextCost > 0 ) ? numSlots++ : -1;
			
			//Default layout is optional.
			int hasDefault = m_includeDefaultLayout ? 1 : 0;
			// With the default entry, the example array has 5 entries and the slot for sale sits
			// at array index 4.
			this.m_entries = new ArrangementLayoutEntry[ numSlots + hasDefault ];
			
			//Add default layout as first slot.
			if ( m_includeDefaultLayout ) {
				m_entries[0] = new ArrangementLayoutEntry( String.Format( "{0}_{1}", ArrangementTypeId, "default" ) );
				m_entries[0].ArrangementTypeId = ArrangementTypeId;
				m_entries[0].SlotIndex         = k_defaultIndex;
			}
			
			//Add slot entries after default layout.
			for ( int i = 0; i < numSlots; i++ ) {
				// Array index and SlotIndex differ by one when the default entry is present.
				// Handlers must use SlotIndex when addressing player layout data.
				int index = i + hasDefault;
				
				m_entries[index] = new ArrangementLayoutEntry( String.Format( "{0}_{1}", ArrangementTypeId, i ) );
				m_entries[index].ArrangementTypeId = ArrangementTypeId;
				m_entries[index].SlotIndex         = i;
				
				//Costs
				m_entries[index].CostType = BeldabexResources.FlowerShopConfig.getLayoutSlotCostType( i );
				var costScore             = BeldabexResources.FlowerShopConfig.getLayoutSlotCostScore( i );
				var costType              = m_entries[index].CostType;
				
				// Converts the configured score for this slot into an amount of the cost currency,
				// rounds it, and never lets it drop below 1.
				int cost = Mathf.RoundToInt( BeldabexResources.EconomyConverter.PointsToValue( costType, costScore ) );
				m_entries[index].Cost = Mathf.Max( 1, cost );
				
				// Marks the appended slot so CellAtIndex and OnPurchasePressed can recognise it.
				if ( i == slotsIndx ) {
					m_slotForSale = m_entries[index];
				}
			}
		}

		private void handleUndoStackCountChanged() {
			// A change in undo count alters WorkingCopyHasChanges, so the scroller is reset to
			// redraw the cells.
			View.Scroller.ResetView();
		}

		#region Subshop overrides
		public override CatalogEntry GetDataForCell( int cellIndex ) {
			// cellIndex is the array index, which includes the default-entry offset.
			return m_entries[cellIndex];
		}
		
		public override void CellAtIndex( InfiniteScrollCell cell, int index ) {
			if ( cell != null ) {
				cell.index = index;
				
				ArrangementLayoutShopItemView itemView = cell as ArrangementLayoutShopItemView;
				if ( itemView != null ) {
					ArrangementLayoutEntry entry = m_entries[index];

					itemView.shopCtrl = this;

					//Default layout.
					if ( entry.SlotIndex == k_defaultIndex ) {
						//Name
						itemView.SetTitle( GetDefaultArrangementName( k_defaultIndex ), false );
						itemView.SetTitleEditable( false );
						itemView.ShowDefaultViewObjects();
					}
					//Unpurchased slot.
					else if ( entry == m_slotForSale ) {
						//Name
						itemView.SetTitle( "Unpurchased Slot", false );
						itemView.ShowUnpurchasedViewObjects();
						itemView.SetPurchaseCost( entry.Cost, entry.CostType );
					}
					//Arrangements.
					else {
						//Saved Arrangements.
						ArrangementLayout layout = m_player.ArrangementLayoutData.GetLayout( ArrangementTypeId, entry.SlotIndex );
						if ( layout != null ) {
							//Name
							itemView.SetTitle( layout.Name, false );
							itemView.SetTitleEditable( true );
							itemView.ShowSavedViewObjects();
						}
						//Empty slot.
						else {
							//Name
							itemView.SetTitle( "Empty Slot", false );
							itemView.ShowEmptyViewObjects();
						}
					}
				}
			}
		}
		#endregion

		#region Layout logic

		//USE button pressed on cell.
		public void OnUsePressed( ArrangementLayoutShopItemView sender ) {
			//Update the state of the work-in-progress arrangement.
			int slotIndx = m_entries[sender.index].SlotIndex;
			// Using the default entry replaces the working flowers with m_defaultFlowers. Any
			// other slot loads its saved flower data.
			if ( slotIndx == k_defaultIndex ) {
				m_arrangementCtrl.SetFlowers( m_defaultFlowers, true );
			}
			else {
				ArrangementLayout layout = m_player.ArrangementLayoutData.GetLayout( ArrangementTypeId, slotIndx );
				if( layout != null ) {
					m_arrangementCtrl.SetFlowers( layout.FlowerData, true );
				}
				else {
					Debug.LogError( "Failed to get layout for slot " + slotIndx );
				}
			}
		}

		//SAVE button pressed on cell.
		public void OnSavePressed( ArrangementLayoutShopItemView sender ) {
			//Don't allow empty arrangements.
			if( m_arrangementCtrl.arrangement.GetFlowerCount() == 0 ) {
				// An arrangement with no flowers only shows an Okay dialog; nothing is saved.
				BeldabexGenericDialog dialog = BeldabexGenericDialog.Create( GenericDialog.DialogType.Okay, true, "generic" );
				dialog.Title    = "Empty Arrangement";
				dialog.SubTitle = string.Empty;
				dialog.Description = k_emptyArrangementMessage;
				return;
			}

			// An existing layout in this slot means the save waits for confirmation instead of
			// writing now.
			ArrangementLayout layout = m_player.ArrangementLayoutData.GetLayout( ArrangementTypeId, m_entries[sender.index].SlotIndex );
			
			//Overwrite if there is an existing layout.
			if ( layout != null ) {
				//Prepare callback for confirmation
				layoutAwaitingConfirmation = layout;

				BeldabexGenericDialog dialog = BeldabexGenericDialog.Create( GenericDialog.DialogType.YesNo, true, "generic" );
				dialog.Title    = "Confirm Save";
				dialog.SubTitle = string.Empty;
				dialog.Description = k_overwriteArrangementMessage;

				// The copy happens when Yes is chosen, so it captures the arrangement as it stands
				// at that moment.
				dialog.OnYesSelectedEvent += handleSaveConfirmed;
			}
			//Otherwise create a new layout, enable sliders, and update the visible state of the cell.
			else {
				//Don't save if the invoker is null.
				if ( sender == null ) { return; }

				// A fresh layout copies the current arrangement, is stored at this SlotIndex and
				// is given the default slot name. The cell is then redrawn as saved.
				layout = new ArrangementLayout();
				layout.CopyFrom( m_arrangementCtrl.arrangement );
				
				m_player.ArrangementLayoutData.SetLayout( ArrangementTypeId, m_entries[sender.index].SlotIndex, layout );

				string layoutName = GetDefaultArrangementName( m_entries[sender.index].SlotIndex );
				m_player.ArrangementLayoutData.SetLayoutName( ArrangementTypeId, m_entries[sender.index].SlotIndex, layoutName );

				//Update visible state of content.
				sender.ResetCell();
				sender.SetTitle( layout.Name, true );
				sender.SetTitleEditable( true );
				sender.ShowSavedViewObjects();
				
				SaveCustomContent();

				View.Scroller.ResetView();
			}
		}
		
		private void handleSaveConfirmed( IDialog dialog ) {
			dialog.Close();

			// Overwrites the existing layout object in place, so its current name is kept.
			layoutAwaitingConfirmation.CopyFrom( m_arrangementCtrl.arrangement );
			SaveCustomContent();

			View.Scroller.ResetView();
		}
		
		//BUY button pressed on cell.
		public void OnPurchasePressed( ArrangementLayoutShopItemView sender ) {
			// Cost and currency were fixed when LoadSlotEntries built this entry.
			var layout = m_entries[sender.index];

			//Open shop if no funds.
			if ( m_player.Resources[layout.CostType].Count < layout.Cost ) {
				// With too little currency, the store front for that currency opens and nothing is
				// charged.
				Alvotia.Store.Store.Instance.OpenStoreFront( layout.CostType );
				return;
			}

			//Take the cost.
			m_player.Resources.IncrementCount( layout.CostType, -layout.Cost );
			
			//Add 1 layout slot to specific arrangement.
			m_player.Resources.IncrementCount( GetResourceKey( this.ArrangementTypeId ), 1 );

			//Clear existing layouts and reload entries with more slots.
			LoadSlotEntries();
			// LoadSlotEntries has rebuilt the array with the raised bought count. The purchased
			// slot now appears as an empty slot, and a new slot for sale is appended if a next
			// cost exists.
			View.Scroller.ResetView();
		}

		//RENAME called on cell.
		public void OnRename( ArrangementLayoutShopItemView sender ) {
			//Alter the name of the cell.
			m_player.ArrangementLayoutData.SetLayoutName( ArrangementTypeId, m_entries[sender.index].SlotIndex, sender.GetTitle() );
			// Stores whatever title text the cell currently holds as the layout's name.
			SaveCustomContent();
		}
		#endregion
		
		#region Custom Data
		protected void SaveCustomContent() {
			// Only flags the player's custom content as dirty; these handlers write nothing else
			// here.
			m_player.MarkComponentDirty( Player.PlayerComponent.CustomContent );
		}
		#endregion
	}
}
