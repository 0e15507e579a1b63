using SimpleJSON;

namespace Alvotia.Inventory
{
	public partial class InventoryJsonSerializer<InventoryType, ItemType>
	{
		/// <summary>Use the output of this method to create inventory root node: the entries array,
		/// one <see cref="CreateEntryNode"/> per entry, under the entries key. Null for a null inventory.</summary>
		/// <param name="tagConverter">An object to convert tag values to string representations, int values are used if null</param>
		public virtual JSONNode CreateInventoryNode(InventoryType inventory, ITagConverter tagConverter = null)
		{
			if (inventory == null)
			{
				return null;
			}

			JSONArray entries = new JSONArray();
			foreach (Inventory<ItemType>.ReadOnlyInventoryEntry<InventoryEntry<ItemType>> item in inventory)
			{
				entries.Add(CreateEntryNode(item, tagConverter));
			}

			JSONNode node = new JSONClass();
			node[m_entriesKey] = entries;
			return node;
		}
	}
}
