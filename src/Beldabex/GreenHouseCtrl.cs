/*
 * Drives the greenhouse storage building: on selection it checks a certificate, opens a
 * GreenHouseDetailView dialog and acts as its infinite-scroll data source. Activate rebuilds the
 * id list via Sort, and the scroll manager then calls NumberOfCells and CellAtIndex to lay out
 * rows of four icons, each wired with counts, a tooltip and a sell option. Confirming the dialog
 * opens the upgrade controller, whose cancel and return events are subscribed per confirm and
 * unsubscribed in either handler. The dispatcher event named by k_eventName opens storage and the
 * upgrade dialog directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Alvotia;
using Alvotia.EventDispatcher;
using Alvotia.Inventory;
using Alvotia.Cataloging;
using Alvotia.Progression.Experience;
using WELRIVEX;

namespace Beldabex
{
	/// <summary>
	/// The controller for the greenhouse storage building
	/// </summary>
	public class GreenHouseCtrl : StorageCtrl
	{

		public const string k_eventName = "Open_Greenhouse_Storage";
		[SerializeField]
		private string m_certificateId = "greenhouse_cert";

		protected const string k_confirmFilePath = "Prefabs/Beldabex/UserInterface/Generic/OnTapMessagePrefab";
		[SerializeField]
		protected GreenHouseWorldView m_worldView;
		protected GreenHouseDetailView m_detailView;
		[SerializeField]
		protected GameObject m_emptyElement;
		[SerializeField]
		protected DragAndDropCtrl m_dragAndDropCtrl;

		/// <summary>
		/// Display order of ids, one per slot. Sort fills this in step with m_entries, so both hold
		/// the same count, including four '-'-prefixed placeholder ids.
		/// </summary>
		List<string> m_entryIDs;
		/// <summary>
		/// Catalog entries keyed by id, plus four placeholder keys with null values that make the
		/// count match m_entryIDs.
		/// </summary>
		Dictionary<string, CatalogEntry> m_entries;
		Player m_player;

		public override void Start()
		{
			base.Start();

			//set the upgrade control
			m_upgradeCtrl = GetComponent<GreenhouseUpgradeCtrl>();
			// Needs a GreenhouseUpgradeCtrl on the same GameObject; the handlers below cast
			// m_upgradeCtrl to that type.
			m_upgradeCtrl.DragAndDropCtrl = m_dragAndDropCtrl;

			m_player = PlayerManager.Instance.LocalPlayer;
			EventDispatcher.AddListener(k_eventName, OnGreenhouseUpgradeEvent);
		}

		public override void OnDestroy()
		{
			EventDispatcher.RemoveListener(k_eventName, OnGreenhouseUpgradeEvent);
			if (m_detailView != null)
			{
				m_detailView.ConfirmSelectedEvent -= OnStorageConfirmEvent;
			}
		}

		/// <summary>
		/// Must run after ShowStorage has created m_detailView, which it dereferences. It replaces
		/// both collections, so Sort always starts from empty ones.
		/// </summary>
		public void Activate()
		{
			if (m_detailView.ViewPort != null)
			{
				m_detailView.ViewPort.parent.gameObject.SetActive(true);
			}

			m_entries = new Dictionary<string, CatalogEntry>();
			m_entryIDs = new List<string>(); ;
			Sort();
		}

		public override int NumberOfCells
		{
			// Four slots per row, rounded up, with the placeholders counted: 10 unlocked items
			// plus 4 placeholders gives 14, and ceil(3.5) = 4 rows.
			get { return Mathf.CeilToInt(m_entries.Count / (float)4); }
		}

		public override void CellAtIndex(InfiniteScrollCell cell, int index)
		{
			if (cell)
			{
				cell.index = index;

				InvItemView scrollView = cell as InvItemView;
				if (scrollView != null)
				{
					bool hasItems = false;
					string id = string.Empty;
					// index is a row number; with CellCount 4, row 2 covers ids 8 to 11.
					int indexOffset = index * scrollView.CellCount;
					Transform go = null;

					for (int i = 0; i < scrollView.CellCount; i++)
					{
						// Bounded by m_entries.Count, which equals m_entryIDs.Count after Sort.
						if (m_entries.Count > indexOffset + i)
						{
							int idIndex = indexOffset + i;
							id = m_entryIDs[(idIndex)];

							if (id != string.Empty)
							{
								go = null;
								CreateItem(id, index, scrollView, ref go);

								if (go != null)
								{
									scrollView.SetViewActive(i, true);
									scrollView.OnViewCreated(go, i, id, false, false);

									InventorySelectable selectable = go.GetComponent<InventorySelectable>();
									if (selectable != null)
									{
										// hasItems is never reset inside the loop, so once a slot
										// in this row gets a selectable, later slots in the row
										// skip the deactivation below.
										hasItems = true;
										selectable.m_index = i;
									}

									ApplyViewData(id, i, ref scrollView);
									// Must come after OnViewCreated and the index assignment,
									// since the sell option is attached to the created selectable.
									ApplySellBtn(id, ref scrollView, ref selectable);
									ApplyToolTip(id, ref selectable);
								}
							}
						}

						if (!hasItems)
						{
							scrollView.SetViewActive(i, false);
						}
					}
				}
			}
		}

		private void ApplyViewData(string id, int index, ref InvItemView view)
		{
			int amount = 0;
			m_player.Greenhouse.TryGetCount(id, out amount);
			string countText = StringFormatter.Instance.GetFormattedString(amount);

			// Placeholder ids are in neither catalog, so their slots show no count.
			if (!BeldabexResources.FlowerCatalogue.ContainsKey(id) && !BeldabexResources.ToolCatalog.ContainsKey(id))
			{
				countText = string.Empty;
			}
			view.SetViewData(countText, index);
		}

		private void ApplyToolTip(string id, ref InventorySelectable selectable)
		{
			bool isFlower = false;
			ToolTipData data = new ToolTipData();
			if (m_entries.ContainsKey(id))
			{
				if (m_entries[id] != null)
				{
					data.m_title = m_entries[id].Name;
				}

				if (BeldabexResources.FlowerCatalogue.ContainsKey(id))
				{
					FlowerEntry flower = (m_entries[id] as FlowerEntry);
					if (flower != null)
					{
						isFlower = true;

						data.m_description = flower.Description;
						data.m_time = flower.GrowthTime.ToString();

						// Flowers with splice data list each ingredient with the owned amount
						// against the required ratio; other flowers get a single coin line, owned
						// coins against CultivationCost. Every line's title is the flower's own
						// name.
						ToolTipItemData[] itemData = null;
						if (flower.SpliceData.Count > 0)
						{
							itemData = new ToolTipItemData[flower.SpliceData.Count];
							for (int i = 0; i < itemData.Length; i++)
							{
								ToolTipItemData cost = new ToolTipItemData();
								cost.id = flower.SpliceData[i].m_flowerID;
								int amount = 0;

								m_player.Greenhouse.TryGetCount(flower.SpliceData[i].m_flowerID, out amount);
								cost.m_amount = amount;
								cost.m_targetAmount = flower.SpliceData[i].m_ratio;
								cost.m_title = flower.Name;

								itemData[i] = cost;
							}
						}
						else
						{
							itemData = new ToolTipItemData[1];
							ToolTipItemData cost = new ToolTipItemData();

							cost.id = "coins";
							int amount = 0;
							m_player.Resources.TryGetCount("coins", out amount);
							cost.m_amount = amount;
							cost.m_targetAmount = flower.CultivationCost;
							cost.m_title = flower.Name;

							itemData[0] = cost;
						}

						data.m_itemData = itemData;
					}
				}
				else if (m_entries.ContainsKey(id)
					&& m_entries[id] != null)
				{
					data.m_description = m_entries[id].Description;
				}
			}

			// Tools and placeholders still reach here; a placeholder id is not in m_entries, so
			// its tooltip data stays empty.
			if (selectable != null)
			{
				ToolTipManager.Instance.CreateToolTip("tooltip_resource");
				selectable.OnToolTipAction(data, isFlower);
			}
		}

		private void ApplySellBtn(string id, ref InvItemView view, ref InventorySelectable selectable)
		{
			SellItem sellItem;
			sellItem = new SellItem();

			if (selectable != null)
			{
				sellItem.id = id;

				if (BeldabexResources.FlowerCatalogue.ContainsKey(id))
				{
					FlowerEntry flower = BeldabexResources.FlowerCatalogue[id];

					// The score is converted twice, first to a sell ratio and then to coins, and
					// rounded up. Flowers whose recipe cost type is not coins keep the default
					// sale value.
					float sellRatioValue = BeldabexResources.EconomyConverter.PointsToValue("sell_ratio", flower.Score);
					if (flower.RecipeCostType == "coins")
					{
						sellItem.saleVal = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("coins", sellRatioValue));
					}
				}
				else if (BeldabexResources.ToolCatalog.ContainsKey(id))
				{
					ToolEntry tool = BeldabexResources.ToolCatalog[id];

					float sellRatioValue = BeldabexResources.EconomyConverter.PointsToValue("sell_ratio", tool.Score);
					sellItem.saleVal = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("coins", sellRatioValue));
				}

				// The sell button is a lazily created singleton, reparented under the current
				// dialog's widget root each time a cell is built, so m_detailView must already
				// exist.
				if (SellInvBtnCtrl.Instance == null)
				{
					SellInvBtnCtrl.Create();
				}

				SellInvBtnCtrl.Instance.transform.SetParent(m_detailView.WidgetRoot);
				SellInvBtnCtrl.Instance.transform.localScale = Vector3.one;

				// Handlers are added every time a cell is built for this selectable.
				selectable.ItemAmountSoldEvent += view.OnItemSold;
				selectable.ItemAmountSoldEvent += OnItemSoldEvent;
				selectable.SetSellOption(sellItem, true);
			}
		}

		//creates all necessary objects for displaying icons in the scroll view
		protected virtual void CreateItem(string entryID, int index, InvItemView view, ref Transform item)
		{
			if (BeldabexResources.FlowerCatalogue.ContainsKey(entryID))
			{
				item = BeldabexUIFactory.Instance.CreateUI(
					entryID,
					BeldabexResources.Instance.FlowerPathCatalog)
					.AddInventorySelectable(index, view.GetComponent<DragAndDropCtrl>())
					.GetUI()
					.transform;
			}
			else if (BeldabexResources.ToolCatalog.ContainsKey(entryID))
			{
				item = BeldabexUIFactory.Instance.CreateUI(
					entryID,
					BeldabexResources.Instance.ToolPathCatalog)
					.AddInventorySelectable(index, view.GetComponent<DragAndDropCtrl>())
					.GetUI()
					.transform;
			}
			else
			{
				// Placeholder ids such as "-0" fall through here and get a copy of the empty-slot
				// prefab.
				GameObject go = GameObject.Instantiate(m_emptyElement);
				item = go.transform;
			}
		}

		protected virtual void ShowStorage(string origin, bool activeOnShow = true)
		{
			// The dialog must exist and have this controller as its data source before Activate,
			// because Activate reads the view and Sort refreshes it.
			m_detailView = GreenHouseDetailView.Create(origin);
			m_detailView.m_manager.m_dataSource = this;
			m_detailView.ConfirmSelectedEvent += OnStorageConfirmEvent;

			if (activeOnShow)
			{
				Activate();
			}

			if (m_detailView != null)
			{
				m_detailView.Refresh(false);
			}
		}

		/// <summary>
		/// Called when selected
		/// </summary>
		/// <param name="entity"></param>
		public override void OnStorageSelected(MapEntityCtrl entity)
		{
			// An empty certificate id leaves the greenhouse unlocked; otherwise a "Locked" prompt
			// is spawned at the building's position.
			if(string.IsNullOrEmpty(m_certificateId) || m_player.HasCertificate(m_certificateId))
			{
				//log analytics
				Singleton<BeldabexAnalytics>.Instance.LogGreenhouseOpened();

				ShowStorage("greenhouse");
			}
			else
			{
				GameObject go = Alvotia.ResourceManagement.ResourceManager.Inventory.CreateResourceAtPath(k_confirmFilePath);
				go.transform.SetParent(this.transform, true);
				go.transform.position = this.transform.position;
				go.GetComponentInChildren<ConfirmationPromptView>().SetText("Locked");
			}
		}

		/// <summary>
		/// Called when deselected
		/// </summary>
		/// <param name="entity">Entity.</param>
		public override void OnStorageDeselected(MapEntityCtrl entity)
		{
			if (m_player != null)
			{
				m_player.Save();
			}
		}

		protected void OnStorageConfirmEvent(GreenHouseDetailView view)
		{
			// Hooks the upgrade dialog's buttons for this one showing; both handlers below remove
			// both subscriptions.
			m_upgradeCtrl.Origin = view.ID;
			m_upgradeCtrl.Show();
			GreenhouseUpgradeCtrl ctrl = m_upgradeCtrl as GreenhouseUpgradeCtrl;
			ctrl.DialogCancelPressedEvent += OnUpgradeCancelEvent;
			ctrl.DialogReturnPressedEvent += OnUpgradeReturnEvent;
		}

		protected void OnUpgradeCancelEvent()
		{
			if (m_detailView != null)
			{
				m_detailView.Refresh(false);
			}

			if (m_upgradeCtrl != null)
			{
				GreenhouseUpgradeCtrl ctrl = m_upgradeCtrl as GreenhouseUpgradeCtrl;
				ctrl.DialogCancelPressedEvent -= OnUpgradeCancelEvent;
				ctrl.DialogReturnPressedEvent -= OnUpgradeReturnEvent;
			}
		}

		protected void OnUpgradeReturnEvent()
		{
			// Returning from an upgrade rebuilds the list, since capacity or unlocks may have
			// changed.
			Activate();

			if (m_upgradeCtrl != null)
			{
				GreenhouseUpgradeCtrl ctrl = m_upgradeCtrl as GreenhouseUpgradeCtrl;
				ctrl.DialogCancelPressedEvent -= OnUpgradeCancelEvent;
				ctrl.DialogReturnPressedEvent -= OnUpgradeReturnEvent;
			}
		}

		protected virtual void OnGreenhouseUpgradeEvent(string eventName, string senderId, params object[] args)
		{
			// Opens the dialog with origin "greenhouseFull" and goes straight on to the upgrade
			// dialog, without the certificate check in OnStorageSelected.
			ShowStorage("greenhouseFull");
			OnStorageConfirmEvent(m_detailView);

			if (m_detailView != null)
			{
				m_detailView.Refresh(false);
			}
		}

		/// <summary>
		/// Logs the sale and refreshes the detail view
		/// </summary>
		protected virtual void OnItemSoldEvent(string id, int index, int amount, int sellValue)
		{
			long cachedSize = m_player.Greenhouse.Size;
			long itemCount = m_player.Greenhouse.ItemCount;
			// Adds one to the current item count before dividing: size 50 with 19 items left gives
			// 20 / 50 = 0.4. A zero size logs 0.
			float oldPercent = cachedSize > 0 ? ((itemCount + 1) / (float)cachedSize) : 0;

			Singleton<BeldabexAnalytics>.Instance.LogGreenhouseItemSold(oldPercent, id, sellValue);

			if (m_detailView != null)
			{
				m_detailView.Refresh(false);
			}
		}

		/// <summary>
		/// Sort the list of flowers, tools, etc that can be placed in the inventory.
		/// </summary>
		void Sort()
		{
			m_entries.Clear();
			m_entryIDs.Clear();
			ExperienceManager<BeldabexLevelData> experience = m_player.Experience;

			// Together with the null and count check below, this gate always passes here, because
			// the collections were just cleared.
			int numEntries = BeldabexResources.FlowerCatalogue.Keys.Count + BeldabexResources.ToolCatalog.Keys.Count;
			if (m_entries == null
				|| m_entries.Count != numEntries)
			{
				foreach (string k in BeldabexResources.FlowerCatalogue.Keys)
				{
					// An item is listed when the player's level has reached its unlock level or
					// the greenhouse already holds it.
					if (experience.LevelDataProvider.GetUnlockLevel(k) <= experience.Level || m_player.Greenhouse.Contains(k))
					{
						if (!m_entries.ContainsKey(k))
						{
							m_entries.Add(k, BeldabexResources.FlowerCatalogue[k]);
							m_entryIDs.Add(k);
						}
					}
					else if( m_player.Greenhouse.Contains(k)
						&& m_player.Greenhouse[k].Count > 0)
					{
						m_entries.Add(k, BeldabexResources.FlowerCatalogue[k]);
						m_entryIDs.Add(k);
					}
				}

				foreach (string k in BeldabexResources.ToolCatalog.Keys)
				{
					// "shears" is never listed.
					if (k != "shears")
					{
						if (experience.LevelDataProvider.GetUnlockLevel(k) <= experience.Level || m_player.Greenhouse.Contains(k))
						{
							if (!m_entries.ContainsKey(k))
							{
								m_entries.Add(k, BeldabexResources.ToolCatalog[k]);
								m_entryIDs.Add(k);
							}
						}
						else if (m_player.Greenhouse.Contains(k)
						&& m_player.Greenhouse[k].Count > 0)
						{
							m_entries.Add(k, BeldabexResources.ToolCatalog[k]);
							m_entryIDs.Add(k);
						}
					}
				}
			}

			//add spaces for the empty elements
			const int k_numCols = 4;
			for (int i = 0; i < k_numCols; i++)
			{
				m_entries.Add(i.ToString(), null);
				m_entryIDs.Add('-' + i.ToString());
			}

			// Placeholders ('-' ids) sort last; other ids by descending greenhouse count, then by
			// id. Counts 5 and 2 give -(5.CompareTo(2)) = -1, so the count-5 item comes first.
			m_entryIDs.Sort(delegate(string a, string b)
			{
				int numA = 0;
				m_player.Greenhouse.TryGetCount(a, out numA);

				int numB = 0;
				m_player.Greenhouse.TryGetCount(b, out numB);

				int value = 0;
				if (a[0].Equals('-') && !b[0].Equals('-'))
				{
					value = 1;
				}
				else if (!a[0].Equals('-') && b[0].Equals('-'))
				{
					value = -1;
				}

				if (value == 0)
				{
					value = -numA.CompareTo(numB);
				}

				if (value == 0)
				{
					value = a.CompareTo(b);
				}

				return value;
			});


			if (m_detailView != null)
			{
				m_detailView.Refresh();
			}
		}

		void SavePlayersInventory()
		{
		}
	}
}
