/*
 * Tutorial action that removes an item from the local player's greenhouse inventory or lowers its
 * count. The constructors only record which of the optional purchased flag and count were given.
 * Invoke uses them to choose between deleting the entry outright and writing back a replacement
 * entry with a reduced count and, when given, a new purchased flag. Nothing happens when there is
 * no local player or the greenhouse holds no entry under the id.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTA_RemoveGreenhouseItem : Alvotia.Tutorials.ITutorialAction
	{
		private readonly string m_id;
		private readonly string m_tag;
		private readonly bool? m_purchased;
		private readonly int? m_count;

		private GTA_RemoveGreenhouseItem() {}

		public GTA_RemoveGreenhouseItem(string id, string tag)
		{
			m_id = id;
			m_tag = tag;

			m_purchased = null;
			m_count = null;
		}

		public GTA_RemoveGreenhouseItem(string id, string tag, int? count)
		{
			m_id = id;
			m_tag = tag;

			m_purchased = null;
			m_count = count;
		}

		public GTA_RemoveGreenhouseItem(string id, string tag, bool? purchased)
		{
			m_id = id;
			m_tag = tag;

			m_purchased = purchased;
			m_count = null;
		}

		public GTA_RemoveGreenhouseItem(string id, string tag, bool? purchased, int? count)
		{
			m_id = id;
			m_tag = tag;

			m_purchased = purchased;
			m_count = count;
		}

		public void Invoke()
		{
			if (Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer != null)
			{
				var player = Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer;
				var tag = (int)BeldabexResources.StringToTag(m_tag);
				var entry = player.Greenhouse[m_id];

				if (entry != null)
				{
					// With neither a count nor a purchased flag given, the whole entry is removed
					// rather than rewritten.
					if (m_count == null && m_purchased == null)
					{
						player.Greenhouse.RemoveEntry(m_id);
					}
					else
					{
						var data = new GreenhouseItemData(m_id, tag, m_purchased.HasValue ? m_purchased.Value : entry.Data.IsPurchased);
						// Example: an entry with Count 5, Min 0 and Max 10 and an m_count of 3 is
						// rewritten with count 2, and an m_count of 8 clamps to 0. When only the
						// purchased flag is given, the new entry's count is 0.
						var newEntry = new Alvotia.Inventory.InventoryEntry<GreenhouseItemData>(data, m_count.HasValue ? Mathf.Clamp(entry.Count - m_count.Value, entry.Min, entry.Max) : 0, entry.Min, entry.Max);
						player.Greenhouse.AddEntry(newEntry, true);
					}
				}
			}
		}
	}
}
