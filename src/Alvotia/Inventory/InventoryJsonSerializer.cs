using UnityEngine;
using System;
using System.Linq;
using SimpleJSON;
using Alvotia.DataManagement;
using Alvotia.Parsing;

using StackTrace = System.Diagnostics.StackTrace;

namespace Alvotia.Inventory
{
	/// <summary>
	/// Type safety is not enforced within this class. <see cref="Inventory<ItemType>.InventoryEntry<ItemType>"/>
	/// instances may be added with differing <see cref="ItemType"/> values. Inventory entries that do not use
	/// the same <see cref="ItemType"/> value will not be added and instead <code>null</code> values will be added
	/// to the serialized output.
	/// </summary>
	public partial class InventoryJsonSerializer<InventoryType, ItemType> : IJsonSerializer<InventoryType> 
		where InventoryType : Inventory<ItemType>, new()
		where ItemType : ItemData, new()
	{
		//
		// Required Fields
		//
		public string Root { get; set; }
		
		protected string m_entriesKey = "entries";

		//
		// Init
		//
		public InventoryJsonSerializer(string root)
		{
			Root = root;
		}

		//
		// Methods
		//
		public virtual string Serialize(InventoryType inventory) {
			return Serialize(inventory, null);
		}

		public virtual string Serialize(InventoryType inventory, ITagConverter tagConverter)
		{
			// Create root
			JSONNode root = new JSONClass();

			// Create inventory node and assign 
			root[Root] = CreateInventoryNode(inventory, tagConverter);

			// Produces compact JSON with the inventory under the single key given by Root.
			string str = root.ToString();
			return str;
		}

		/// <summary>Use the output of this method to create inventory root node.</summary>
		public virtual JSONNode CreateInventoryNode(InventoryType inventory) {
			return CreateInventoryNode(inventory, null);
		}

		/// <summary>Use the output of this method to create a json node object to use for <see cref="ItemData"/> serialization for an inventory add method.</summary>
		/// <param name="item">The read-only entry to serialize</param>
		/// <param name="tagConverter">An object to convert tag values to string representations, int values are used if null</param>
		protected virtual JSONNode CreateEntryNode(Inventory<ItemType>.ReadOnlyInventoryEntry<InventoryEntry<ItemType>> item, ITagConverter tagConverter)
		{
			JSONNode node = new JSONClass();
			node["id"] = item.ID;
			// The tag converter must map both ways consistently with StringToTag, or a round trip
			// changes tags.
			node["tag"]		= tagConverter != null ? tagConverter.TagToString(item.Tag) : item.Tag.ToString();
			node["count"]	= item.Count.ToString();
			node["min"]		= item.Min.ToString();
			node["max"]		= item.Max.ToString();

			return node;
		}

		/// <summary>Creates an inventory instance populating its values by the json node given.</summary>
		/// <param name="json">A valid json string</param>
		public virtual InventoryType Deserialize(string json) {
			return Deserialize(json, null);
		}

		/// <summary>Creates an inventory instance populating its values by the json node given.</summary>
		/// <param name="json">A valid json string</param>
		/// <param name="tagConverter">An object to parse tag values provided by string tag representations</param>
		public virtual InventoryType Deserialize(string json, ITagConverter tagConverter)
		{
			JSONNode root = SimpleJSON.JSON.Parse(json);

			// Returns null for unparsable input or when the Root key is absent, rather than
			// throwing.
			if (JsonUtil.IsNodeValid(root, new StackTrace(true).GetFrame(0).GetFileLineNumber())) {
				JSONNode node = root[Root];
				if (JsonUtil.IsNodeValid(node, new StackTrace(true).GetFrame(0).GetFileLineNumber())) {
					return CreateInventory(node, tagConverter);
				}
			}
			return null;
		}

		/// <summary>Creates an inventory instance populating its values by the json node given. Serialization key values need not be defined in the input parameter.</summary>
		public virtual InventoryType CreateInventory(JSONNode root) {
			return CreateInventory(root, null);
		}

		/// <summary>Creates an inventory instance populating its values by the json node given. Serialization key values need not be defined in the input parameter.</summary>
		/// <param name="root">A valid json node object</param>
		/// <param name="tagConverter">An object to parse tag values provided by string tag representations</param>
		public virtual InventoryType CreateInventory(JSONNode root, ITagConverter tagConverter)
		{
			InventoryType inventory = null;
			Debug.Log(root);

			// If the entries key is missing, no inventory is created and null is returned.
			JSONArray entries = root[m_entriesKey].AsArray;

			if (JsonUtil.IsNodeValid(entries, new StackTrace(true).GetFrame(0).GetFileLineNumber())) {
				inventory = new InventoryType();
				foreach (JSONNode item in entries) {
					// Duplicate ids in the JSON make AddEntry throw and abort the whole load.
					inventory.AddEntry(CreateEntry(item, tagConverter, null));
				}
			}

			return inventory;
		}

		/// <summary>Converts a json node to an entry. Deserializes a <see cref="ItemType"/> from the input node.</summary>
		/// <param name="node">A valid json node object containing serialized <see cref="ItemType"/></param>
		/// <param name="tagConverter">An object to parse tag values provided by string tag representations</param>
		/// <param name="resultHandler">A callback to incidcate if the operation succeeded and if not why</param>
		protected virtual InventoryEntry<ItemType> CreateEntry(JSONNode node, ITagConverter tagConverter, System.Action<bool,Exception> resultHandler = null)
		{
			ItemType item = CreateItem(node, tagConverter, resultHandler);
			
			// Parse min
			int minAmount = node["min"] != null ? node["min"].AsInt : 0;
			
			// Parse max, use default int max value if no max value has been specified
			int maxAmount = node["max"] != null ? node["max"].AsInt : int.MaxValue;
			// A negative max means no limit; replaced before the count is clamped to it.
			maxAmount = maxAmount < 0 ? int.MaxValue : maxAmount;
			
			// Parse count
			int itemCount = Mathf.Clamp(node["count"].AsInt, minAmount, maxAmount);
			
			InventoryEntry<ItemType> entry = new InventoryEntry<ItemType>(item, itemCount, minAmount, maxAmount);
			return entry;
		}

		/// <summary>Converts a json node to an <see cref="ItemType"/> object.</summary>
		/// <param name="node">A valid json node object containing serialized <see cref="ItemType"/></param>
		/// <param name="tagConverter">An object to parse tag values provided by string tag representations</param>
		/// <param name="resultHandler">A callback to incidcate if the operation succeeded and if not why</param>
		protected virtual ItemType CreateItem(JSONNode node, ITagConverter tagConverter = null, System.Action<bool,Exception> resultHandler = null)
		{
			// parse tag			
			int itemTag = tagConverter != null ? tagConverter.StringToTag(JsonUtil.ValidateString((string)node["tag"], string.Empty)) : node["tag"].AsInt;

			// create item data object
			// ItemType must provide a public constructor taking a string id and an int tag.
			ItemType itemData = Activator.CreateInstance(typeof(ItemType), new object[] { (string)node["id"], itemTag }) as ItemType;
			return itemData;
		}
	}
}
