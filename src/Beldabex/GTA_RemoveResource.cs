/*
 * Tutorial action that removes a resource from the local player's inventory or lowers its count.
 * Without a count, Invoke deletes the entry. With a count, it writes back a new entry whose count
 * is the old count minus the amount, clamped to the entry's own Min and Max. It does nothing when
 * there is no local player or no entry for the id.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTA_RemoveResource : Alvotia.Tutorials.ITutorialAction
	{
		private readonly string m_id;
		private readonly string m_tag;
		private readonly int? m_count;

		private GTA_RemoveResource() {}

		public GTA_RemoveResource(string id, string tag)
		{
			m_id = id;
			m_tag = tag;

			m_count = null;
		}

		public GTA_RemoveResource(string id, string tag, int? count)
		{
			m_id = id;
			m_tag = tag;

			m_count = count;
		}

		public void Invoke()
		{
			if (Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer != null)
			{
				var player = Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer;
				var tag = (int)BeldabexResources.StringToTag(m_tag);
				var entry = player.Resources[m_id];

				if (entry != null)
				{
					if (m_count == null)
					{
						player.Resources.RemoveEntry(m_id);
					}
					else
					{
						var data = new Alvotia.Inventory.ItemData(m_id, tag);
						// Example: Count 4, Min 0, Max 99 and an m_count of 6 give 4 - 6 = -2,
						// which clamps up to 0.
						var newEntry = new Alvotia.Inventory.InventoryEntry<Alvotia.Inventory.ItemData>(data, Mathf.Clamp(entry.Count - m_count.Value, entry.Min, entry.Max), entry.Min, entry.Max);
						player.Resources.AddEntry(newEntry, true);
					}
				}
			}
		}
	}
}
