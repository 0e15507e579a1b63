using UnityEngine;
using System;

namespace Alvotia.Inventory
{
	/// <summary><para>Encapsulation class that wraps certain <see cref="ItemData"/> objects with inventory information. See description in <see cref="Inventory{ItemDataType}"/> class.</para>
	/// <para>Subclass this class and override appropriate virtual methods and replace any reference to the type name of this class with your subclass.</para>
	/// <para>Note: some methods may throw exceptions in special cases</para></summary>
	/// <see cref="Inventory{ItemDataType}"/>.
	public class InventoryEntry<ItemDataType> where ItemDataType : ItemData
	{
		//
		// Backing Data
		//
		private ItemDataType m_data;
		/// <summary>
		/// Count is always kept between m_min and m_max by the Count setter.
		/// </summary>
		private int m_count;
		private int m_min;
		private int m_max;

		//
		// Init
		//
		/// <summary>Default constructor. Sets null <see cref="ItemData"/>, count and min to 0 and max to Int32 max range.</summary>
		public InventoryEntry()
			:this(null, 0, 0, int.MaxValue)
		{
		}

		/// <summary>Alternate constructor. Sets count and min to 0 and max to Int32 max range.</summary>
		/// <param name="itemData">An <see cref="ItemData"/> object to refer to</param>
		public InventoryEntry(ItemDataType itemData)
			:this(itemData, 0, 0, int.MaxValue)
		{
		}

		/// <summary>Alternate constructor. Property of <see cref="InventoryEntry{ItemDataType}.Count"/> set to count parameter value, <see cref="InventoryEntry{ItemDataType}.Min"/> is 0 and <see cref="InventoryEntry{ItemDataType}.Max"/> is Int32 max range.</summary>
		/// <param name="itemData">An <see cref="ItemData"/> object to refer to</param>
		/// <param name="count">The value to initialize the entry's count to.</param>
		public InventoryEntry(ItemDataType itemData, int count)
			:this(itemData, count, 0, int.MaxValue)
		{
		}

		/// <summary>Primary constructor.</summary>
		/// <param name="itemData">An <see cref="ItemData"/> object to refer to</param>
		/// <param name="count">The value to set the entry's count to.</param>
		/// <param name="min">The entry's lower bound.</param>
		/// <param name="max">The entry's upper bound.</param>
		public InventoryEntry(ItemDataType itemData, int count, int min, int max)
		{
			m_min = min;
			m_max = max;
			Data = itemData;
			// Min and Max must be set before Count, because the setter validates against them; a
			// count outside the range throws from the constructor.
			Count = count; // Affected by Min-Max values
		}

		/// <summary>Copy constructor. This constructor is important for protection when inventory returns copies of this instance.</summary>
		public InventoryEntry(InventoryEntry<ItemDataType> copyEntry)
			:this(copyEntry.Data, copyEntry.Count, copyEntry.Min, copyEntry.Max)
		{
		}
			
		//
		// Properties
		//
		/// <summary>A clone of the item's data object. Can be used to realize GameObject prefabs from data.</summary>
		public ItemDataType Data { get; set; }

		/// <summary>The serial ID of the item who's inventory this object refers to. (i.e. This value is shortcut for data.ID). Returns empty string if no item data object assigned.</summary>
		public string ID 
		{
			// Never null while Data is present, so entries without data all share the empty id and
			// cannot be stored together.
			get 
			{ 
				string _id = string.Empty;

				if (Data != null) {
					_id = Data.ID;
				}

				return _id; 
			}
		}

		/// <summary>The item's arbitrary tag value. (i.e. This value is shortcut for data.Tag). Returns default tag value of -1 if no item data object assigned.</summary>
		public int Tag
		{
			get 
			{ 
				int _tag = -1;
				
				if (Data != null) {
					_tag = Data.Tag;
				}
				
				return _tag; 
			}
		}

		/// <summary>Count property of inventory objects.</summary>
		/// <exception cref="ArgumentOutOfRangeException">Outside the entry's Min-Max range.</exception>
		public int Count { 
			get { return m_count; }
			set { 
				string rangeIssues = string.Empty;
				// Min is checked first, so if Min is greater than Max every value is rejected.
				if (value < Min) {
					rangeIssues = string.Format("Entry's Min value \"{0}\" was exceeded.", Min);
				} else if (value > Max) {
					rangeIssues = string.Format("Entry's Max value \"{0}\" was exceeded.", Max);
				}

				if (rangeIssues.Length > 0) {
					throw new ArgumentOutOfRangeException("value", value, rangeIssues);
				}

				m_count = value;
			}
		}

		/// <summary>Highest allowed value for this inventory entry.</summary>
		public int Max {
			get { return m_max; }
		}

		/// <summary>Lowest allowed value for this inventory entry.</summary>
		public int Min {
			get { return m_min; }
		}
	}
}
