using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Alvotia;

namespace Beldabex
{
    /// <summary>
    ///  Contains a complete list of available activity order.  Provides method for accessing a specific order; 
    ///  also fires events when an order is added/removed from the order board.
    /// <typeparam name="OrderType">Specifies the order data type of this board and allows the board to store different data extensions</typeparam>
    /// </summary>
    public class OrderBoardData<OrderType> where OrderType : OrderData 
    {
        /// <summary>
        /// Get the read-only version of the order list
        /// </summary>
        public ReadOnlyCollection<OrderType> GetOrderData()         
        { 
            // The wrapper reads through to the live list, so an add or remove made while a caller
            // is iterating it invalidates that iteration.
            return m_orderData.AsReadOnly();
        }

        /// <summary>
        /// Gets the number of orders in the Board, excluding the ones that have been trashed
        /// </summary>
        public int OrderCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < m_orderData.Count; ++i)
                {
                    if (!m_orderData[i].m_isTrashed)
                        ++count;
                }
                return count;
            }
        }
        /// <summary>
        /// Gets the number of orders in the Board that are flower orders
        /// </summary>
        public int FlowerOrderCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < m_orderData.Count; ++i)
                {
                    // An order with no type (null or empty) is a flower order; any non-empty type
                    // makes it an arrangement, so trashed orders aside, flower and arrangement
                    // counts always sum to OrderCount.
                    if ((!m_orderData[i].m_isTrashed) &&
                        (string.IsNullOrEmpty(m_orderData[i].m_type)))
                        ++count;
                }
                return count;
            }
        }
        /// <summary>
        /// Gets the number of orders in the Board that are flower arrangement orders
        /// </summary>
        public int ArrangementOrderCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < m_orderData.Count; ++i)
                {
                    if ((!m_orderData[i].m_isTrashed) &&
                        (!string.IsNullOrEmpty(m_orderData[i].m_type)))
                        ++count;
                }
                return count;
            }
        }
        /// <summary>
        /// Look for an order with a specific index
        /// </summary>
        public OrderData GetOrderData(int orderIndex)
        {
            for (int i = 0; i < m_orderData.Count; ++i)
            {
                // Matches on the stored m_index, not the list position; after removals the two
                // differ. Returns null when no order holds that index.
                if (m_orderData[i].m_index == orderIndex)
                    return m_orderData[i] as OrderData;
            }
            return null;
        }
        /// <summary>
        /// Get the next available order index
        /// </summary>
        /// <returns></returns>
        public int GetNextIndex()
        {
            // Returns the lowest unused index below Count, so gaps left by removals are reused.
            // Example: indices 0, 2 and 3 in use gives 1; indices 0, 1 and 2 gives 3. Each probe
            // scans the whole list, so this is quadratic in board size.
            for (int i = 0; i < m_orderData.Count; ++i)
            {
                if (null == GetOrderData(i))
                    return i;
            }
            return m_orderData.Count;
        }
        /// <summary>
        /// Add an order to the board, this will fire the OrderAddedEvent.
        /// </summary>
        /// <param name="order">The order to be added</param>
        /// <param name="replaceExisting">Whether to replace existing order with the same order index</param>
        public bool AddOrder(OrderType order, bool replaceExisting = false)
        {
            if (null == order)
                return false;
            
            // A negative index means "assign one for me"; the caller's object is modified in
            // place.
            if (order.m_index < 0)
            {
                order.m_index = GetNextIndex();
            }
            else 
            {
                if (GetOrderData(order.m_index) != null)
                {
                    if (replaceExisting)
                    {
                        // The old order is removed first and fires OrderRemovedEvent before the
                        // new one fires OrderAddedEvent, so listeners see a remove then an add for
                        // the same index.
                        RemoveOrder(order.m_index);
                    }
                    else
                    { 
                        return false;  // the order already exists and we will not override it
                    }
                }
            }

            // add the order
            m_orderData.Add(order);
            FireOrderAddedEvent(order);
            return true;
        }
        /// <summary>
        /// Remove an order from the board, this will fire the OrderRemovedEvent.
        /// </summary>
        /// <param name="index">The index of the order to be removed</param>
        public void RemoveOrder(int index)
        {
            for (int i = 0; i < m_orderData.Count; ++i)
            {
                OrderType order = m_orderData[i];
                if (order.m_index == index)
                {
                    // Only the first order with this index is removed; if nothing matches, no
                    // event fires.
                    m_orderData.RemoveAt(i);
                    FireOrderRemovedEvent(order);
                    return;
                }
            }
        }
        /// <summary>
        /// Remove an order from the board, this will fire the OrderRemovedEvent.
        /// </summary>
        /// <param name="order">The order to be removed</param>
        public void RemoveOrder(OrderType order)
        {
            for (int i = 0; i < m_orderData.Count; ++i)
            {
                // Reference equality, not index equality: a different object with the same m_index
                // is not removed.
                if (m_orderData[i] == order)
                {
                    m_orderData.RemoveAt(i);
                    FireOrderRemovedEvent(order);
                    return;
                }
            }
        }

        public void ResetOrders()
        {
            // Walks backwards so RemoveAt does not shift entries still to be visited; each order
            // fires its own removed event before the single reset event.
            for (int i = (m_orderData.Count-1); i >= 0; --i)
            {
                OrderType order = m_orderData[i];
                m_orderData.RemoveAt(i);
                FireOrderRemovedEvent(order);
            }
            FireOrdersResetEvent();
        }
        
        protected List<OrderType> m_orderData = new List<OrderType>();

        public event System.Action<OrderType> OrderAddedEvent;
        public event System.Action<OrderType> OrderRemovedEvent;
        public event System.Action<OrderType> OrderChangedEvent;        
        public event System.Action OrdersResetEvent;
        
        protected void FireOrderAddedEvent(OrderType newOrder)
        {
            if(OrderAddedEvent != null)
            {
                OrderAddedEvent(newOrder as OrderType);
            }
        }
        protected void FireOrderRemovedEvent(OrderType order)
        {
            if(OrderRemovedEvent != null)
            {
                OrderRemovedEvent(order as OrderType);
            }
        }
        protected void FireOrderChangedEvent(OrderType order)
        {
            if(OrderChangedEvent != null)
            {
                OrderChangedEvent(order as OrderType);
            }
        }

        protected void FireOrdersResetEvent()
        {
            if(OrdersResetEvent != null)
            {
                OrdersResetEvent();
            }
        }
    }

    /// <summary>
    /// Order Data Extensions
    /// </summary>
    public static class OrderDataExtensions
    {
        /// <summary>
        /// Get the xp reward, check if it exists first.
        /// </summary>
        /// <param name="order">The Order to be check against</param>
        /// <returns>xp reward</returns>
        public static int GetXPReward(this OrderData order)
        {
            // A missing key reads as 0 rather than throwing.
            return order.m_rewards.ContainsKey("xp") ? order.m_rewards["xp"] : 0;
        }

        /// <summary>
        /// Get the coin reward, check if it exists first.
        /// </summary>
        /// <param name="order">The Order to be check against</param>
        /// <returns>coin reward</returns>
        public static int GetCoinReward(this OrderData order)
        {
            return order.m_rewards.ContainsKey("coins") ? order.m_rewards["coins"] : 0;
        }

        /// <summary>
        /// Get the order detail spec list from order entries.
        /// </summary>
        /// <param name="order">The Order to be check against</param>
        /// <param name="player">The player</param>
        /// <param name="flowerPathCatalog">The flower path catalog</param>
        /// <param name="orderDetailSpecList">The spec list to be populated</param>
        public static void GetOrderDetailSpecs(this OrderData order, Player player, FlowerPathCatalog flowerPathCatalog, ref List<OrderDetailSpec> orderDetailSpecList)
        {
            // The list is cleared first, so the caller's list only ever holds specs for this
            // order.
            orderDetailSpecList.Clear();
            for (int i = 0; i < order.m_entries.Count; ++i)
            {
                FlowerEntry flowerEntry = null;
                BeldabexResources.FlowerCatalogue.TryGetValue(order.m_entries[i].ItemID, out flowerEntry);
                // Entries whose item is not in the flower catalogue are skipped, so the spec list
                // can be shorter than the entry list.
                if (flowerEntry == null)
                    continue;

                int count = 0;
                // If the greenhouse has no record for the flower, count stays 0.
                player.Greenhouse.TryGetCount(flowerEntry.ID, out count);
                orderDetailSpecList.Add(new OrderDetailSpec(flowerEntry.Name, flowerEntry.ID, flowerPathCatalog,
                    order.m_entries[i].ItemCount, count));
            }
        }
    }
}
