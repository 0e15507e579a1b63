using System.Collections.Generic;
using Alvotia;
using SimpleJSON;

namespace Beldabex
{
	/// <summary>
	/// Serializer/Deserializer for an order board
	/// </summary>
	/// <typeparam name="OrderType">The OrderData type used in its order board</typeparam>
	public class OrderBoardSerializer<OrderType> where OrderType : OrderData, new()
	{
		public const string k_orders = "orders";
		public const string k_title = "title";
		public const string k_difficulty = "diff";
        public const string k_id = "id";
        public const string k_type = "type";
        public const string k_index = "index";
		public const string k_trashedTime = "trash";
		public const string k_entryRoot = "entry";
		/// <summary>
		/// Entry and reward ids share the string "id" with the order id; this is safe only because
		/// each sits in its own JSON object.
		/// </summary>
		public const string k_entryID = "id";
		public const string k_entryCount = "num";
        public const string k_entryScore = "scr";
        public const string k_rewardRoot = "rwrd";
        public const string k_rewardID = "id";
        public const string k_rewardValue = "val";

		/// <summary>
		/// Save the OrderData in the OrderBoardData to its JSON node
		/// </summary>
		/// <param name="root">The JSON node which to save its data to</param>
		/// <param name="orderBoardData">The OrderBoardData to be check</param>
		/// <returns>Whether the order is successfully found and saved</returns>
        public virtual bool SaveOrderBoard(ref JSONNode root, OrderBoardData<OrderType> orderBoardData)
		{
			bool ret = false;
            if (orderBoardData != null)
			{								
                JSONArray orderArrayNode = new JSONArray();
                
                var orderListReadOnly = orderBoardData.GetOrderData();
                int count = orderListReadOnly.Count;
                for (int i = 0; i < count; ++i)
				{
                    JSONNode orderNode = CreateOrderNode(orderListReadOnly[i]);
					orderArrayNode.Add(orderNode);
				}
					
                root[k_orders] = orderArrayNode;				
				ret = true;
			}
			return ret;		
		}

		/// <summary>
		/// Create an JSON node from an OrderData
		/// </summary>
		/// <param name="data">The OrderData to be save its data</param>
		/// <returns>The newly created JSON node</returns>
		protected virtual JSONNode CreateOrderNode(OrderType data)
		{
            JSONNode node = new JSONClass();
            
			if (data != null)
			{
				node[k_title] = data.m_title;
                // Null id and type are written as empty strings; on load an empty type still reads
                // as a flower order.
                node[k_id] = data.m_id ?? string.Empty;
                node[k_type] = data.m_type ?? string.Empty;
                // Numbers are stored as strings and read back with AsInt.
                node[k_index] = data.m_index.ToString();
                node[k_difficulty] = OrderData.DifficultyToString(data.m_difficulty);
				
				// save the trashed time if needed
				if (data.m_isTrashed)
				{
					// The presence of this key is what marks an order as trashed when loading; an
					// order that is not trashed writes no key.
					node[k_trashedTime] = Alvotia.DateTimeHelper.Serialize(data.m_timeTrashed);
				}
				
				// save the order entries
				JSONArray orderEntryArrayNode = new JSONArray();
				int entryCount = data.m_entries.Count;
				for (int i = 0; i < entryCount; ++i)
				{
					orderEntryArrayNode.Add(CreateOrderEntryNode(data.m_entries[i]));
				}
				node[k_entryRoot] = orderEntryArrayNode;

                // save the rewards
                JSONArray rewardEArrayNode = new JSONArray();
                foreach (var reward in data.m_rewards)
                {
                    rewardEArrayNode.Add(CreateOrderRewardNode(reward));
                }
                node[k_rewardRoot] = rewardEArrayNode;
			}
			return node;
		}

		/// <summary>
		/// Create an JSON node from an OrderEntry
		/// </summary>
		/// <param name="entry">The OrderEntry to be save its data</param>
		/// <returns>The newly created JSON node</returns>
		protected virtual JSONNode CreateOrderEntryNode(OrderEntry entry)
		{
            JSONNode node = new JSONClass ();
            node[k_id] = entry.ItemID;
			node[k_entryCount] = entry.ItemCount.ToString();
            node[k_entryScore] = entry.ItemScore.ToString();
			
			return node;
		}

        /// <summary>
        /// Create an JSON node from an key value pair
        /// </summary>
        /// <param name="entry">The key-value pair to be save</param>
        /// <returns>The newly created JSON node</returns>
        protected virtual JSONNode CreateOrderRewardNode(KeyValuePair<string, int> entry)
        {
            JSONNode node = new JSONClass();
            node[k_id] = entry.Key;
            node[k_rewardValue] = entry.Value.ToString();

            return node;
        }

		/// <summary>
		/// Load a JSON node to the OrderBoardData
		/// </summary>
		/// <param name="root">The JSON node which to load from</param>
		/// <param name="orderBoardData">The OrderBoardData to be save the data to</param>
		/// <returns>Whether the orders are successfully found and saved</returns>
		public virtual bool LoadOrderBoard(JSONNode root, ref OrderBoardData<OrderType> orderBoardData)
		{
			JSONArray orderArrayNode = root[k_orders].AsArray;
			bool ret = false;
			if (orderArrayNode != null)
			{
                // Existing orders are cleared only when the file has an orders array; without one
                // the board is left untouched and false is returned.
                orderBoardData.ResetOrders();

				int orderCount = orderArrayNode.Count;
				for (int i = 0; i < orderCount; ++i)
				{
					OrderType newOrder = CreateOrderData(orderArrayNode[i]);
					// AddOrder returns false for a null order or for a duplicate index; such
					// orders are dropped without notice, and an order with no index key takes the
					// next free index.
					orderBoardData.AddOrder(newOrder);
				}
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Create an OrderData from a JSON node
		/// </summary>
		/// <param name="node">The JSON node which to create from</param>
		/// <returns>The created OrderData</returns>
		protected virtual OrderType CreateOrderData(JSONNode node)
		{
            List<string> keys = new List<string>(node.Keys);
            if (keys.Count == 0)
            {
                // An empty JSON object yields null, which AddOrder rejects.
                return (OrderType)(object)null;
            }

            OrderType newOrder = new OrderType();
			newOrder.m_title = node[k_title];
            if (keys.Contains(k_id))
            {
                newOrder.m_id = node[k_id];
            }
            if (keys.Contains(k_type))
            {
                newOrder.m_type = node[k_type];
            }
            // Without an index key the order keeps the default m_index from OrderType's
            // constructor.
            if (keys.Contains(k_index))
            {
                newOrder.m_index = node[k_index].AsInt;
            }

			newOrder.m_difficulty = OrderData.StringToDifficulty(node[k_difficulty]);

            if (keys.Contains(k_trashedTime))
            {
				bool parseSucc = false;
				newOrder.m_timeTrashed = Alvotia.DateTimeHelper.Deserialize(node[k_trashedTime], out parseSucc);
				if (!parseSucc)
				{
					// An unreadable trash time falls back to the current server time but still
					// marks the order as trashed.
					newOrder.m_timeTrashed = Alvotia.RestfulService.ServiceSession.ServerNow;
				}
                newOrder.m_isTrashed = true;
            }
            else
            {
                newOrder.m_isTrashed = false;
            }
            
			// read in the order entries and save into the OrderData
			JSONArray orderEntryArrayNode = node[k_entryRoot].AsArray;
			int entryCount = orderEntryArrayNode.Count;
			for (int i = 0; i < entryCount; ++i)
            {
                OrderEntry newEntry = CreateOrderEntry(orderEntryArrayNode[i]);
				newOrder.m_entries.Add(newEntry);
			}

            // read in the rewards
            orderEntryArrayNode = node[k_rewardRoot].AsArray;
            entryCount = orderEntryArrayNode.Count;
            for (int i = 0; i < entryCount; ++i)
            {
                KeyValuePair<string, int> newReward = CreateRewards(orderEntryArrayNode[i]);
                // Duplicate reward ids overwrite each other; the last one in the array wins.
                newOrder.m_rewards[newReward.Key] = newReward.Value;
            }

			return newOrder;
		}

		/// <summary>
		/// Create an OrderEntry from a JSON node
		/// </summary>
		/// <param name="node">The JSON node which to create from</param>
		/// <returns>The created OrderEntry</returns>
		protected virtual OrderEntry CreateOrderEntry(JSONNode node)
		{
            string id = node[k_id];
			int count = node[k_entryCount].AsInt;
			int score = node[k_entryScore].AsInt;
			
            OrderEntry newEntry = new OrderEntry(id, count, score);
			return newEntry;
		}

        /// <summary>
        /// Create an reward from a JSON node
        /// </summary>
        /// <param name="node">The JSON node which to create from</param>
        /// <returns>The created rewward</returns>
        protected virtual KeyValuePair<string, int> CreateRewards(JSONNode node)
        {
            string id = node[k_id];
            int value = node[k_rewardValue].AsInt;
            return new KeyValuePair<string, int>(id, value);
        }
	}
}
