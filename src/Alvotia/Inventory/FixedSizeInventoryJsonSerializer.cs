using UnityEngine;
using SimpleJSON;
using Alvotia.DataManagement;
using Alvotia.Parsing;

namespace Alvotia.Inventory
{
	/// <summary>
	/// A subclass of <see cref="InventoryJsonSerializer{InventoryType, ItemType}"/> specialized to handle the additional serialization
	/// data fields required for <see cref="FixedSizeInventory{ItemDataType}"/> classes.
	/// </summary>
	public class FixedSizeInventoryJsonSerializer<InventoryType, ItemType> : InventoryJsonSerializer<InventoryType, ItemType> 
		where InventoryType : FixedSizeInventory<ItemType>, new()
		where ItemType : ItemData, new()
	{
		//
		// Properties
		//
		/// <summary>The key within the json object that contains the inventory size field.</summary>
		protected string m_sizeKey = "size";

		//
		// Init
		//
		/// <summary>Primary constructor.</summary>
		/// <param name="root">Root element value (i.e. for json "root.child", root would be "root").</param>
		public FixedSizeInventoryJsonSerializer(string root)
			:base(root)
		{
		}

		//
		// Methods 
		//
		/// <summary>Use the output of this method to create inventory root node.</summary>
		/// <param name="tagConverter">An object to convert tag values to string representations, int values are used if null</param>
		public override JSONNode CreateInventoryNode(InventoryType inventory, ITagConverter tagConverter = null)
		{
			JSONNode root = base.CreateInventoryNode(inventory, tagConverter);
			
			if (root != null) 
			{
				// The size is written as a string, like every other value in this format.
				root[m_sizeKey] = inventory.Size.ToString();
			}
			
			return root;
		}
		
		/// <summary>Creates an inventory instance populating its values by the json node given. Serialization key values need not be defined in the input parameter.</summary>
		/// <param name="tagConverter">An object to parse tag values provided by string tag representations, int values are used if null</param>
		public override InventoryType CreateInventory(JSONNode root, ITagConverter tagConverter = null)
		{
			InventoryType inv = base.CreateInventory(root, tagConverter);
			
			// A missing size key leaves the size the new inventory was constructed with.
			if (inv != null && root[m_sizeKey] != null) 
			{
				inv.SetSize(root[m_sizeKey].AsLong);
			}
			
			return inv;
		}
	}
}
