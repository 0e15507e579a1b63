/*
 * Checks whether the player's greenhouse holds at least the quantity each order entry asks for,
 * stopping at the first shortfall; a null order or player counts as not complete.
 */
using UnityEngine;
using System.Collections.Generic;
using Alvotia.Inventory;

namespace Beldabex
{
	public static class OrderValidator
	{
		public static bool IsOrderComplete(OrderData order, Player player)
		{
			bool isComplete = false;
			if (order != null && player != null)
			{
				List<OrderEntry> entries = order.m_entries;
				Inventory<GreenhouseItemData> greenhouse = player.Greenhouse;

				// An order with no entries counts as complete.
				isComplete = true;
				int entriesCount = entries.Count;
				for (int i = 0; i < entriesCount; ++i)
				{
					OrderEntry entry = entries[i];

					int count;
					greenhouse.TryGetCount(entry.ItemID, out count);

					if (count < entry.ItemCount)
					{
						isComplete = false;
						break;
					}
				}
			}

			return isComplete;
		}
	}
}
