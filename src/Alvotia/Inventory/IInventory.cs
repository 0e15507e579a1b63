/*
 * Contract for an inventory keyed by string item id, where each entry carries ItemDataType data
 * with a count, a minimum and a maximum. Each query has a Try form that returns a bool beside its
 * out value. Calls that change counts take an optional origin GameObject. By default they also
 * create an entry for an id not yet held, tagged with missingEntryTag, which is -1 unless given.
 */
using UnityEngine;

namespace Alvotia.Inventory
{
	/// <summary>
	/// Counts of items by id (Inventory is the implementation).
	/// </summary>
	public interface IInventory<ItemDataType> where ItemDataType : ItemData, new()
	{
		InventoryEntry<ItemDataType> this[string id] { get; }
		int EntryCount { get; }
		long ItemCount { get; }

		bool Contains(string id);
		void AddEntry(InventoryEntry<ItemDataType> entry, bool overwrite = false, GameObject origin = null);
		bool TryAddEntry(InventoryEntry<ItemDataType> entry, bool overwrite = false, GameObject origin = null);
		bool RemoveEntry(string id);
		void RemoveAll();

		int GetCount(string id);
		bool TryGetCount(string id, out int out_count);
		int GetMin(string id);
		bool TryGetMin(string id, out int out_min);
		int GetMax(string id);
		bool TryGetMax(string id, out int out_max);
		ItemDataType GetItemData(string id);
		InventoryEntry<ItemDataType> GetEntry(string id);

		int IncrementCount(string id, int count, GameObject origin = null, bool createMissingEntry = true, int missingEntryTag = -1);
		int IncrementCountAndClamp(string id, int count, GameObject origin = null, bool createMissingEntry = true, int missingEntryTag = -1);
		void SetCount(string id, int count, GameObject origin = null, bool createMissingEntry = true, int missingEntryTag = -1);
	}
}
