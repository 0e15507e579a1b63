/*
 * Runs the order board for the current player, keeping one order per unlocked slot filled and
 * reflecting the board in a world view and a lazily created detail view. Orders come from
 * CreateOrder, which uses the player's certificates and the board's current mix of flower and
 * arrangement orders to pick a type, then retries generation with looser duplicate limits until
 * the score fits. Events from the player's inventories, the order board, the detail view and
 * dialogs drive validation, view refreshes and the complete, trash and refresh actions. Trashed
 * orders are kept in a local list, and Update replaces each one at its own index once its cooldown
 * ends. Start must run before any handler, because it caches the player, the configs and the
 * factory's title generator that every other path uses.
 */
using UnityEngine;

using Alvotia;
using Alvotia.Economy;
using Alvotia.EventDispatcher;
using Alvotia.Inventory;
using Alvotia.ResourceManagement;
using Alvotia.SceneManagement;
using Alvotia.Store;

using WELRIVEX;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Random = UnityEngine.Random;

namespace Beldabex
{
	public class OrderBoardCtrl : MonoBehaviour
	{
		/// <summary>
		/// Sentinel for "no order selected", also passed to SelectOrderAtIndex to clear the
		/// selection.
		/// </summary>
		private const int k_undefinedOrder = -1;
		
		protected const string k_confirmFilePath = "Prefabs/Beldabex/UserInterface/Generic/OnTapMessagePrefab";
		
		[SerializeField]
		private bool m_allowDebug = false;
		/// <summary>
		/// Debug logging and debug order generation need both the inspector flag and a development
		/// build, so release builds never log even if the flag was left on.
		/// </summary>
		public bool AllowDebug { get { return m_allowDebug && Debug.isDebugBuild; } }
		
		/// <summary>
		/// Certificate ID the player must hold before CreateOrder can make flower orders; its
		/// inventory change also triggers ValidateOrders.
		/// </summary>
		[SerializeField]
		private string m_flowerOrderCertId = "flwr_order_cert";
		
		/// <summary>
		/// Certificate ID gating arrangement orders, checked the same way as the flower
		/// certificate.
		/// </summary>
		[SerializeField]
		private string m_arrangementOrderCertId = "arng_order_cert";
		
		[SerializeField]
		[UnityEngine.Serialization.FormerlySerializedAs("m_flwrCat")]
		protected FlowerPathCatalog m_flowerPathCatalog = null;
		
		[SerializeField]
		protected MapEntityCtrl m_mapEntity = null;

		[SerializeField]
		protected Lexic.NameGenerator m_titleGenerator = null;

		[SerializeField]
		protected OrderBoardWorldView m_worldView = null;

		/// <summary>
		/// Created on first use in ShowOrderBoardDetailView and destroyed in OnDestroy; null until
		/// the board is first opened.
		/// </summary>
		protected OrderBoardDetailView m_detailView = null;
		public OrderBoardDetailView DetailView { get { return m_detailView; } }
		public bool DetailViewOpen { get { return m_detailView != null && m_detailView.isActiveAndEnabled; } }
		
		private Player m_player = null;
		
		private OrderConfigs m_configs = null;
		private OrderFactory m_factory = new OrderFactory();
		
		private MissingResourcesCtrl m_missingResourcesCtrl = null;

		[SerializeField]
		private ArrangementTypeUpgradeCtrl m_arrangementTypeUpgradeCtrl = null;
		
		private int m_orderInFocusRefreshCost = 0;
		
		/// <summary>
		/// Holds the board index of the focused order, not a list position; SelectOrderAtIndex
		/// stores the order's own m_index here.
		/// </summary>
		private int m_selectedOrderIndex = k_undefinedOrder;
		public int SelectedOrderIndex { get { return m_selectedOrderIndex; } }
		public OrderData GetSelectedOrder() {
			return m_player.OrderBoard.GetOrderData(m_selectedOrderIndex);
		}

		/// <summary>
		/// Local mirror of the board's trashed orders, scanned each frame by Update for expired
		/// cooldowns.
		/// </summary>
		private List<OrderData> m_trashedOrders = new List<OrderData>();
		
		/// <summary>
		/// Reused buffer filled by GetOrderDetailSpecs each time an order's details are shown.
		/// </summary>
		private List<OrderDetailSpec> orderDetailSpecList = new List<OrderDetailSpec>();

		/// <summary>
		/// The order matters: m_player must be set before the event subscriptions, and the
		/// factory's title generator and m_configs must be set before ValidateOrders, since order
		/// creation reads both.
		/// </summary>
		protected virtual void Start()
		{
			Singleton<DialogManager>.Instance.DialogShownEvent += OnDialogShown;
			m_missingResourcesCtrl = MissingResourcesCtrl.Instance;
			
			if ( m_mapEntity != null )
			{
				m_mapEntity.EditEntityStartedEvent += OnOrderBoardSelected;
			}
			
			// Every later handler reads this cached player.
			m_player = Singleton<PlayerManager>.Instance.CurrentPlayer;
			m_player.Resources.InventoryUpdatedEvent += OnInventoryUpdated;
			m_player.Greenhouse.InventoryUpdatedEvent += OnGreenhouseUpdated;
			m_player.OrderBoard.OrderAddedEvent += OnOrderAdded;
			m_player.OrderBoard.OrderRemovedEvent += OnOrderRemoved;
			m_player.OrderBoard.OrdersResetEvent += OnOrdersReset;
			m_arrangementTypeUpgradeCtrl.OnUpgrade += handleUpgrade;
			
			m_factory.m_titleGenerator = m_titleGenerator;
			m_configs = BeldabexResources.OrderConfigs;
			
			m_selectedOrderIndex = k_undefinedOrder;
			// Rebuild the trashed list before validating, so orders that were trashed earlier keep
			// their cooldown rather than being treated as free slots.
			UpdateTrashedOrderList();
			ValidateOrders();
			RefreshWorldView();
		}

		/// <summary>
		/// Unhooks every handler Start added except the dialog and map entity ones, so the player's
		/// long-lived inventories and board do not call into a destroyed controller.
		/// </summary>
		protected virtual void OnDestroy() {
			if( m_player != null ) {
				m_player.Resources.InventoryUpdatedEvent -= OnInventoryUpdated;
				m_player.Greenhouse.InventoryUpdatedEvent -= OnGreenhouseUpdated;
				m_player.OrderBoard.OrderAddedEvent -= OnOrderAdded;
				m_player.OrderBoard.OrderRemovedEvent -= OnOrderRemoved;
				m_player.OrderBoard.OrdersResetEvent -= OnOrdersReset;
			}
			if ( m_arrangementTypeUpgradeCtrl != null ) {
				m_arrangementTypeUpgradeCtrl.OnUpgrade -= handleUpgrade;
			}
			// The detail view is created by this controller, so it is destroyed along with it.
			if ( m_detailView != null ) {
				Destroy(m_detailView.gameObject);
			}
		}
		
		/// <summary>
		/// Copies the board's orders and keeps only the trashed ones, walking backwards so RemoveAt
		/// does not shift entries still to be visited.
		/// </summary>
		private void UpdateTrashedOrderList() {
			m_trashedOrders.Clear();
			m_trashedOrders.AddRange( m_player.OrderBoard.GetOrderData() );
			
			for (int orderIdx = m_trashedOrders.Count-1; orderIdx >= 0; --orderIdx) {
				if ( !m_trashedOrders[orderIdx].m_isTrashed ) {
					m_trashedOrders.RemoveAt(orderIdx);
				}
			}
		}
		
		/// <summary>
		/// Each frame, an order whose trash time plus m_trashCooldown minutes has passed on the
		/// server clock is removed and a new order is created at the same index. Example: trashed
		/// at 10:00 with a 30 minute cooldown, it is replaced on the first frame at or after 10:30.
		/// </summary>
		void Update() {
			// Walks backwards because removing the order can drop it from m_trashedOrders through
			// OnOrderRemoved while the loop is running.
			for (int orderIdx = m_trashedOrders.Count-1; orderIdx >= 0; --orderIdx) {
				//If current time is past trashed order expiration
				if (Alvotia.RestfulService.ServiceSession.ServerNow >= m_trashedOrders[orderIdx].m_timeTrashed.AddMinutes(BeldabexResources.OrderConfigs.m_trashCooldown)) {
					int index = m_trashedOrders[orderIdx].m_index;
					m_player.OrderBoard.RemoveOrder(index);
					
					OrderData newOrder = CreateOrder(index);
					if(newOrder != null) {
						// Passing true here, unlike ValidateOrders, marks this add as a
						// replacement of an expired slot.
						m_player.OrderBoard.AddOrder(newOrder, true);
					}
				}
			}
		}

		/// <summary>
		/// Fills each unlocked slot that has no order or whose order has finished its cooldown, and
		/// saves the game state only if an order was actually added.
		/// </summary>
		protected virtual void ValidateOrders()
		{
			bool setGameStateDirty = false;

			int unlockedFlwrOrderSlotCount = 0;
			// A missing resource leaves the count at 0, so no slots are filled.
			m_player.Resources.TryGetCount("slot", out unlockedFlwrOrderSlotCount);

			int unlockedArngOrderSlotCount = 0;
			m_player.Resources.TryGetCount("arng_slot", out unlockedArngOrderSlotCount);

			// Flower and arrangement slots form one shared range of indices. Example: 3 "slot" and
			// 2 "arng_slot" check indices 0 to 4.
			unlockedFlwrOrderSlotCount += unlockedArngOrderSlotCount;

			for (int index = 0; index < unlockedFlwrOrderSlotCount; ++index)
			{
				OrderData orderData = m_player.OrderBoard.GetOrderData(index);
				if( orderData == null || orderData.IsCoolDownComplete() ) {
					OrderData newOrder = CreateOrder(index);
					if(newOrder != null) {
						m_player.OrderBoard.AddOrder(newOrder);
						setGameStateDirty = true;
					}
				}
			}

			if (setGameStateDirty) {
				m_player.MarkComponentDirty(Player.PlayerComponent.GameState);
			}
		}

		/// <summary>
		/// Returns null when the player has neither certificate. With one certificate the order
		/// type is fixed; with both, the mix of orders already on the board decides.
		/// </summary>
		protected virtual OrderData CreateOrder(int orderIndex) {
			bool validFlwrOrder = m_player.HasCertificate(m_flowerOrderCertId);
			bool validArngOrder = m_player.HasCertificate(m_arrangementOrderCertId);
			
			if(!validFlwrOrder && !validArngOrder) {
				return null;
			} else if(validFlwrOrder && !validArngOrder) {
				return CreateFlowerOrder(orderIndex);
			} else if(!validFlwrOrder && validArngOrder) {
				return CreateArrangementOrder(orderIndex);
			}
			
			// We're going to make an Order of Type Arrangement or Non-Arrangement based on the ratio
			// of Arrangement Orders we or Non-Arrangement Orders we've made so far. We use this formula
			// to calculate our current ratio of Arrangement to Non-Arrangement Orders. Then, we compare
			// the ratio to our config setting to see if we should make one of each type.

			int unlockedFlwrOrderSlotCount = 0;
			m_player.Resources.TryGetCount("slot", out unlockedFlwrOrderSlotCount);

			int unlockedArngOrderSlotCount = 0;
			m_player.Resources.TryGetCount("arng_slot", out unlockedArngOrderSlotCount);
			unlockedFlwrOrderSlotCount += unlockedArngOrderSlotCount;
			
			// The first value is the flower share of the board and the second the arrangement
			// share, each 0 on an empty board. Example: 4 orders, 1 flower and 3 arrangement give
			// 0.25 and 0.75.
			float currentArngRatio = m_player.OrderBoard.OrderCount > 0 ? ((float) m_player.OrderBoard.FlowerOrderCount) / m_player.OrderBoard.OrderCount : 0.0f;
			float currentFlwrRatio = m_player.OrderBoard.OrderCount > 0 ? ((float) m_player.OrderBoard.ArrangementOrderCount) / m_player.OrderBoard.OrderCount : 0.0f;

			// If we have enough Arrangement Type Orders on the Board, make an order that's not 
			// an Arrangement Type Order. Do the reverse as well. Otherwise, just make our 
			// ratio correct.

			if ( (currentArngRatio < BeldabexResources.OrderConfigs.m_minFlowerOrderPercent) &&
				 (currentFlwrRatio >= BeldabexResources.OrderConfigs.m_minArrangementOrderPercent)) {
				return CreateFlowerOrder(orderIndex);
			} else if ( (currentArngRatio >= BeldabexResources.OrderConfigs.m_minFlowerOrderPercent) &&
						(currentFlwrRatio < BeldabexResources.OrderConfigs.m_minArrangementOrderPercent)) {
				return CreateArrangementOrder(orderIndex);
			} else {
				// Create a random flower order or arrangement order.
				if(UnityEngine.Random.Range(0f, 1f) > BeldabexResources.OrderConfigs.m_arrangementOrderRatio) {
					return CreateFlowerOrder(orderIndex);
				} else {
					return CreateArrangementOrder(orderIndex);
				}
			}
		}

		/// <summary>
		/// Builds a flower-only order whose total score is above 0 and at most the player's target
		/// score, or returns null when easing constraints no longer helps.
		/// </summary>
		protected virtual OrderData CreateFlowerOrder(int orderIndex)
		{
			int targetScore = m_configs.GetScore(m_player);
			float targetCoinRatio = m_configs.m_coinRatio;
			float rewardSwing = m_configs.m_rewardSwing;
			
			// Takes the next difficulty from the configured cycle, so successive orders move
			// through that cycle.
			OrderData.Difficulty targetDifficulty = m_configs.m_difficultyCycle.GetItem();
			OrderConfigs.OrderTypeConfig orderTypeConfig = m_configs.GetOrderTypeConfigForDifficulty(targetDifficulty, m_player.Experience.Level);
			
			int flowerCount = orderTypeConfig.GenerateUniqueFlowerCount();
			int maxFlowersPerType = orderTypeConfig.m_maxFlowersPerTypes;
			OrderData generatedOrder = null;

			// This retries until an order scores within (0, targetScore], easing the constraints
			// each time. If easing can no longer change the config, no order is made and null is
			// returned.
			while( generatedOrder == null )
			{
				// The candidate list is rebuilt on each pass because easing changes
				// orderTypeConfig's duplicate ratio, which changes what is culled.
				List<FlowerEntry> availableFlowers = GenerateAvailableFlowerList(BeldabexResources.FlowerCatalogue,
																				 m_player,
																				 orderTypeConfig,
																				 m_player.OrderBoard.GetOrderData()); // Remove any flowers that are unpurchased & too expensive/low score.

								// If required colours are specified, append them to the order.
				List<FlowerEntry> priorityFlowers = null;
				AppendColoursToRequiredList(orderTypeConfig.m_priorityTypes,
											ref priorityFlowers,
											ref availableFlowers,
											BeldabexResources.FlowerCatalogue);

				// Priority flowers are passed to the factory in their own list, so they are taken
				// out of the general pool to keep them from being picked twice.
				availableFlowers.RemoveAll(entry => priorityFlowers != null && priorityFlowers.Contains(entry));

				if( availableFlowers.Count > 0 ){
					generatedOrder = m_factory.CreateOrder(AllowDebug)
							.WithRandomTitle()
							.WithDifficulty(targetDifficulty)
							.WithFlowers(targetScore, flowerCount, maxFlowersPerType, ref priorityFlowers, ref availableFlowers)
							.WithRewards(targetCoinRatio, rewardSwing, BeldabexResources.EconomyConverter)
							.GetOrder();
				}

				// Also reached when no candidates remained and generatedOrder is still null, so an
				// empty pool also leads to easing.
				if( !IsOrderWithinTolerance(generatedOrder, targetScore) )
				{
					if (AllowDebug) {
						Debug.LogWarningFormat("Failed to create flower order: {0}. Trying again...", generatedOrder != null ? generatedOrder.ToString() : "null");
					}
					float previousRatio = orderTypeConfig.m_duplicateRatio;
					orderTypeConfig = EaseOrderConstraints(orderTypeConfig);
					// If easing left the ratio unchanged, for example already at 1.0, another pass
					// would give the same pool, so the loop gives up.
					if( orderTypeConfig.m_duplicateRatio == previousRatio ) {
						return null;
					}
					generatedOrder = null;
				}
			}

			// The slot index is stamped last, because the factory does not know which slot the
			// order fills.
			generatedOrder.m_index = orderIndex;
			return generatedOrder;
		}
		
		/// <summary>
		/// Picks a random unlocked arrangement type, derives a list of at most four capacity groups
		/// totalling a random target, then generates flowers for those groups with the same retry
		/// and easing loop as flower orders.
		/// </summary>
		protected virtual OrderData CreateArrangementOrder(int orderIndex)
		{
			List<ArrangementTypeEntry> validArrangementTypes = new List<ArrangementTypeEntry>();
			
			foreach(ArrangementTypeEntry entry in BeldabexResources.ArrangementTypeCatalog.Values) {
				int unlockedLevel = 0;
				// An arrangement type counts as unlocked if the player owns it as a resource or if
				// experience unlocks it.
				bool isUnlocked = m_player.Resources.Contains(entry.ID);
				if(!isUnlocked && m_player != null && m_player.Experience != null) {
					isUnlocked = m_player.Experience.IsUnlocked(entry.ID, out unlockedLevel);
				}
				
				if(isUnlocked) {
					validArrangementTypes.Add(entry);
				}
			}
			
			if(validArrangementTypes.Count == 0) {
				if (AllowDebug) {
					Debug.LogWarning("Failed to created an ArrangementOrder because no Arrangement Types have been unlocked.");
				}
				return null;
			}

			// Arrangements themselves have a score multiplier. We should adjust our target score to not low-ball the player.
			int targetScore = Mathf.CeilToInt( m_configs.GetScore(m_player) * BeldabexResources.OrderConfigs.m_arrangementOrderScoreMultiplier);
			
			float targetCoinRatio = m_configs.m_coinRatio;
			float rewardSwing = m_configs.m_rewardSwing;
			
			ArrangementTypeEntry selectedArrangementType = validArrangementTypes[Random.Range(0, validArrangementTypes.Count)];
			
			int maxPlayerUpgradeCount = selectedArrangementType.GetUpgradeMax(m_player);
			
			// Starts from the type's default capacities and appends one capacity per upgrade the
			// player may reach, capped at the number of upgrades the type defines.
			List<int> capacities = new List<int>(selectedArrangementType.DefaultCapacities);
			int totalBaseCapacity = selectedArrangementType.DefaultCapacity;
			for(int i = 0; i < maxPlayerUpgradeCount; i++) {
				if(i >= selectedArrangementType.Upgrades.Length) {
					Debug.LogWarning(string.Format("Player Upgrade Max for arrangement {0} is {1} but that arrangement only has {2} upgrades.", selectedArrangementType.Name, maxPlayerUpgradeCount, selectedArrangementType.Upgrades.Length));
					break;
				}
				totalBaseCapacity += selectedArrangementType.Upgrades[i].Capacity;
				capacities.Add(selectedArrangementType.Upgrades[i].Capacity);
			}
			
			// calculates an upgrade count for randomized count ranges
			int randomUpgradeCount = BeldabexResources.OrderConfigs.GetRandomUpgradeCount(selectedArrangementType, m_player);
			
			// calculates the bottom of the range using the random upgrade level
			int switchValueMinBottom = 0;
			// The lower bound is one more than the capacity at the previous upgrade level, or one
			// more than the last default capacity when no upgrade was drawn, so the order needs
			// more than the level below can hold.
			if(randomUpgradeCount > 0) {
				switchValueMinBottom = selectedArrangementType.GetCapacity(randomUpgradeCount-1) + 1;
			} else {
				switchValueMinBottom = selectedArrangementType.GetDefaultCapacity(selectedArrangementType.DefaultCapacities.Length-1) + 1;
			}
			
			// calculates the top of the range using the random upgrade level
			int switchValueMinTop = selectedArrangementType.GetCapacity(randomUpgradeCount) - BeldabexResources.OrderConfigs.m_arrangementMinCustomQuantity;
			if(switchValueMinTop < switchValueMinBottom) {
				switchValueMinTop = switchValueMinBottom;
			}
			
			// generate the switch value within the determined range
			int switchValue = Random.Range(switchValueMinBottom, switchValueMinTop+1);
			
			// Trims capacities from the end until they total switchValue. Example: [4,4,2,2]
			// totalling 12 with switchValue 9 first drops the last 2 (total 10), then cuts the new
			// last 2 down to 1, giving [4,4,1].
			while(totalBaseCapacity > switchValue)
			{
				int overflow = totalBaseCapacity - switchValue;
				if(capacities[capacities.Count-1] > overflow) {
					totalBaseCapacity -= overflow;
					capacities[capacities.Count-1] -= overflow;
				} else {
					totalBaseCapacity -= capacities[capacities.Count-1];
					capacities.RemoveAt(capacities.Count-1);
				}
			}
			
			// Folds any groups beyond the fourth into one of the first four, chosen at random.
			// Example: [3,3,2,2,1] might become [3,4,2,2], keeping the total unchanged.
			while(capacities.Count > 4)
			{
				int i = capacities.Count-1;
				int r = UnityEngine.Random.Range(0, 4);
				capacities[r] += capacities[i];
				capacities.RemoveAt(i);
			}

			// Difficulty and config are chosen after the capacities, so easing in the loop below
			// never changes the capacity split.
			OrderData.Difficulty targetDifficulty = m_configs.m_difficultyCycle.GetItem();
			OrderConfigs.OrderTypeConfig orderTypeConfig = m_configs.GetOrderTypeConfigForDifficulty(targetDifficulty, m_player.Experience.Level);
			OrderData generatedOrder = null;

			while( generatedOrder == null )
			{
				List<FlowerEntry> availableFlowers = GenerateAvailableFlowerList(BeldabexResources.FlowerCatalogue,
																				 m_player,
																				 orderTypeConfig,
																				 m_player.OrderBoard.GetOrderData()); // Remove any flowers that are unpurchased & too expensive/low score.
				
				// If required colours are specified, append them to the order.
				List<FlowerEntry> priorityFlowers = null;
				AppendColoursToRequiredList(orderTypeConfig.m_priorityTypes,
											ref priorityFlowers,
											ref availableFlowers,
											BeldabexResources.FlowerCatalogue);

				availableFlowers.RemoveAll(entry => priorityFlowers != null && priorityFlowers.Contains(entry));
				
				if( availableFlowers.Count > 0 ){
					generatedOrder = m_factory.CreateOrder(AllowDebug)
						.WithRandomTitle()
							.WithType(selectedArrangementType)
						.WithDifficulty(targetDifficulty)
							.WithFlowers(targetScore, capacities, ref priorityFlowers, ref availableFlowers)
						.WithRewards(targetCoinRatio, rewardSwing, BeldabexResources.EconomyConverter, AllowDebug)
							.GetOrder();
				}
				
				if( !IsOrderWithinTolerance(generatedOrder, targetScore) )
				{
					if (AllowDebug) {
						Debug.LogWarningFormat("Failed to create arrangement order: {0}. Trying again...", generatedOrder != null ? generatedOrder.ToString() : "null");
					}
					float previousRatio = orderTypeConfig.m_duplicateRatio;
					orderTypeConfig = EaseOrderConstraints(orderTypeConfig);
					if( orderTypeConfig.m_duplicateRatio == previousRatio ) {
						return null;
					}
					generatedOrder = null;
				}
			}
			
			if (AllowDebug) {
				Debug.Log("Successfully created arrangement order: "+generatedOrder.ToString() );
			}
			generatedOrder.m_index = orderIndex;
			return generatedOrder;
		}
		
		/// <summary>
		/// An order fits only if it exists and scores above zero and at most the target. Example:
		/// target 150 accepts 150 and rejects 0 and 151.
		/// </summary>
		protected static bool IsOrderWithinTolerance(OrderData orderData, int targetScore)  {
			return (orderData != null) && (orderData.TotalScore <= targetScore) && (orderData.TotalScore > 0);
		}

		/// <summary>
		/// Handlers are added only when the view is created, so repeated opens do not subscribe
		/// twice. Notes and details are refreshed before Show so the view opens with current data.
		/// </summary>
		public void ShowOrderBoardDetailView() {
			if (m_detailView == null) {
				m_detailView = OrderBoardDetailView.Create();
				
				m_detailView.OrderSelected += OnOrderSelected;
				m_detailView.CompleteOrderSelected += OnCompleteOrderSelected;
				m_detailView.TrashOrderSelected += OnTrashOrderSelected;
				m_detailView.RefreshOrderSelected += OnRefreshOrderSelected;
				m_detailView.StandSpeedUpSelected += OnStandSpeedUpSelected;
			}

			RefreshOrderNoteViews();
			RefreshOrderDetailsView();
			m_detailView.Show();
		}

		public void HideOrderBoardDetailView() {
			if (m_detailView != null) {
				m_detailView.Hide();
			}
		}
		
		private void AddOrderNoteToView(OrderData order) {
			if (m_detailView == null) { return; }
			
			int xpReward = order.GetXPReward();
			int coinReward = order.GetCoinReward();
			// Orders with a non-empty m_type are arrangement orders throughout this class.
			bool isArrangementOrder = !string.IsNullOrEmpty(order.m_type);
			bool isOrderComplete = OrderValidator.IsOrderComplete(order, m_player);
            
			if (order.m_isTrashed) {
				m_detailView.TrashOrderNote(order.m_index);
			}
			else {
				m_detailView.AddOrderNote(order.m_index, order.m_title, xpReward, coinReward, isArrangementOrder, isOrderComplete);
			}
		}
        
		/// <summary>
		/// A null order clears and deselects the detail panel. A trashed order shows when its
		/// cooldown ends. Otherwise flower or arrangement details are shown, and an m_type missing
		/// from the catalog falls back to the flower layout.
		/// </summary>
		private void ShowOrderDetailsInView(OrderData order) {
			if (m_detailView == null) { return; }

			if (order == null) {
				m_detailView.ClearOrderDetails();
				m_detailView.OrderDetailView.DeselectOrder();
			}
			else {
				if( order.m_isTrashed ) {
					m_detailView.ShowCooldownDetails( order.m_timeTrashed.AddMinutes(BeldabexResources.OrderConfigs.m_trashCooldown) );
				} else {

					int xpReward = order.GetXPReward();
					int coinReward = order.GetCoinReward();

					order.GetOrderDetailSpecs(m_player, m_flowerPathCatalog, ref orderDetailSpecList);

					ArrangementTypeEntry entry = null;
					if (!string.IsNullOrEmpty(order.m_type)) {
						BeldabexResources.ArrangementTypeCatalog.TryGetValue(order.m_type, out entry);
					}

					if(entry == null) {
						m_detailView.ShowFlowerOrderDetails(order.m_title, xpReward, coinReward, orderDetailSpecList, false);
					} else {
						// Compares the upgrades needed to hold the order's total items with the
						// player's current upgrades to decide whether an upgrade prompt is needed.
						int requiredUpgradeCount = entry.GetRequiredUpgradeCount(order.TotalItems);
						int availableStands = m_player.GetAvailableStands();

						bool needsUpgrade = (requiredUpgradeCount > entry.GetUpgradeCount(m_player));
						string requiredUpgradeName = BeldabexResources.FlowerShopConfig.GetUpgradeName(requiredUpgradeCount);
						
						m_detailView.ShowArrangementOrderDetails(order.m_title,
																 entry,
																 requiredUpgradeCount,
																 availableStands,
																 needsUpgrade,
																 requiredUpgradeName,
																 xpReward,
																 coinReward,
																 orderDetailSpecList,
																 false);
					}
				}
			}
		}

		private void RefreshAllViews() {
			RefreshOrderNoteViews();
			RefreshOrderDetailsView();
			RefreshWorldView();
		}

		/// <summary>
		/// Walks every note slot the view supports, so slots with no order lose their note.
		/// </summary>
		private void RefreshOrderNoteViews() {
			if (m_detailView == null) { return; }

			for (int index = 0; index < m_detailView.MaxOrders; ++index) {
				OrderData orderData = m_player.OrderBoard.GetOrderData(index);
				if (orderData != null) {
					AddOrderNoteToView(orderData);
				}
				else {
					m_detailView.RemoveOrderNote(index);
				}
			}
		}

		/// <summary>
		/// Finds the order whose m_index matches the selection; if none matches, for example after
		/// removal, the panel is cleared.
		/// </summary>
		private void RefreshOrderDetailsView() {
			if (m_detailView == null) { return; }

			for (int index = 0; index < m_detailView.MaxOrders; ++index) {
				OrderData order = m_player.OrderBoard.GetOrderData(index);
				if (order != null && order.m_index == m_selectedOrderIndex) {
					ShowOrderDetailsInView(order);
					return;
				}
			}
			ShowOrderDetailsInView(null);
		}
		
		/// <summary>
		/// Hides everything first, so slots with no order or a trashed order end up hidden.
		/// </summary>
		private void RefreshWorldView() {
			if (m_worldView == null) { return; }
			
			m_worldView.HideAllOrders();
			for (int index = 0; index < m_worldView.MaxOrders; ++index) {
				OrderData order = m_player.OrderBoard.GetOrderData(index);
				if (order != null) {
					
					if(!order.m_isTrashed) {
						bool orderComplete = OrderValidator.IsOrderComplete(order, m_player);
						m_worldView.ShowOrder(order.m_index, !string.IsNullOrEmpty(order.m_type), orderComplete);
					} else {
						m_worldView.HideOrder(order.m_index);
					}
				}
			}
		}

		/// <summary>
		/// Only the local player's own map opens the board; an empty board instead spawns a prompt
		/// at the board's position saying there are no orders.
		/// </summary>
		protected void OnOrderBoardSelected(MapEntityCtrl entity)
		{
			if (!Singleton<PlayerManager>.Instance.CurrentPlayer.isLocal) { return; }

			if (m_player.OrderBoard.GetOrderData().Count > 0)
			{
				Singleton<BeldabexAnalytics>.Instance.LogOrderboardEntered();
				ShowOrderBoardDetailView();
			}
			else
			{
				GameObject prefab = ResourceManager.Inventory.CreateResourceAtPath(k_confirmFilePath);
				prefab.transform.SetParent(transform, true);
				prefab.transform.position = transform.position;
				prefab.GetComponentInChildren<ConfirmationPromptView>().SetText("No Available Orders");
			}
		}
		
		protected virtual void OnInventoryUpdated(string id, int count, GameObject origin, Inventory<ItemData> inventory) {
			// Only slot counts and the two order certificates affect which slots need orders;
			// other inventory changes are ignored.
			if(id.Equals("arng_slot") || id.Equals("slot") || id.Equals(m_flowerOrderCertId) || id.Equals(m_arrangementOrderCertId)) {
				ValidateOrders();
			}
		}
		
		/// <summary>
		/// Greenhouse stock changes can complete or break orders, so every view is redrawn.
		/// </summary>
		protected virtual void OnGreenhouseUpdated(string id, int count, GameObject origin, Inventory<GreenhouseItemData> inventory) {
			RefreshAllViews();
		}

		/// <summary>
		/// Adds the world marker and note, and if the new order fills the selected slot the
		/// selection is cleared. Adding stock-based orders can change others' completeness only
		/// indirectly, so every other order's checkmark is recomputed.
		/// </summary>
		protected void OnOrderAdded(OrderData order)
		{
			// Keeps the local trashed list in step with orders added as already trashed.
			if (order.m_isTrashed) {
				m_trashedOrders.Add(order);
			}
			
			bool orderComplete = OrderValidator.IsOrderComplete(order, m_player);
			m_worldView.ShowOrder(order.m_index, !string.IsNullOrEmpty(order.m_type), orderComplete);
			
			if (m_detailView != null) {
				AddOrderNoteToView(order);
				if (order.m_index == m_selectedOrderIndex) {
					SelectOrderAtIndex(k_undefinedOrder);
					RefreshOrderDetailsView();
				}
				
				if (m_detailView == null) { return; }
				
				for (int index = 0; index < m_detailView.MaxOrders; ++index) {
					OrderData orderData = m_player.OrderBoard.GetOrderData(index);
					
					// Update other orders to see whether or not they are now complete.
					if (orderData != null && orderData != order) {
						bool isOrderComplete = OrderValidator.IsOrderComplete(orderData, m_player);
						
						m_detailView.UpdateOrderNoteCheckmark(orderData.m_index, isOrderComplete);
					}
				}
			}
		}

		/// <summary>
		/// The order leaves the trashed list so Update does not try to replace it a second time.
		/// </summary>
		protected void OnOrderRemoved(OrderData order)
		{
			if( m_trashedOrders.Contains(order) ) {
				m_trashedOrders.Remove(order);
			}
			
			m_worldView.HideOrder(order.m_index);
			
			if (m_detailView != null) {
				m_detailView.RemoveOrderNote(order.m_index);
				if (order.m_index == m_selectedOrderIndex) {
					ShowOrderDetailsInView(null);
				}
			}
		}

		/// <summary>
		/// A full board reset invalidates the trashed list and all views, so everything is rebuilt
		/// in the same order as Start.
		/// </summary>
		private void OnOrdersReset() {
			UpdateTrashedOrderList();
			ValidateOrders();
			RefreshAllViews();
		}

		/// <summary>
		/// Reselecting the current index redraws its details, so upgrade requirements reflect the
		/// new capacity.
		/// </summary>
		void handleUpgrade(ArrangementTypeUpgradeCtrl sender, int capacityIncrease) {
			SelectOrderAtIndex(m_selectedOrderIndex);
		}

		protected void OnOrderSelected(int index) {
			SelectOrderAtIndex(index);
		}

		/// <summary>
		/// Completes the selected order. Arrangement orders may first need an upgrade dialog or
		/// missing resources, and otherwise open the flower shop scene with the order. Flower
		/// orders either go to the missing-resources flow or are finalized at once and replaced.
		/// </summary>
		protected void OnCompleteOrderSelected(OrderBoardDetailView view)
		{
			OrderData currentOrder = GetSelectedOrder();
			if (currentOrder == null) {
				if (AllowDebug) {
					Debug.LogError("On Order Completed: Error finding order in focus. Could not send analytics!");
				}
				return;
			}

			ArrangementTypeEntry entry = null;
			if (!string.IsNullOrEmpty(currentOrder.m_type)) {
				BeldabexResources.ArrangementTypeCatalog.TryGetValue(currentOrder.m_type, out entry);
				if (entry == null && AllowDebug) {
					Debug.LogError("OrderBoardCtrl.OnCompleteOrderSelected(OrderBoardDetailView) -- ArrangementType Entry not found: " + currentOrder.m_type);
				}
			}

			if (entry != null) {
				int selectedItemCount = 0;
				
				// Item counts are summed across entries because the required upgrade depends on
				// the total items, not on the number of flower types.
				int orderEntriesCount = currentOrder.m_entries.Count;
				for (int i = 0; i < orderEntriesCount; ++i) {
					selectedItemCount += currentOrder.m_entries[i].ItemCount;
				}
				
				int requiredUpgradeCount = entry.GetRequiredUpgradeCount(selectedItemCount);
				int currentUpgradeCount = entry.GetUpgradeCount(m_player);
				bool needsUpgrade = (requiredUpgradeCount  > currentUpgradeCount);
				
				if(needsUpgrade) {
					m_arrangementTypeUpgradeCtrl.Show(entry, requiredUpgradeCount, "order_board");
					m_arrangementTypeUpgradeCtrl.DialogClosedEvent += OnArrangementUpgradeDialogClosed;
					if (m_detailView != null) {
						m_detailView.Hide();
					}
				}
				else if(!OrderValidator.IsOrderComplete(currentOrder, m_player)) {
					OnMissingResources(currentOrder);
				}
				else {
					// The arrangement order is handed to the shop scene through a static, and it
					// is not finalized here.
					FlowerShopScene.CurrentArrangementOrder = currentOrder;
					SceneManager.Instance.SwitchScene("FlowerShopScene", ResourceManager.Inventory.GetResourceAtPath("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"), true);
				}
			}
			else if (!OrderValidator.IsOrderComplete(currentOrder, m_player)) {
				OnMissingResources(currentOrder);
			}
			else {
				m_player.PlayerData.AddFlowerOrderCompleted(1);

				// The index is captured before FinalizeOrder removes the order, so the replacement
				// goes into the same slot.
				var originalIndex = currentOrder.m_index;
				FinalizeOrder(currentOrder);

				// The arrangement flag is logged as false because only flower orders reach this
				// branch.
				Singleton<BeldabexAnalytics>.Instance.LogOrderboardOrderEnded(true, currentOrder.TotalScore, currentOrder.m_difficulty, false, currentOrder.m_entries.Count, currentOrder.TotalItems);
				OrderData newOrder = CreateOrder(originalIndex);
				if(newOrder != null) {
					m_player.OrderBoard.AddOrder(newOrder, true);
				}
				m_player.MarkComponentDirty(Player.PlayerComponent.GameState);
			}
		}

		/// <summary>
		/// Trashing keeps the order on the board in the trashed state; Update replaces it once the
		/// cooldown passes.
		/// </summary>
		protected void OnTrashOrderSelected(OrderBoardDetailView view)
		{
			OrderData currentOrder = m_player.OrderBoard.GetOrderData(m_selectedOrderIndex);
			if (currentOrder == null) {
				if (AllowDebug) {
					Debug.LogError("On Order Trashed: Error finding order in focus. Could not send analytics!");
				}
				return;
			}

			m_trashedOrders.Add(currentOrder);
			currentOrder.Trash();
			
			m_detailView.TrashOrderNote( currentOrder.m_index );
			RefreshOrderDetailsView();
			RefreshWorldView();
			
			Singleton<BeldabexAnalytics>.Instance.LogOrderboardOrderEnded(false, currentOrder.TotalScore, currentOrder.m_difficulty, !string.IsNullOrEmpty(currentOrder.m_type), currentOrder.m_entries.Count, currentOrder.TotalItems);
			m_player.MarkComponentDirty(Player.PlayerComponent.GameState);
		}
		
		/// <summary>
		/// Spends the order's gem cost to replace it immediately. With too few gems the gem store
		/// opens and the board reopens when the store closes.
		/// </summary>
		protected void OnRefreshOrderSelected(OrderBoardDetailView view)
		{
			OrderData currentOrder = m_player.OrderBoard.GetOrderData(m_selectedOrderIndex);
			if (currentOrder == null) {
				if (AllowDebug) {
					Debug.LogError("On Refresh Order: Error finding order in focus. Could not send analytics!");
				}
				return;
			}

			int flowerCount = m_player.Resources["gems"].Count;
			if (flowerCount >= currentOrder.RefreshGemCost)
			{
				m_player.Resources.IncrementCount("gems", -currentOrder.RefreshGemCost);
				m_player.OrderBoard.RemoveOrder(m_selectedOrderIndex);

				// Logs the gem balance as a multiple of the cost. Example: 50 gems for a cost of
				// 10 logs 5; a cost of 0 logs 0 rather than dividing by zero.
				float percentReference = currentOrder.RefreshGemCost > 0 ? (float)flowerCount / currentOrder.RefreshGemCost : 0;
				Singleton<BeldabexAnalytics>.Instance.LogSpeedUpOrder(percentReference, currentOrder.RefreshGemCost);

				OrderData newOrder = CreateOrder(m_selectedOrderIndex);
				if(newOrder != null) {
					m_player.OrderBoard.AddOrder(newOrder, true);
				}
			}
			else
			{
				Singleton<BeldabexAnalytics>.Instance.LogStoreEntered("coins", "order_board", true);
				Store.Instance.OpenStoreFront("gems", 0f);
				Store.Instance.ActiveStoreFront.OnStoreFrontClosedEvent += OnRefreshOrderStoreClosed;

				if (m_detailView != null) {
					m_detailView.Hide();
				}
			}
		}

		/// <summary>
		/// Opens the flower shop scene with no arrangement order set.
		/// </summary>
		protected virtual void OnStandSpeedUpSelected(OrderBoardDetailView view) {
			//invoked when the user wants to add more displayStands, which will speed up their ordering experience (and farming)
			FlowerShopScene.CurrentArrangementOrder = null;
			SceneManager.Instance.SwitchScene("FlowerShopScene", ResourceManager.Inventory.GetResourceAtPath("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"), true);
		}

		/// <summary>
		/// Unsubscribes first, so the handler fires once for each store opened by
		/// OnRefreshOrderStoreClosed's caller.
		/// </summary>
		protected virtual void OnRefreshOrderStoreClosed(StoreFront storeFront)
		{
			Store.Instance.ActiveStoreFront.OnStoreFrontClosedEvent -= OnRefreshOrderStoreClosed;
			Store.Instance.ActiveStoreFront.Close();
			ShowOrderBoardDetailView();
			RefreshOrderDetailsView();
		}

		protected virtual void OnArrangementUpgradeDialogClosed(IDialog view) {
			if (m_detailView != null) {
				m_detailView.Show();
			}
		}
		
		/// <summary>
		/// The detail view is reshown only when neither the upgrade nor the missing-resources view
		/// is still open, so it does not cover them.
		/// </summary>
		protected virtual void OnStoreClosedEvent(StoreFront storeFront) {
			if (m_arrangementTypeUpgradeCtrl != null && !m_arrangementTypeUpgradeCtrl.ViewExists &&
				m_missingResourcesCtrl != null && !m_missingResourcesCtrl.ViewExists &&
				m_detailView != null) {
				m_detailView.Show();
			}
		}
		
		/// <summary>
		/// A level-up dialog hides an open board; OnDialogClosed is subscribed only then and
		/// unsubscribes itself when it reshows the board.
		/// </summary>
		private void OnDialogShown(IDialog dialog) {
			if (dialog.ID == "level_up_dialog" && DetailViewOpen) {
				Singleton<DialogManager>.Instance.DialogClosedEvent += OnDialogClosed;
				HideOrderBoardDetailView();
			}
		}
		
		private void OnDialogClosed(IDialog dialog) {
			// Waits until no dialogs remain, so the board does not reopen under a queued dialog.
			if (dialog.ID == "level_up_dialog" && Singleton<DialogManager>.Instance.DialogCount <= 0 && m_detailView != null && Singleton<DialogManager>.Instance.DialogCount <= 0) {
				Singleton<DialogManager>.Instance.DialogClosedEvent -= OnDialogClosed;
				ShowOrderBoardDetailView();
			}
		}

		/// <summary>
		/// Hides the detail view and asks the missing-resources controller to buy the order's
		/// flowers. If the purchase succeeds, arrangement orders go to the shop scene and flower
		/// orders are finalized and replaced at the selected index.
		/// </summary>
		protected virtual void OnMissingResources(OrderData order)
		{
			if (m_missingResourcesCtrl == null) {
				m_missingResourcesCtrl = MissingResourcesCtrl.Instance;
			}
			
			m_missingResourcesCtrl.SetPurchaseListener((result) => {
				if (m_detailView != null) {
					// Reactivates the view and sets its panel to fully shown, undoing the
					// SetActive(false) done before the purchase.
					m_detailView.gameObject.SetActive(true);
					
					var detailViewPanel = m_detailView.GetComponent<AnimatedPanel>();
					if (detailViewPanel != null) {
						detailViewPanel.displayProgress = 1;
					}
				}

				if (result) {
					if (Singleton<GameDataManager>.Instance.m_isLocalPlayerMap) {
						Singleton<PlayerManager>.Instance.CurrentPlayer.MarkComponentDirty(Player.PlayerComponent.Inventory);
					}
					
					if (!string.IsNullOrEmpty(order.m_type)) {
						FlowerShopScene.CurrentArrangementOrder = order;
						SceneManager.Instance.SwitchScene("FlowerShopScene", ResourceManager.Inventory.GetResourceAtPath("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"), true);
					} else {
						// removeResources stays true, so the bought flowers are taken from the
						// greenhouse as payment for the order.
						FinalizeOrder(order, true);
						OrderData newOrder = CreateOrder(m_selectedOrderIndex);
						if(newOrder != null) {
							m_player.OrderBoard.AddOrder(newOrder, false);
						}
						m_player.MarkComponentDirty(Player.PlayerComponent.GameState);
					}
					
					Singleton<BeldabexAnalytics>.Instance.LogOrderboardOrderEnded(true, order.TotalScore, order.m_difficulty, false, order.m_entries.Count, order.TotalItems);
				}
			});

			// Only entries found in the flower catalogue are requested. Dictionary.Add throws if
			// two entries share an ItemID.
			var neededResources = new Dictionary<CatalogEntry, int>();
			foreach (OrderEntry entry in order.m_entries)
			{
				if (BeldabexResources.FlowerCatalogue.ContainsKey(entry.ItemID))
				{
					var flower = BeldabexResources.FlowerCatalogue[entry.ItemID];
					neededResources.Add(flower, entry.ItemCount);
				}
			}

			if (m_detailView != null) {
				m_detailView.gameObject.SetActive(false);
			}

			m_missingResourcesCtrl.PurchaseMissingResources("order_board", neededResources);
			m_missingResourcesCtrl.StoreClosedEvent += OnStoreClosedEvent;
		}

		/// <summary>
		/// Persistence hook called at the end of FinalizeOrder; empty here so subclasses can save.
		/// </summary>
		protected virtual void SaveChanges() {}

		/// <summary>
		/// Grants every reward, "xp" as experience and any other key as a resource count,
		/// optionally takes the order's flowers out of the greenhouse, then removes the order.
		/// Rewards use the detail view's origin, so the detail view must exist.
		/// </summary>
		protected void FinalizeOrder(OrderData order, bool removeResources = true)
		{
			foreach (KeyValuePair<string, int> entry in order.m_rewards)
			{
				switch (entry.Key)
				{
					case "xp":
						m_player.Experience.IncrementExperience(entry.Value, m_detailView.RewardOrigin);
						break;
					default:
						m_player.Resources.IncrementCount(entry.Key, entry.Value, m_detailView.RewardOrigin);
						break;
				}
			}
			if (removeResources)
			{
				foreach (OrderEntry entry in order.m_entries)
				{
					m_player.Greenhouse.IncrementCount(entry.ItemID, -entry.ItemCount);
				}
			}
			
			m_player.OrderBoard.RemoveOrder(order);
			EventDispatcher.PushEvent("Orderboard_OnOrderComplete");

			SaveChanges();
		}

		/// <summary>
		/// Stores the found order's own m_index rather than the argument, and an index with no
		/// order resets the selection; either way the detail panel is redrawn.
		/// </summary>
		protected void SelectOrderAtIndex(int index)
		{
			var order = m_player.OrderBoard.GetOrderData(index);
			if (order != null)
			{
				if (AllowDebug)
				{
					Debug.LogFormat("OrderBoardCtrl.OnOrderSelected: {0}", order.ToString());
				}
				m_selectedOrderIndex = order.m_index;
				EventDispatcher.PushEvent("Orderboard_OnOrderSelected");
				if (string.IsNullOrEmpty(order.m_type))
				{
					EventDispatcher.PushEvent("Orderboard_OnFlowerOrderSelected");
				}
				else
				{
					EventDispatcher.PushEvent("Orderboard_OnArrangementOrderSelected");
				}
			}
			else
			{
				if (AllowDebug)
				{
					Debug.LogFormat("OrderBoardCtrl.OnOrderSelected: {0}", "null");
				}
				m_selectedOrderIndex = k_undefinedOrder;
			}

			ShowOrderDetailsInView(order);
		}
		
		
		// GetItem Culling Helpers
		//------------------------
		protected void InitDuplicateCullingVariables(out Dictionary<string, short> duplicates,
													 out int duplicateMax,
													 OrderConfigs.OrderTypeConfig orderTypeConfig,
													 ReadOnlyCollection<OrderData> existingOrders) {
			// Defaults mean no culling: an empty count table and a max of Int32.MaxValue, kept
			// when the config is null or its ratio lies outside 0 to 1.
			duplicates = new Dictionary<string, short>();
			duplicateMax = Int32.MaxValue;
			
			if(orderTypeConfig != null && orderTypeConfig.m_duplicateRatio <= 1.0f && orderTypeConfig.m_duplicateRatio >= 0.0f) {

				int ordersCount = existingOrders.Count;
				// Example: 6 existing orders with a ratio of 0.5 allow a count up to 3; a ratio of
				// 0 gives 0.
				duplicateMax = Mathf.FloorToInt(ordersCount * orderTypeConfig.m_duplicateRatio);

				for (int orderIndex = 0; orderIndex < ordersCount; ++orderIndex) {
					OrderData order = existingOrders[orderIndex];

					int entriesCount = order.m_entries.Count;
					for (int entryIndex = 0; entryIndex < entriesCount; ++entryIndex) {
						string id = order.m_entries[entryIndex].ItemID;
						if (duplicates.ContainsKey(id)) {
							duplicates[id]++;
						} else {
							// The first time an ID is seen it is stored as 0, and each later
							// sighting adds 1.
							duplicates.Add(id, 0);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the score at a percentile of a list sorted highest first, or -1 when the config
		/// is null or the index falls outside the list.
		/// </summary>
		protected float GetUnpurchasedFlowerPercentileScore(List<FlowerEntry> flowers, OrderConfigs.OrderTypeConfig orderTypeConfig) {
			float result = -1.0f;
			
			if(orderTypeConfig != null) {
				float x = (flowers.Count-1f);
				// Example: 11 flowers and a percentile of 0.3 give index round(10 * 0.7) = 7, the
				// eighth highest score.
				int t = Mathf.RoundToInt(x * (1.0f-orderTypeConfig.m_allowUnpurchasedFlowerLowerPercentile));
				if(t >= 0 && t < flowers.Count) {
					result = flowers[t].Score;
				}
			}
			
			return result;
		}

		// GetItem delegate functions
		//---------------------------
		protected List<FlowerEntry> GenerateAvailableFlowerList(Catalog<FlowerEntry> flowerCatalog,
																Player player,
																OrderConfigs.OrderTypeConfig orderTypeConfig,
																ReadOnlyCollection<OrderData> existingOrders) {
			// Builds the pool of flowers an order may use: ones the player owns or has level state
			// for, sorted by score, minus zero-score flowers, over-used duplicates and unpurchased
			// flowers scoring above the percentile cutoff.
			var resources = player.Resources;
			var levelData = player.Experience.LevelData;
									  
			// get purchased flowers
			var flowerEntries = new List<FlowerEntry>(flowerCatalog.Values.Where(entry => resources.Contains(entry.ID) || levelData.StateData.ContainsKey(entry.ID)));
			
			// sort by score, highest first
			flowerEntries.Sort((first, second) => first.Score <= second.Score ? 1 : -1);
			
			// Algorithm Holders: Duplicate checks & unpurchased check & removed flowers check
			//-------------------
			
			// A counter for duplicate flowers.
			Dictionary<string, short> duplicates;
			int duplicateMax;
			InitDuplicateCullingVariables(out duplicates, out duplicateMax, orderTypeConfig, existingOrders); 
			
			// Get the top percentile score for unpurchased flowers.
			float unpurchasedPercentileScore = GetUnpurchasedFlowerPercentileScore(flowerEntries, orderTypeConfig);
			
			// remove invalid flowers
			flowerEntries.RemoveAll(entry => {
				var remove = entry.Score == 0;
				if (!remove)
				{
					// A flower is culled once its count reaches duplicateMax; with the default max
					// of Int32.MaxValue nothing is culled here.
					if(duplicateMax >= 0 && duplicates.ContainsKey(entry.ID)) {
						remove = (duplicates[entry.ID] >= duplicateMax);
					}
					
					if (!remove) {
						var greenhouseItemData = player.Greenhouse.GetItemData(entry.ID);
						
						// If the player has not purchased the flower in the greenhouse and its score is higher than allowed, it will be removed.
						// This means that if the player purchases some higher value flower a new one with a higher score can also be put on the order board.
						remove = (greenhouseItemData == null || !greenhouseItemData.IsPurchased) && entry.Score > unpurchasedPercentileScore;
					}
				}
				
				return remove;
			});
			

			return flowerEntries;
		}
		
		/// <summary>
		/// Shuffles the available flowers and takes the first one matching each required colour, so
		/// the pick is random. A colour with no match is skipped, and if either list is null
		/// requiredFlowers is left as passed in.
		/// </summary>
		protected void AppendColoursToRequiredList(List<FlowerEntry.FlowerColour> requiredColours, ref List<FlowerEntry> requiredFlowers, ref List<FlowerEntry> availableFlowers, Catalog<FlowerEntry> flowerCatalog) {
			if(availableFlowers != null && requiredColours != null) {
				int requiredCount = requiredColours.Count;
				requiredFlowers = new List<FlowerEntry>(requiredCount);
				availableFlowers.Shuffle();
				
				for(int k = 0; k < requiredCount; k++) {
					FlowerEntry.FlowerColour flowerColour = requiredColours[k];
					for(int i = 0; i < availableFlowers.Count; i++) {
						FlowerEntry flower = availableFlowers[i];
						if(flower.Colour == flowerColour) {
							requiredFlowers.Add(flower);
							break;
						}
					}
				}
			}
		}
		
		
		// Ease a provided OrderType Config & pass it back.
		//-------------------------------------------------
		protected static OrderConfigs.OrderTypeConfig EaseOrderConstraints(OrderConfigs.OrderTypeConfig configToEase) {
			// easing duplicates is done to increase availability.
			// The ratio is bumped halfway toward 1.0 and kept at no less than 0.25,
			// which results in a more flexible config.
			float duplicateRatio = ((1.0f - configToEase.m_duplicateRatio)*0.5f) + configToEase.m_duplicateRatio;
			duplicateRatio = Mathf.Max(duplicateRatio, 0.25f);
			
			// A new config is returned with only the duplicate ratio changed, so the shared config
			// from OrderConfigs is left untouched.
			OrderConfigs.OrderTypeConfig result = new OrderConfigs.OrderTypeConfig(configToEase.m_threshold,
																				   configToEase.m_allowUnpurchasedFlowerLowerPercentile,
																				   configToEase.m_minUniqueFlowerTypes,
																				   configToEase.m_maxUniqueFlowerTypes,
																				   configToEase.m_maxFlowersPerTypes,
																				   configToEase.m_priorityTypes,
																				   duplicateRatio);
					
			return result;
		}
	}
}
