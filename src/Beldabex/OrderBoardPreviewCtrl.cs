/*
 * Drives the order board detail view from the current player's OrderBoard. Start caches the player
 * and clears the selection; ShowOrderBoardDetailView lazily creates the view, rebuilds one note
 * per board slot, then shows details for the selected order. Selection arrives through the view's
 * OrderSelected event and is stored only as an order index, so every refresh looks the order up on
 * the board again. Orders with an empty m_type are handled as flower orders and all others as
 * arrangement orders.
 */
using System.Collections.Generic;
using UnityEngine;
using Alvotia;
using MAR;

namespace Beldabex
{
    public class OrderBoardPreviewCtrl : MonoBehaviour
    {
        /// <summary>
        /// Debug logging needs both the serialized flag and a debug build.
        /// </summary>
        public bool AllowDebug { get { return m_allowDebug && Debug.isDebugBuild; } }
        public OrderBoardDetailView DetailView { get { return m_detailView; } }
        public bool DetailViewOpen { get { return m_detailView == null ? false : m_detailView.isActiveAndEnabled; } }
        public int SelectedOrderIndex { get { return m_selectedOrderIndex; } }

        /// <summary>
        /// Looks up by m_index rather than list position, so this returns null when nothing is
        /// selected or the selected order has been removed.
        /// </summary>
        public OrderData GetSelectedOrder()
        {
            return m_player.OrderBoard.GetOrderData(m_selectedOrderIndex);
        }

        /// <summary>
        /// Runs after any other component has had its Awake, so PlayerManager must already hold a
        /// current player here.
        /// </summary>
        protected virtual void Start()
        {
            m_player = PlayerManager.Instance.CurrentPlayer;
            m_configs = BeldabexResources.OrderConfigs;

            // initialize state
            m_selectedOrderIndex = k_undefinedOrder;

            // index the trashed orders
            UpdateTrashedOrderList();
        }

        protected virtual void OnDestroy()
        {
            if (m_detailView != null)
                Object.Destroy(m_detailView.gameObject);
        }

        /// <summary>
        /// Copies every order, then walks backwards removing the untrashed ones, so RemoveAt never
        /// shifts an item that is still to be checked.
        /// </summary>
        private void UpdateTrashedOrderList()
        {
            m_trashedOrders.Clear();
            m_trashedOrders.AddRange(m_player.OrderBoard.GetOrderData());
            for (int i = m_trashedOrders.Count - 1; i >= 0; --i)
            {
                if (!m_trashedOrders[i].m_isTrashed)
                    m_trashedOrders.RemoveAt(i);
            }
        }

        /// <summary>
        /// The empty check counts trashed orders too, so a board holding only trashed orders still
        /// opens the view.
        /// </summary>
        public void ShowOrderBoardDetailView()
        {
            if (m_player.OrderBoard.GetOrderData().Count == 0)
                return;

            // show the detail view
            if (m_detailView == null)
            {
                // The OrderSelected handler is attached only when the view is created, so
                // reopening the view never subscribes it twice.
                m_detailView = OrderBoardDetailView.Create();
                m_detailView.OrderSelected += OnOrderSelected;
            }

            // Notes are rebuilt before the details, and both before Show, so the view is up to
            // date when it appears.
            RefreshOrderNoteViews();
            RefreshOrderDetailsView();

            m_detailView.Show();
        }

        public void HideOrderBoardDetailView()
        {
            if (m_detailView != null)
            {                
                m_detailView.Hide();
            }
        }

        private void AddOrderNoteToView(OrderData order)
        {
            if (m_detailView == null)
                return;

            int xp = order.GetXPReward();
            int coins = order.GetCoinReward();
            bool isArrangement = !string.IsNullOrEmpty(order.m_type);
            bool isOrderComplete = OrderValidator.IsOrderComplete(order, m_player);
            // A trashed order keeps its slot but is shown as a trashed note with no title or
            // rewards.
            if (order.m_isTrashed)
            {
                m_detailView.TrashOrderNote(order.m_index);
            }
            else
            {
                m_detailView.AddOrderNote(order.m_index, order.m_title, xp, coins, isArrangement, isOrderComplete);
            }
        }

        private void ShowOrderDetailsInView(OrderData order)
        {
            if (m_detailView == null)
                return;

            // Clearing and deselecting together keeps the details panel from showing an order that
            // no longer has a live note.
            if ((order == null) || (order.m_isTrashed))
            {
                m_detailView.ClearOrderDetails();
                m_detailView.OrderDetailView.DeselectOrder();
            }
            else
            {
                int xp = order.GetXPReward();
                int coins = order.GetCoinReward();

                // Fills the shared list in place; GetOrderDetailSpecs clears it first, so entries
                // from the previously shown order do not remain.
                order.GetOrderDetailSpecs(m_player, m_flowerPathCatalog, ref orderDetailSpecList);

                ArrangementTypeEntry typeEntry = null;
                if (!string.IsNullOrEmpty(order.m_type))
                    BeldabexResources.ArrangementTypeCatalog.TryGetValue(order.m_type, out typeEntry);

                // An arrangement type missing from the catalog also lands here and is shown as a
                // flower order.
                if (typeEntry == null)
                {
                    m_detailView.ShowFlowerOrderDetails(order.m_title, xp, coins, orderDetailSpecList, true);
                }
                else
                {
                    // check to see if we need to upgrade
                    int requiredUpgradeCount = typeEntry.GetRequiredUpgradeCount(order.TotalItems);
                    int availableStands = m_player.GetAvailableStands();
                    // For example, if the order's item total needs 2 upgrades and the player has
                    // 1, the arrangement is flagged as needing an upgrade.
                    bool needUpgrade = (requiredUpgradeCount > typeEntry.GetUpgradeCount(m_player));
                    string upgradeName = BeldabexResources.FlowerShopConfig.GetUpgradeName(requiredUpgradeCount);

                    m_detailView.ShowArrangementOrderDetails(order.m_title,
                        typeEntry, requiredUpgradeCount, availableStands, needUpgrade, upgradeName,
                        xp, coins, orderDetailSpecList, true);
                }
            }
        }

        private void RefreshOrderNoteViews()
        {
            if (null == m_detailView)
                return;

            // Only slots 0 to MaxOrders - 1 are shown; an order whose index is MaxOrders or higher
            // gets no note, and an empty slot has its note removed.
            for (int i = 0; i < m_detailView.MaxOrders; ++i)
            {
                OrderData order = m_player.OrderBoard.GetOrderData(i);
                if (order != null)
                {
                    AddOrderNoteToView(order);
                }
                else
                {
                    m_detailView.RemoveOrderNote(i);
                }
            }
        }

        private void RefreshOrderDetailsView()
        {
            if (null == m_detailView)
                return;

            // If the selected index is not found within the shown slots, the loop falls through
            // and the details panel is cleared.
            for (int i = 0; i < m_detailView.MaxOrders; ++i)
            {
                OrderData order = m_player.OrderBoard.GetOrderData(i);
                if (order != null && (order.m_index == m_selectedOrderIndex))
                {
                    ShowOrderDetailsInView(order);
                    return;
                }
            }
            ShowOrderDetailsInView(null);
        }

        protected void OnOrderSelected(int index)
        {
            SelectOrderAtIndex(index);
        }

        /// <summary>
        /// A generic selection event is always pushed before the flower- or arrangement-specific
        /// one; an unknown index clears the selection but still refreshes the details panel.
        /// </summary>
        protected void SelectOrderAtIndex(int index)
        {
            OrderData order = m_player.OrderBoard.GetOrderData(index);
            if (order != null)
            {
                if (AllowDebug)
                    Debug.LogFormat("OrderBoardCtrl.OnOrderSelected: {0}", order.ToString());

                m_selectedOrderIndex = order.m_index;
                Alvotia.EventDispatcher.EventDispatcher.PushEvent("Orderboard_OnOrderSelected");

                if (string.IsNullOrEmpty(order.m_type))
                {
                    Alvotia.EventDispatcher.EventDispatcher.PushEvent("Orderboard_OnFlowerOrderSelected");
                }
                else
                {
                    Alvotia.EventDispatcher.EventDispatcher.PushEvent("Orderboard_OnArrangementOrderSelected");
                }
            }
            else
            {
                if (AllowDebug)
                    Debug.LogFormat("OrderBoardCtrl.OnOrderSelected: null");

                m_selectedOrderIndex = k_undefinedOrder;
            }
            ShowOrderDetailsInView(order);
        }

        /// <summary>
        /// Marks that no order is selected.
        /// </summary>
        const int k_undefinedOrder = -1;
        [SerializeField] bool m_allowDebug;
        [SerializeField] protected FlowerPathCatalog m_flowerPathCatalog;

        protected OrderBoardDetailView m_detailView;

        private Player m_player;
        private OrderConfigs m_configs;
        private int m_orderInFocusRefreshCost;
        private int m_selectedOrderIndex = k_undefinedOrder;
        private List<OrderData> m_trashedOrders = new List<OrderData>();
        /// <summary>
        /// Reused buffer for the detail specs of whichever order is currently shown.
        /// </summary>
        private List<OrderDetailSpec> orderDetailSpecList = new List<OrderDetailSpec>();
    }
}
