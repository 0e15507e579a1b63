using UnityEngine;

namespace Alvotia.Inventory
{
	/// <summary>
	/// Object used to store an item's inventory data. Instances of this class will be (de)serialized. This class provides a standard ID field, 
	/// however in most use cases it may be useful to subclass this class to include additional serializable data fields that describe your
	/// item's inventory values.
	/// </summary>
	public class ItemData
	{
		//
		// Constants 
		//
		/// <summary>Flag indicating the <see cref="Tag"/> value is undefined.</summary>
		public const int UNDEFINED_TAG = -1; 

		//
		// init
		//
		/// <summary>
		/// Default constructor. Sets <see cref="Tag"/> value to be undefined.
		/// </summary>
		public ItemData()
			: this(string.Empty, UNDEFINED_TAG)
		{
		}
		
		/// <summary>
		/// Primary constructor. Sets <see cref="Tag"/> value to be undefined.
		/// </summary>
		/// <param name="id">The ID of the item who's inventory values this item data instance corresponds with.</param>
		public ItemData(string id)
			: this(id, UNDEFINED_TAG)
		{
		}

		//
		// Backing data members
		//
		/// <summary>The ID of the item who's inventory values this item data instance corresponds with.</summary>
		protected string m_ID = string.Empty;

		/// <summary>An arbitrary data tag associated with this ItemData data object. Exposed as public property.</summary>
		protected int m_tag = UNDEFINED_TAG;

		/// <summary>
		/// Primary constructor. Sets <see cref="Tag"/> value to desired tag value.
		/// </summary>
		/// <param name="id">The ID of the item who's inventory values this item data instance corresponds with.</param>
		/// <param name="tag">Sets the tag value of this instance.</param>
		public ItemData(string id, int tag)
		{
			// ID's setter is protected, so after construction an item's id can only be changed by
			// a subclass.
			ID = id;
			Tag = tag;
		}

		/// <summary>The copy constructor. Copies all data from another <see cref="ItemData"/> instance and uses it to populate properties for this instance.</summary>
		/// <param name="copyItem">An existing <see cref="ItemData"/> or subclass instance</param>
		public ItemData(ItemData copyItem) 
			: this(copyItem.ID, copyItem.Tag)
		{
		}

		//
		// Helpers
		//
		/// <summary>An arbitrary ID associated with this item data as a string.</summary>
		public string ID 
		{ 
			get { return m_ID; }
			// Inventories key entries by this value, so changing it on stored data leaves the
			// entry under its old key.
			protected set { m_ID = value; }
		}
		
		/// <summary>An arbitrary data tag associated with this ItemData data object.</summary>
		public int Tag
		{
			get { return m_tag; }
			// Tag is publicly settable and CopyTo filters by it live, so changing it moves an item
			// between tagged copies.
			set { m_tag = value; }
		}
	}
}
