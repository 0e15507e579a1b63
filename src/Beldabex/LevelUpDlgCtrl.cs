/*
 * Listens to the local player's level-up and resource inventory events and shows a level-up dialog
 * listing the rewards. On a level-up it reads the state diff into catalog entries and counts,
 * records them as newly acquired items, and then either shows the dialog at once or defers it
 * until a drag-and-destroy action ends or open dialogs clear. Further level-ups that arrive while
 * the dialog is deferred append to the same lists. Activate creates the view, makes this object
 * its scroll data source, and may also show a rate-me prompt and an interstitial ad. The view
 * pulls rows through NumberOfCells and CellAtIndex, five entries to a row.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using WELRIVEX;
using Alvotia;
using Alvotia.Progression.Experience;
using Alvotia.Inventory;
using Alvotia.Cataloging;
using Alvotia.Ads;

namespace Beldabex
{
	public class LevelUpDlgCtrl : StorageCtrl 
	{
		/// <summary>
		/// Player whose events are subscribed; OnLocalPlayerSet moves the subscriptions when it is
		/// replaced.
		/// </summary>
		protected Player m_player;

        private const string k_level_ads = "level_ads";
        private const string k_rateMe = "rate_me";

		/// <summary>
		/// Rewards of the current level-up; m_amounts holds the count for the entry at the same
		/// index, so both lists are filled and cleared together.
		/// </summary>
		protected List<WELRIVEX.CatalogEntry> m_entries = null;
		protected List<int> m_amounts = null;
		protected LevelUpDlgView m_view = null;

		[SerializeField]
		protected GameObject m_emptyElement;
		/// <summary>
		/// Entries per scroll row; NumberOfCells and CellAtIndex both use it to map rows to entry
		/// indices.
		/// </summary>
		private const int k_elementsPerRow = 5;

        /// <summary>
        /// Item count last seen in the player's resources; OnResourceInventoryChanged ignores
        /// events while it matches the live count, and OnPlayerLevelUp resyncs it after recording
        /// rewards.
        /// </summary>
        private double ResourceInventoryCount
        {
            get;
            set;
        }

        /// <summary>
        /// Set by CheckToShowAd at the start of Activate, then read when the level-up dialog or
        /// rate-me prompt closes to decide whether to play an interstitial.
        /// </summary>
        private bool m_showAd = false;

        /// <summary>
        /// True while the dialog waits for blocking UI to clear; further level-ups add their
        /// rewards to the same lists instead of replacing them.
        /// </summary>
        private bool m_activatePending = false;

		/// <summary>
		/// Captures the local player, subscribes to its events and stores the starting item count
		/// so inventory events that leave the count unchanged are ignored.
		/// </summary>
		public override void Start()
		{
			m_player = PlayerManager.Instance.LocalPlayer;
			if (m_player != null)
			{
				Debug.Log("LevelUpDlgCtrl is now listening for player level up event.");
				m_player.Experience.LevelReachedEvent += OnPlayerLevelUp;
                m_player.Resources.InventoryUpdatedEvent += OnResourceInventoryChanged;
                ResourceInventoryCount = m_player.Resources.ItemCount;
			}
		}

		public override void OnDestroy ()
		{
			if(m_player != null)
			{
				Debug.Log("LevelUpDlgCtrl has stopped listening for player level up event.");
				m_player.Experience.LevelReachedEvent -= OnPlayerLevelUp;
                m_player.Resources.InventoryUpdatedEvent -= OnResourceInventoryChanged;
			}
		}

		public virtual void Activate()
		{
            // Clearing the flag first means the next level-up starts fresh lists; the ad decision
            // is made before the rate-me check because the prompt's close handler depends on
            // m_showAd.
            m_activatePending = false;
            CheckToShowAd();

            int oldRateMeVal = m_player.Settings.GetFlag(k_rateMe, 0);
            int rateMeShareVal = 1;
            int rateMePlayMoreVal = 2;
            
            // The prompt is skipped when the stored rate_me flag is 1 or 2; for any other value,
            // such as the default 0, RateMeConfigs.ShowPrompt decides for the current level.
            bool showRateMe = !(oldRateMeVal == rateMeShareVal || oldRateMeVal == rateMePlayMoreVal) && BeldabexResources.RateMeConfigs.ShowPrompt(m_player.Experience.Level);
            if (showRateMe)
            {
                RateMeCtrl rateMeCtrl = new RateMeCtrl();
                rateMeCtrl.Show(true);
                // When the prompt is shown, the ad waits for the prompt to close instead of the
                // level-up dialog, and OnRateMeDialogClosed plays it.
                if (m_showAd)
                {
                    rateMeCtrl.DialogClosedEvent += OnRateMeDialogClosed;
                }
                Singleton<BeldabexAnalytics>.Instance.LogRateMeDlgEntered("level_up_dialog", true);
            }

			m_view = LevelUpDlgView.Create();
			
			// Create returns null when the pushed dialog is not a LevelUpDlgView; Activate then
			// stops, and any rate-me prompt already shown stays up.
			if (m_view == null)
				return;
			
			// The scroll manager pulls its rows from this controller, so m_entries and m_amounts
			// must be filled before Refresh runs.
			m_view.m_manager.m_dataSource = this;
			m_view.EnableScrollRect(true);
			m_view.Refresh(true);
			m_view.DialogDestroyedEvent += OnDialogDestroyed;
			m_view.SetSubtitleLevel(m_player.Experience.Level);

            if (!showRateMe)
            {
                // Closing and confirming the view both raise this event; m_showAd is cleared after
                // playing so a second raise plays nothing.
                m_view.DialogClosedEvent += () =>
                {
                    if (m_showAd)
                    {
                        AdManager.Instance.PlayInterstitialAd();
                        m_showAd = false;
                    }
                };
            }
		}	

        public override int NumberOfCells
		{
			get 
			{
				// Rounds the entry count up to whole rows: 12 entries give 12 / 5 = 2 plus 1 for
				// the remainder of 2, so 3 rows, while 10 entries give exactly 2.
				int number =  (m_entries.Count / k_elementsPerRow);
                number +=  m_entries.Count % k_elementsPerRow > 0 ? 1 : 0;
                return number;
			}
		}

		/// <summary>
		/// Fills row index with up to CellCount entries starting at index * 5; for example row 2
		/// starts at entry 10, and a short last row stops at the end of the list.
		/// </summary>
		public override void CellAtIndex(InfiniteScrollCell cell, int index)
		{
			if(cell != null)
			{
				InvItemView itemView = cell as InvItemView;
				if(itemView != null)
				{
					for(int cellIndex = 0; cellIndex < itemView.CellCount; cellIndex++)
					{
						ToolTipData toolTipData = new ToolTipData();

						int entryIndex = index * k_elementsPerRow + cellIndex;
						if (entryIndex >= m_entries.Count)
							break;

						WELRIVEX.CatalogEntry entry = m_entries[entryIndex];
						if(entry != null)
						{
							SetToolTipData(ref toolTipData, entry);

							GameObject newElement = null;
							// A tool with a positive count is looked up under the ExpansionTool
							// tag; GetResourceIcon sends both tags to ToolPathCatalog.
							if(entry.Tag == (int)BeldabexResources.BeldabexTag.Tool && m_amounts[entryIndex] > 0)
							{
								newElement = GetResourceIcon(entry.ID, (int)BeldabexResources.BeldabexTag.ExpansionTool, entryIndex, itemView.GetComponent<DragAndDropCtrl>());
							}
							else
							{
								newElement = GetResourceIcon(entry.ID, entry.Tag, entryIndex, itemView.GetComponent<DragAndDropCtrl>());
							}

							// A null icon means GetResourceIcon has no case for the tag, so the
							// cell is left unfilled.
							if(newElement != null)
							{
								// Items found in none of the flower, currency, decor gift or decor
								// base catalogs are passed to the cell as non-consumable.
								bool isNonConsumable = !BeldabexResources.FlowerCatalogue.ContainsKey(entry.ID) && !BeldabexResources.CurrencyCatalog.ContainsKey(entry.ID) && !BeldabexResources.DecorGiftCatalog.ContainsKey(entry.ID) && !BeldabexResources.DecorBaseCatalog.ContainsKey(entry.ID);
								itemView.OnViewCreated(newElement.transform, cellIndex, entry.ID, false, isNonConsumable);

								int itemCount = m_amounts[entryIndex];
								// Label rule: a count of 0 or less shows "NEW!" alone, and a
								// positive count shows "+" and the formatted count, so 3 gives
								// "+3".
								bool showNewLabel = itemCount <= 0;
								System.Text.StringBuilder newLabelText = new System.Text.StringBuilder(string.Empty);
								if(showNewLabel)
								{
									newLabelText.Append("NEW!\n");
								}
								if(itemCount > 0)
								{
									newLabelText.Append("+");
                                    newLabelText.Append(StringFormatter.Instance.GetFormattedString(itemCount));
								}

								ArrangementTypeEntry arrangementEntry = entry as ArrangementTypeEntry;
                                // An arrangement with a positive count is shown as its deluxe
                                // upgrade: the tooltip title gets a "Deluxe " prefix and the label
                                // is replaced by "NEW!" even though the count is positive.
                                if (arrangementEntry != null && (m_amounts[entryIndex] > 0))
								{
									toolTipData.m_title = "Deluxe " + entry.Name;
									
									newLabelText.Clear();
									newLabelText.Append("NEW!\n");
									showNewLabel = true;
								}

								itemView.SetViewData(newLabelText.ToString(), cellIndex, showNewLabel);

								InventorySelectable selectable = newElement.GetComponent<InventorySelectable>();
								selectable.OnToolTipAction(toolTipData, false);
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// Starts from whether interstitials are enabled, then narrows the choice with the
        /// level_ads entry. The result of GetLastThreshold selects the ThresholdData record and
        /// also serves as the starting level, and the ad plays every interval levels from it.
        /// Example: threshold 10 with interval 3 gives level 16, where 6 % 3 = 0, so the ad shows;
        /// at level 17, 7 % 3 = 1, so it doesn't. A missing entry, a threshold below 0 or a
        /// negative interval keeps the enabled flag.
        /// </summary>
        private void CheckToShowAd()
        {
            m_showAd = !AdManager.Instance.InterstitialAdsDisabled;
            if (m_showAd)
            {
                AdCatalogEntry adEntry = null;
                BeldabexResources.AdCatalog.TryGetValue(k_level_ads, out adEntry);
                if (adEntry != null)
                {
                    int lastThreshold = adEntry.GetLastThreshold(m_player.Experience.Level);
                    if (lastThreshold >= 0)
                    {
                        float interval = 0;
                        // A missing interval key leaves interval at 0, which shows the ad at every
                        // level; a fractional interval is truncated by the int cast, so 2.5 acts
                        // as 2.
                        adEntry.ThresholdData[lastThreshold].TryGetValue("interval", out interval);
                        if (interval > 0)
                        {
                            int remainder = m_player.Experience.Level - lastThreshold;
                            if (remainder >= 0)
                            {
                                m_showAd = (remainder % (int)interval) == 0;
                            }
                        }
                        else if (interval == 0)
                        {
                            m_showAd = true;
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Copies title and description from the entry, then adds a time string that depends on the
		/// tag: growth time for seeds, prep time plus the upgrade description for arrangements,
		/// shipping time for decor. Any other tag leaves m_time as the caller set it.
		/// </summary>
		protected void SetToolTipData(ref ToolTipData data, WELRIVEX.CatalogEntry entry, int count = 1)
		{
			data.m_title = entry.Name;
			data.m_description = entry.Description;
			switch((BeldabexResources.BeldabexTag)entry.Tag)
			{
			case BeldabexResources.BeldabexTag.Seed:
				FlowerEntry flowerEntry = entry as FlowerEntry;
				if(flowerEntry != null)
				{
					data.m_time = flowerEntry.GrowthTime.ToString();
				}
				break;
			case BeldabexResources.BeldabexTag.Arrangement:
				ArrangementTypeEntry bouqEntry = entry as ArrangementTypeEntry;
				if(bouqEntry != null)
				{
					data.m_time = bouqEntry.PrepTime.ToString();
					data.m_description = bouqEntry.UpgradeDescription;
				}
				break;

			case BeldabexResources.BeldabexTag.DecorBase:
			case BeldabexResources.BeldabexTag.DecorGift:
				DecorEntry decorEntry = entry as DecorEntry;
				if(decorEntry != null)
				{
					data.m_time = decorEntry.ShippingTime.ToString();
				}
				break;
			}
		}

		/// <summary>
		/// Chooses the path catalog and icon state by tag and builds a selectable icon bound to the
		/// slot index and drag-and-drop controller; tags not listed return null.
		/// </summary>
		protected GameObject GetResourceIcon(string id, int tag, int subdex, DragAndDropCtrl dragAndDropCtrl)
		{
			int iconIndex = -1;
			string path = string.Empty;
			switch((BeldabexResources.BeldabexTag)tag)
			{
			case BeldabexResources.BeldabexTag.MapEntity:
			case BeldabexResources.BeldabexTag.Planter:
			case BeldabexResources.BeldabexTag.Vanity:
				iconIndex = (int)BeldabexResources.IconState.InvIcon;
				path = BeldabexResources.Instance.MapEntityPathCatalog.GetPath(id, iconIndex);
				return BeldabexUIFactory.Instance.CreateUI(id, BeldabexResources.Instance.MapEntityPathCatalog, iconIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
				
			case BeldabexResources.BeldabexTag.Seed:
				iconIndex = (int)BeldabexResources.IconState.InvIcon;
				path = BeldabexResources.Instance.FlowerPathCatalog.GetPath(id, iconIndex);
				return BeldabexUIFactory.Instance.CreateUI(id, BeldabexResources.Instance.FlowerPathCatalog, iconIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
			case BeldabexResources.BeldabexTag.Tool:
			case BeldabexResources.BeldabexTag.ExpansionTool:
				iconIndex = (int)BeldabexResources.IconState.InvIcon;
				path = BeldabexResources.Instance.ToolPathCatalog.GetPath(id, iconIndex);
				return BeldabexUIFactory.Instance.CreateUI(id, BeldabexResources.Instance.ToolPathCatalog, iconIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
			case BeldabexResources.BeldabexTag.Currency:
				iconIndex = (int)BeldabexResources.IconState.InvIcon;
				path = BeldabexResources.Instance.EconomyPathCatalog.GetPath(id, iconIndex);
				return BeldabexUIFactory.Instance.CreateUI(id, BeldabexResources.Instance.EconomyPathCatalog, iconIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();

			case BeldabexResources.BeldabexTag.DecorBase:
				// Decor bases and gifts use one fixed icon from the economy catalog, "vase" or
				// "teddy", whatever their own id.
				return BeldabexUIFactory.Instance.CreateUI("vase", BeldabexResources.Instance.EconomyPathCatalog, (int)BeldabexResources.IconState.InvIcon).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();

			case BeldabexResources.BeldabexTag.DecorGift:
				return BeldabexUIFactory.Instance.CreateUI("teddy", BeldabexResources.Instance.EconomyPathCatalog, (int)BeldabexResources.IconState.InvIcon).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
				
			case BeldabexResources.BeldabexTag.Arrangement:
				iconIndex = (int)BeldabexResources.IconState.InvIconBouq;
				path = BeldabexResources.Instance.ArrangementPathCatalog.GetPath(id, iconIndex);
				return BeldabexUIFactory.Instance.CreateUI(id, BeldabexResources.Instance.ArrangementPathCatalog, iconIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
			case BeldabexResources.BeldabexTag.ArrangementUpgrade:
				iconIndex = (int)BeldabexResources.IconState.InvIconCard;
				path = BeldabexResources.Instance.ArrangementPathCatalog.GetPath(id, iconIndex);
				return BeldabexUIFactory.Instance.CreateUI(id, BeldabexResources.Instance.ArrangementPathCatalog, iconIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
			case BeldabexResources.BeldabexTag.ArrangementStand:
				iconIndex = (int)BeldabexResources.IconState.InvIconBouq;
				// Stand ids use the part before the first underscore as the arrangement id, so an
				// id a_b looks up a.
				string[] parts = id.Split('_');
				path = BeldabexResources.Instance.ArrangementPathCatalog.GetPath(parts[0], iconIndex);
				return BeldabexUIFactory.Instance.CreateUI(parts[0], BeldabexResources.Instance.ArrangementPathCatalog, iconIndex).AddInventorySelectable(subdex, dragAndDropCtrl).GetUI();
			}
			return null;
		}

		/// <summary>
		/// Moves both subscriptions from the old player to the new one, so a replaced player's
		/// events no longer reach this controller; passing null only unsubscribes.
		/// </summary>
		public virtual void OnLocalPlayerSet(Player localPlayer)
		{	
			if(m_player != null)
			{
				m_player.Experience.LevelReachedEvent -= OnPlayerLevelUp;
                m_player.Resources.InventoryUpdatedEvent -= OnResourceInventoryChanged;
			}
			m_player = localPlayer;
			if(m_player != null)
			{
				m_player.Experience.LevelReachedEvent += OnPlayerLevelUp;
                m_player.Resources.InventoryUpdatedEvent += OnResourceInventoryChanged;
			}
		}

		protected virtual void OnPlayerLevelUp(ExperienceManager<BeldabexLevelData> manager, BeldabexLevelData levelData, Dictionary<string, StateData> stateDiff)
		{
			if(m_entries == null)
			{
				m_entries = new List<WELRIVEX.CatalogEntry>();
			}
			// The lists are reset only when no dialog is pending; while one is pending, rewards
			// from further level-ups are appended so the deferred dialog shows all of them.
			if(m_entries.Count > 0 && !m_activatePending)
			{
				m_entries.Clear();
			}
			if(m_amounts == null)
			{
				m_amounts = new List<int>();
			}
			if(m_amounts.Count > 0 && !m_activatePending)
			{
				m_amounts.Clear();
			}
			if(stateDiff == null)
			{
				// A null diff falls back to the full state data of the current level.
				stateDiff = m_player.Experience.LevelData.StateData;
			}

            List<NewItemData> tempStatData = new List<NewItemData>();
			
			// check for resource updates
			foreach(StateData state in stateDiff.Values)
			{
				// States with no catalog entry for their ID and tag are skipped, which keeps
				// m_entries and m_amounts aligned.
				WELRIVEX.CatalogEntry entry = BeldabexResources.GetEntryOfType(state.ID, state.Tag);
				if(entry != null)
				{
					m_entries.Add(entry);
					m_amounts.Add(state.Count);

                    NewItemData newItemData = new NewItemData();
                    newItemData.ID = entry.ID;
                    newItemData.Tag = entry.Tag;
                    // Only new states get a location; the rest keep NewItemData's default
                    // Location. Topiary vanities and unlisted tags get -1.
                    if (state.IsNew)
                    {
                        switch ((BeldabexResources.BeldabexTag)entry.Tag)
                        {
                            case BeldabexResources.BeldabexTag.Planter:
                                newItemData.Location = (int)BeldabexResources.EntryLocation.Planters;
                                break;
                            case BeldabexResources.BeldabexTag.Vanity:
                                newItemData.Location = (int)BeldabexResources.EntryLocation.Vanities;
                                break;
                            case BeldabexResources.BeldabexTag.TopiaryVnty:
                                newItemData.Location = -1;
                                break;
                            case BeldabexResources.BeldabexTag.Seed:
                                newItemData.Location = (int)BeldabexResources.EntryLocation.Seeds;
                                break;
                            case BeldabexResources.BeldabexTag.Tool:
                            case BeldabexResources.BeldabexTag.ExpansionTool:
                                newItemData.Location = (int)BeldabexResources.EntryLocation.Tools;
                                break;
                            default:
                                newItemData.Location = -1;
                                break;
                        }
                    }

                    if (newItemData != null)
                    {
                        tempStatData.Add(newItemData);
                    }
				}
			}

			// Every matched reward goes to the acquisition data in one call, new or not.
			m_player.ItemAquisitionData.AddNewItems(tempStatData.ToArray());

            // Resyncing here makes OnResourceInventoryChanged treat the post-reward inventory as
            // already seen.
            ResourceInventoryCount = m_player.Resources.ItemCount;

            // A dialog is already scheduled, and the appended rewards will appear when it
            // activates.
            if (m_activatePending)
            {
                return;
            }
            m_activatePending = true;
            // Deferral order: an active drag-and-destroy controller takes precedence, then open
            // dialogs, and only with neither is the dialog shown at once. Every path ends in
            // Activate, which clears m_activatePending.
            if (DragAndDestroyCtrl.Instance != null)
            {
                DragAndDestroyCtrl.Instance.OnItemDestroyed += OnDragAndDestroyRemoved;
            }
			// Some dialog on top? then delay showing the level up dialog
            else if (DialogManager.Instance.DialogCount > 0)
			{
                DialogManager.Instance.DialogsClearedEvent += OnDialogsClearedEvent;
			}
			else
			{
				Activate();
			}
        }

        /// <summary>
        /// Records an inventory item as newly acquired when the total item count has changed since
        /// it was last seen. Tags without a storage location return early and leave
        /// ResourceInventoryCount unchanged, so the next event still compares against the older
        /// count.
        /// </summary>
        protected virtual void OnResourceInventoryChanged(string id, int count, GameObject origin, Inventory<ItemData> inventory)
        {
            if (ResourceInventoryCount == m_player.Resources.ItemCount)
                return;

            if (m_player != null)
            {
                // The tag is read from the inventory that raised the event, so id must be present
                // in it.
                int tag = inventory[id].Tag;

                int location = 0;
                switch ((BeldabexResources.BeldabexTag)tag)
                {
                    case BeldabexResources.BeldabexTag.Planter:
                        location = (int)BeldabexResources.EntryLocation.Planters;
                        break;
                    case BeldabexResources.BeldabexTag.Vanity:
                        location = (int)BeldabexResources.EntryLocation.Vanities;
                        break;
                    case BeldabexResources.BeldabexTag.Tool:
                    case BeldabexResources.BeldabexTag.ExpansionTool:
                        location = (int)BeldabexResources.EntryLocation.Tools;
                        break;
                    case BeldabexResources.BeldabexTag.DecorBase:
                        location = (int)BeldabexResources.EntryLocation.DecorBases;
                        break;
                    case BeldabexResources.BeldabexTag.DecorGift:
                        location = (int)BeldabexResources.EntryLocation.DecorGifts;
                        break;
                    default:
                        location = -1;
                        return;
                }

                NewItemData newItemData = new NewItemData();
                newItemData.ID = id;
                newItemData.Tag = inventory[id].Tag;
                newItemData.Location = location;
                // The stored count is updated only after the item is recorded, so repeated events
                // at the same count are ignored.
                m_player.ItemAquisitionData.AddNewItem(id, ref newItemData);
                ResourceInventoryCount = m_player.Resources.ItemCount;
            }
        }

		public override void OnStorageSelected(MapEntityCtrl entity){ }
		public override void OnStorageDeselected(MapEntityCtrl entity){ }	

        /// <summary>
        /// Unsubscribes before activating so later destroy events don't trigger the dialog again.
        /// </summary>
        protected virtual void OnDragAndDestroyRemoved(bool state)
        {
            if (DragAndDestroyCtrl.Instance != null)
            {
                DragAndDestroyCtrl.Instance.OnItemDestroyed -= OnDragAndDestroyRemoved;
            }
            Activate();
        }

        /// <summary>
        /// Same one-shot pattern as the drag-and-destroy path: the handler removes itself, then
        /// shows the pending dialog.
        /// </summary>
        protected virtual void OnDialogsClearedEvent(int dialogCount, int totalObjects, int activeObjects, int inactiveObjects)
        {
            if (DialogManager.Instance != null)
            {
                DialogManager.Instance.DialogsClearedEvent -= OnDialogsClearedEvent;
            }
            Activate();
        }

        /// <summary>
        /// Registered by Activate only when an ad was due, so it plays without checking again.
        /// </summary>
        protected virtual void OnRateMeDialogClosed()
        {
            AdManager.Instance.PlayInterstitialAd();
        }

        /// <summary>
        /// Detaches from the view and clears its cells when the dialog is destroyed; m_view stays
        /// set until the next Activate replaces it.
        /// </summary>
        protected virtual void OnDialogDestroyed(IDialog dialog)
        {
            if (m_view != null)
            {
                m_view.DialogDestroyedEvent -= OnDialogDestroyed;
                m_view.ClearView();
            }
        }
	}
}
