using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Alvotia.Inventory
{
	/// <summary><para>Indexed map of <see cref="InventoryEntry{ItemDataType}"/> instances, (i.e. an inventory). Maintains track of inventory counts. Any entry created by the inventory is a copy of the original prototype object.</para>
	/// <para>The inventory maintains an internal <see cref="Dictionary"/> with <see cref="System.String"/> IDs as keys and <see cref="InventoryEntry{ItemDataType}"/> as values.</para>
	/// <para>Many of the methods in the <see cref="Inventory{ItemDataType}"/> class rely on an "ID" parameter. Use an empty <see cref="System.String"/> to specify undefined or global targeting.</para>
	/// <para>The <see cref="Inventory{ItemDataType}"/> is <see cref="IEnumerable"/> and <see cref="IEnumerator"/> and will produce read-only <see cref="InventoryEntry{ItemDataType}"/> copies (type cast <see cref="ReadOnlyInventoryEntry{InventoryEntryType}"/> objects) in the order the items were added. 
	/// However technically you never directly interface with the enumerator object, only using the foreach and/or LINQ statements.</para></summary>
	public class Inventory<ItemDataType> : IEnumerator, IEnumerable, IInventory<ItemDataType> where ItemDataType : ItemData, new()
	{
		//
		// Delegates
		//
		/// <summary>Event fired when an inventory is updated. Provides ID of the updated entry, the current count of the updated entry, the increment applied and lastly a reference to the inventory instance that generated this event.</summary>
		public event ExtendedInventoryUpdatedHandler ExtendedInventoryUpdatedEvent;
		/// <summary>
		/// The increment is the new count minus the count before the change, so an overwrite that
		/// lowers a count reports a negative increment.
		/// </summary>
		public delegate void ExtendedInventoryUpdatedHandler(string id, int count, int increment, GameObject origin, Inventory<ItemDataType> inventory);

		/// <summary>Event fired when an item's inventory is updated. Provides ID of the updated entry, the current count of the updated entry and lastly a reference to the inventory instance that generated this event.</summary>
		public event InventoryUpdatedHandler InventoryUpdatedEvent;
		/// <summary>
		/// Fired after the count has already been stored, so handlers reading the inventory see the
		/// new value.
		/// </summary>
		public delegate void InventoryUpdatedHandler(string id, int count, GameObject origin, Inventory<ItemDataType> inventory);

		/// <summary>Event fired when an item's inventory is decreased to its min amount. Provides ID of the updated entry, the current count of the updated entry and lastly a reference to the inventory instance that generated this event.</summary>
		public event InventoryUpdatedHandler ItemMinReachedEvent;

		/// <summary>Event fired when an item's inventory is increased to its max amount. Provides ID of the updated entry, the current count of the updated entry and lastly a reference to the inventory instance that generated this event.</summary>
		public event InventoryUpdatedHandler ItemMaxReachedEvent;

		/// <summary>Event fired when the inventory is reset. Provides reference to the inventory instance that was reset.</summary>
		public event InventoryResetHandler InventoryResetEvent;
		/// <summary>
		/// Raised once after every entry is gone, not once per removed entry.
		/// </summary>
		public delegate void InventoryResetHandler(Inventory<ItemDataType> inventory);

		//
		// Backing data
		//
		/// <summary>Entries of this inventory keyed by item ID.</summary>
		protected Dictionary<string, InventoryEntry<ItemDataType>> m_entries = new Dictionary<string, InventoryEntry<ItemDataType>>();

		//
		// Init
		//
		/// <summary>Default constructor</summary>
		public Inventory()
		{
		}

		// Enumerator
		private int position = -1;
		// This object allows ability to obtain a reference to an inventory entry while preventing unwanted setting of that reference's values.
		private ReadOnlyInventoryEntry<InventoryEntry<ItemDataType>> m_enumEntry = new ReadOnlyInventoryEntry<InventoryEntry<ItemDataType>>();

		//
		// Helpers
		//
		// Extended IEnumerator
		object IEnumerator.Current
		{
			// The non-generic view hands out the same shared read-only wrapper, so a value kept
			// from one step changes on the next.
			get { return Current; }
		}

		/// <summary>Tool used to ensure an <see cref="Inventory{ItemDataType}"/> method is recieving a valid ID parameter.</summary>
		/// <param name="id">ID as a <see cref="System.String"/> value.</param>
		/// <returns>true if ID is valid</returns>
		/// <exception cref="ArgumentException">The specified id was invalid. The id cannot be an empty string.</exception>
		public static bool IsValidID(string id)
		{
			bool bValid = true;

			// A null id passes this check; it fails later at the dictionary lookup instead.
			if (id == string.Empty) 
			{
				bValid = false;

				// The method never returns false: an empty id always throws, so callers that
				// branch on the result only ever see true.
				throw new ArgumentException("id must not be an empty string", "id");
			}

			return bValid;
		}

		/// <summary>Return a copy of an entry with the specified ID or null if missing.</summary>
		/// <param name="id">Entry ID</param>
		/// <returns>Entry with matching ID or null if missing</returns>
		public InventoryEntry<ItemDataType> this[string id]
		{
			get { return GetEntry(id); }
			set 
			{	// Add the entry. Don't overwrite and no origin
				// Setting through the indexer never overwrites, so assigning an id that already
				// exists throws instead of replacing the entry.
				AddEntry(value); 
			} 
		}

		/// <summary>Get the inventory dictionary's count of <see cref="InventoryEntry{ItemDataType}"/> objects.</summary>
		public int EntryCount
		{
			get { return m_entries.Count; }
		}

		/// <summary>Get the combined sum of all item counts within the inventory.</summary>
		public long ItemCount
		{
			get
			{
				long totalItems = 0;

				// Simple summation loop
				foreach (KeyValuePair<string, InventoryEntry<ItemDataType>> qualifiedEntry in m_entries)
				{
					// Summed into a long because many entries near int.MaxValue would overflow an
					// int total.
					totalItems += qualifiedEntry.Value.Count;
				}

				return totalItems;
			}
		}

		//
		// Methods
		//
		/// <summary>Returns true if an inventory entry with the specified ID already exists on this <see cref="Inventory{ItemDataType}"/> instance.</summary>
		/// <param name="id">An entry ID</param>
		/// <returns>true if an entry with specified ID exists, false otherwise</returns>
		public virtual bool Contains(string id)
		{
			return m_entries.ContainsKey(id);
		}

		/// <summary>Adds an entry to this inventory. Throws an exception if the entry's prototype already exists, unless overwrite is true. New entries will be copies of the prototype entry.</summary>
		/// <param name="entry">The <see cref="InventoryEntry{ItemDataType}"/> to add to the inventory</param>
		/// <param name="overwrite">Specify a value of true if existing entries should be overwritten by prototype</param>
		/// <exception cref="ArgumentException">If overwrite is false and entry prototype already exists within inventory</exception>
		public virtual void AddEntry(InventoryEntry<ItemDataType> entry, bool overwrite = false, GameObject origin = null)
		{
			bool bSuccess = TryAddEntry(entry, overwrite, origin);

			if (!bSuccess) {
				throw CreateItemExistsException(entry.ID, "item.ID");
			}
		}

		/// <summary>Adds an entry to this inventory. Returns false without performing operation if the entry's prototype already exists, unless overwrite is true. New entries will be copies of the prototype entry.</summary>
		/// <param name="entry">The <see cref="InventoryEntry{ItemDataType}"/> to add to the inventory</param>
		/// <param name="overwrite">Specify a value of true if existing entries should be overwritten by prototype</param>
		/// <returns>true if an existing entry was either created or overwritten. False if no operation performed</returns>
		public virtual bool TryAddEntry(InventoryEntry<ItemDataType> entry, bool overwrite = false, GameObject origin = null)
		{
			bool bSuccess = false;

			// With overwrite set, an existing entry is replaced wholesale, including its Min and
			// Max, not merged with it.
			if ( overwrite || !m_entries.ContainsKey(entry.ID) )
			{
				// The stored entry is a new object, so later changes made to the caller's
				// prototype do not reach the inventory.
				InventoryEntry<ItemDataType> entryCopy = CreateEntryFromPrototype(entry);

				int previousCount = 0;
				if (m_entries.ContainsKey(entryCopy.ID))
				{
					// Read before the replacement so the extended event can report the change; for
					// a brand new entry the increment equals its full count.
					previousCount = m_entries[entryCopy.ID].Count;
				}
				m_entries[entryCopy.ID] = entryCopy;

				// Send events out
				FireInventoryUpdatedEvent(entryCopy.ID, entryCopy.Count, origin);
				FireExtendedInventoryUpdatedEvent(entryCopy.ID, entryCopy.Count, entryCopy.Count - previousCount, origin);

				bSuccess = true;
			}

			return bSuccess;
		}

		/// <summary>Removes an existing entry with the specified ID. Returns true if an entry was found and removed, false if the specified ID was not found in this inventory.</summary>
		/// <param name="id">The <see cref="ItemData.ID"/> of the entry to remove.</param>
		/// <returns>true if the corresponding entry was found and removed, false otherwise.</returns>
		public virtual bool RemoveEntry(string id)
		{
			// No update or reset event is raised here, so listeners are not told about a single
			// removal.
			return m_entries.Remove(id);
		}

		/// <summary>Removes (i.e. clears) all entries in the inventory dictionary, emptying the inventory.</summary>
		public virtual void RemoveAll()
		{
			string[] toRemove = new string[m_entries.Count];
			// Keys are copied first because removing from the dictionary while enumerating its
			// Keys would invalidate the enumeration.
			m_entries.Keys.CopyTo(toRemove, 0);

			foreach (string removeID in toRemove)
			{
				RemoveEntry(removeID);
			}

			FireInventoryResetEvent();
		}

		/// <summary>Returns the count associated with the specified item ID. Entry with specified ID must exist on this inventory, otherwise returns 0.</summary>
		/// <param name="id">The item ID to get count for</param>
		/// <returns>The count associated with specified ID.</returns>
		/// <exception cref="ArgumentException">Entry with specified ID does not exist on this inventory.</exception>
		public virtual int GetCount(string id)
		{
			int count = 0;
			if (!TryGetCount(id, out count)) {
				// Missing ids throw here; use TryGetCount to get 0 without an exception.
				throw CreateEntryMissingException(id, "id");
			}

			return count;
		}

		/// <summary>Returns whether count request was successful through the out count parameter associated with specified item ID. Entry with specified ID must exist on this inventory.</summary>
		/// <param name="id">The item ID to get count for</param>
		/// <param name="out_count">The count associated with specified ID</param>
		/// <returns>True if the count was found and placed in out_count parameter. False if item could not be found.</returns>
		public virtual bool TryGetCount(string id, out int out_count)
		{
			out_count = 0;

			InventoryEntry<ItemDataType> entry = null;
			bool bSuccess = m_entries.TryGetValue(id, out entry);
			if (bSuccess) {
				out_count = entry.Count;
			}

			return bSuccess;
		}

		/// <summary>Returns the min value associated with the specified item ID. Entry with specified ID must exist on this inventory, otherwise returns 0.</summary>
		/// <param name="id">The item ID to get count for</param>
		/// <returns>The min count associated with specified ID.</returns>
		/// <exception cref="ArgumentException">Entry with specified ID does not exist on this inventory.</exception>
		public virtual int GetMin(string id)
		{
			int min = 0;
			if (!TryGetMin(id, out min)) {
				throw CreateEntryMissingException(id, "id");
			}

			return min;
		}
		
		/// <summary>Returns whether min count request was successful through the out min parameter associated with specified item ID. Entry with specified ID must exist on this inventory.</summary>
		/// <param name="id">The item ID to get count for</param>
		/// <param name="out_min">The min count associated with specified ID</param>
		/// <returns>True if the min count was found and placed in out_min parameter. False if item could not be found.</returns>
		public virtual bool TryGetMin(string id, out int out_min)
		{
			out_min = 0;
			
			InventoryEntry<ItemDataType> entry = null;
			bool bSuccess = m_entries.TryGetValue(id, out entry);
			if (bSuccess) {
				out_min = entry.Min;
			}
			
			return bSuccess;
		}
		
		/// <summary>Returns the max count associated with the specified item ID. Entry with specified ID must exist on this inventory, otherwise returns 0.</summary>
		/// <param name="id">The item ID to get count for</param>
		/// <returns>The max count associated with specified ID.</returns>
		/// <exception cref="ArgumentException">Entry with specified ID does not exist on this inventory.</exception>
		public virtual int GetMax(string id)
		{
			int max = 0;
			if (!TryGetMax(id, out max)) {
				throw CreateEntryMissingException(id, "id");
			}
		
			return max;
		}

		/// <summary>Returns whether max count request was successful through the out max parameter associated with specified item ID. Entry with specified ID must exist on this inventory.</summary>
		/// <param name="id">The item ID to get count for</param>
		/// <param name="out_max">The max count associated with specified ID</param>
		/// <returns>True if the max count was found and placed in out_max parameter. False if item could not be found.</returns>
		public virtual bool TryGetMax(string id, out int out_max)
		{
			out_max = 0;
			
			InventoryEntry<ItemDataType> entry = null;
			bool bSuccess = m_entries.TryGetValue(id, out entry);
			if (bSuccess) {
				out_max = entry.Max;
			}
			
			return bSuccess;
		}

		/// <summary>Searches for an entry with the specified item ID. Entry must exist on this inventory or this method has no effect.</summary>
		/// <param name="id">The item ID to get accompanying <see cref="ItemData"/> for</param>
		/// <returns>The corresponding <see cref="ItemData"/> object if the entry could be found, null otherwise.</returns>
		public ItemDataType GetItemData(string id)
		{
			InventoryEntry<ItemDataType> entry;
			// Unlike GetEntry, an empty id is not rejected here and simply yields null.
			m_entries.TryGetValue(id, out entry);
			
			ItemDataType data = null;
			if (entry != null) {
				data = entry.Data;
			}
			
			return data;
		}

		/// <summary>Searches for an entry with the specified item ID. Entry must exist on this inventory or this method returns null.</summary>
		/// <param name="id">The item ID to get accompanying <see cref="InventoryEntry{ItemDataType}"/> copy for</param>
		/// <returns>The corresponding <see cref="InventoryEntry{ItemDataType}"/> object if the entry could be found, null otherwise.</returns>
		public InventoryEntry<ItemDataType> GetEntry(string id)
		{
			InventoryEntry<ItemDataType> entry = null;

			if (IsValidID(id)) 
			{
				m_entries.TryGetValue(id, out entry);

				if (entry != null)
				{
					// Callers get a copy, so changing its Count does not change the stored entry;
					// the ItemData reference itself is shared.
					entry = CreateEntryFromPrototype(entry);
				}
			}

			return entry;
		}
		
		/// <summary>Increments the count associated with ID specified entry by count specified. If createMissingEntry is true a new entry associated with this ID is created, otherwise throws exception.</summary>
		/// <param name="id">Entry ID to increment count for.</param>
		/// <param name="count">Positive or negative value to modify count by.</param>
		/// <param name="origin">The origin of the count increment (i.e. see Event origins for <see cref="ItemMaxReachedEvent"/> and <see cref="ItemMinReachedEvent"/>, usualy a "seller" or "buyer"/"use case" object).</param>
		/// <param name="createMissingEntry">Whether to create missing entries automatically, default value is true.</param>
		/// <param name="missingEntryTag">Optional tag to use for newly created missing entries</param>
		/// <returns>Updated count value.</returns>
		/// <exception cref="ArgumentOutOfRangeException">When attempting to increase an entry beyond a signed 32-bit integer value</exception>
		/// <exception cref="ArgumentException">Specified entry does not exist in this inventory and createMissingEntry is False.</exception>
		public virtual int IncrementCount(string id, int count, GameObject origin = null, bool createMissingEntry = true, int missingEntryTag = -1)
		{
			int updatedCount = 0;

			if (IsValidID(id)) 
			{
				InventoryEntry<ItemDataType> entryToUpdate;
				m_entries.TryGetValue(id, out entryToUpdate);

				// Found an existing entry 
				if (entryToUpdate != null)
				{
					// Exception for out of range is objected by design
					try {
						// checked turns int overflow into an exception; for example int.MaxValue -
						// 1 plus 5 overflows and is clamped to int.MaxValue.
						updatedCount = checked(entryToUpdate.Count + count);
					}
					catch (System.OverflowException overflowEx) {
						updatedCount = count < 0 ? int.MinValue : int.MaxValue;
						// Only the int limits are applied here, not the entry's Min and Max, so
						// SetCount below can still throw out of range.
						Debug.LogFormat("Inventory.Increment: {0} - clamping value to {1} int value", overflowEx.Message, count < 0 ? "Min" : "Max");
					}
					finally {
						// On exception attempt to clamp the value to min or max value
						SetCount(entryToUpdate, updatedCount, origin);
					}
				} 
				// Entry does not exist
				else if (createMissingEntry) {
					// Auto-created entries start at 0 with range 0 to int.MaxValue, so a negative
					// first increment throws out of range.
					AddEntry(CreateDefaultEntry(CreateDefaultItemData(id, missingEntryTag), 0, 0, int.MaxValue));
					// After the AddEntry above the entry exists, so this recursion goes through
					// the existing-entry branch exactly once.
					updatedCount = IncrementCount(id, count, origin);
				}
				else {
					throw CreateEntryMissingException(id, "id");
				}
			}

			return updatedCount;
		}

		/// <summary>Increments the count associated with specified ID and clamps the value to its min and max. For non-existing entries this method will either throw an exception or add the entry automatically based on the createMissingEntry parameter below.</summary>
		/// <param name="id">An entry ID to change count for</param>
		/// <param name="count">Positive or negative value to modify count by</param>
		/// <param name="origin">The origin of the count increment</param>
		/// <param name="createMissingEntry">If true a missing entry will be created</param>
		/// <returns>The updated count associated with the specified item ID.</returns>
		/// <exception cref="ArgumentException">Entry with specified ID does not exist on this inventory.</exception>
		public int IncrementCountAndClamp(string id, int count, GameObject origin = null, bool createMissingEntry = true, int missingEntryTag = -1)
		{
			int updatedCount = 0;
			
			// The indexer returns a copy and throws on an empty id; the copy is only used to read
			// Count, Min and Max.
			InventoryEntry<ItemDataType> entryToUpdate = this[id];

			// Found an existing entry 
			if (entryToUpdate != null)
			{
				// The plain sum can overflow before clamping; for example count 1 at Max
				// int.MaxValue wraps negative and clamps to Min.
				updatedCount = CommonUtils.ClampInt(entryToUpdate.Count + count, entryToUpdate.Min, entryToUpdate.Max);
				SetCount(id, updatedCount, origin, createMissingEntry, missingEntryTag);
			}
			// Entry does not exist, use IncrementCount implementation
			else if (createMissingEntry) {
				// With createMissingEntry false and no entry, nothing happens and 0 is returned,
				// unlike IncrementCount which throws.
				updatedCount = IncrementCount(id, CommonUtils.ClampInt(count, 0, int.MaxValue), origin, createMissingEntry, missingEntryTag);
			}

			return updatedCount;
		}

		/// <summary>Sets the specified item ID count to the specified count. If createMissingEntry is true missing entries will be added, otherwise method has no effect and will throw exception instead.</summary>
		/// <param name="id">The ID of the item count to change</param>
		/// <param name="count">The amount to change the inventory count to (i.e. replace existing count)</param>
		/// <param name="origin">The origin of the count change</param>
		/// <param name="createMissingEntry">Creates and automatically adds a missing entry if true, otherwise method throws exception</param>
		/// <param name="missingEntryTag">Optional tag to use for newly created missing entries</param>
		/// <exception cref="ArgumentOutOfRangeException">Outside the entry's Min-Max range.</exception>
		/// <exception cref="ArgumentException">Entry with the specified id does not exist and createMissingEntry is false.</exception>
		public virtual void SetCount(string id, int count, GameObject origin = null, bool createMissingEntry = true, int missingEntryTag = -1) 
		{
			if (IsValidID(id)) 
			{
				InventoryEntry<ItemDataType> entryToUpdate;
				m_entries.TryGetValue(id, out entryToUpdate);

				// Found an existing entry
				if (entryToUpdate != null) {
					// Out-of-range counts throw from the entry's Count setter, leaving the count
					// and events unchanged.
					SetCount(entryToUpdate, count, origin);
				}
				// Entry does not exist, create entered value
				else if (createMissingEntry) {
					// Creating the entry fires update events with count 0 before the requested
					// count is applied.
					AddEntry(CreateDefaultEntry(CreateDefaultItemData(id, missingEntryTag), 0, 0, int.MaxValue));
					SetCount(id, count, origin);
				}
				// Error
				else {
					throw CreateEntryMissingException(id, "id");
				}
			}
		}

		/// <summary>Sets the specified item ID count to the specified count. If createMissingEntry is true missing entries will be added and clamped to 0-Max, otherwise method has no effect and will throw exception instead.</summary>
		/// <param name="id">The ID of the item count to change</param>
		/// <param name="count">The amount to change the inventory count to (i.e. replace existing count)</param>
		/// <param name="origin">The origin of the count change</param>
		/// <param name="createMissingEntry">Creates and automatically adds a missing entry if true, otherwise method throws exception</param>
		/// <param name="missingEntryTag">Optional tag to use for newly created missing entries</param>
		private void SetCountAndClamp(string id, int count, GameObject origin = null, bool createMissingEntry = true, int missingEntryTag = -1) 
		{
			try {
				SetCount(id, count, origin, createMissingEntry, missingEntryTag);
			}
			// Out of range counts are clamped to the entry's Min and Max
			catch (ArgumentOutOfRangeException) {
				// Reached only when the first SetCount threw for range, which requires the entry
				// to exist already.
				InventoryEntry<ItemDataType> entryToUpdate = this[id];
				
				// Only existing entries are clamped
				if (entryToUpdate != null) {
					SetCount(id, CommonUtils.ClampInt(count, entryToUpdate.Min, entryToUpdate.Max), origin, createMissingEntry, missingEntryTag);
				}
			}
		}

		/// <summary>Sets the specified entry count to count specified. Fires <see cref="InventoryUpdatedEvent"/> and <see cref="ItemMaxReachedEvent"/>/<see cref="ItemMinReachedEvent"/>.</summary>
		/// <param name="entry">Entry to set count of.</param>
		/// <param name="count">The value to set the entry's count to.</param>
		/// <param name="origin">The origin of the count change</param>
		/// <exception cref="ArgumentOutOfRangeException">Outside the entry's Min-Max range.</exception>
		/// <exception cref="ArgumentException">Entry with the entry with the specified id does not exist.</exception>
		protected virtual void SetCount(InventoryEntry<ItemDataType> entry, int count, GameObject origin = null)
		{
			if (entry != null) 
			{
				int previousCount = entry.Count;
				// Throws ArgumentOutOfRangeException before any event if count lies outside Min to
				// Max.
				entry.Count = count;

				// Fire counting events
				if ( entry.Count == entry.Max && previousCount < entry.Max) {
					FireItemMaxReachedEvent(entry.ID, entry.Count, origin);
				} else if ( entry.Count == entry.Min && previousCount > entry.Min ) {
					FireItemMinReachedEvent(entry.ID, entry.Count, origin);
				}

				// If the count changed fire origianl update event (i.e. may or may not be a min/max event)
				if ( entry.Count != previousCount )
				{
					FireInventoryUpdatedEvent(entry.ID, entry.Count, origin);

					FireExtendedInventoryUpdatedEvent(entry.ID, entry.Count, entry.Count - previousCount, origin);
				}
			}
			else {
				// Here entry is null, so reading entry.ID throws NullReferenceException instead of
				// the intended ArgumentException.
				throw CreateEntryMissingException(entry.ID, "id");
			}
		}
		
		/// <summary>Copies this inventory's entires or a tagged subgroup to an array parameter.</summary>
		/// <param name="array">Array object that will contain the entry copies</param>
		public void CopyTo(out InventoryEntry<ItemDataType>[] array, int tag)
		{
			// A tag of -1 selects every entry; any other value keeps only entries whose data tag
			// matches.
			var tagged = from entry in m_entries where tag != -1 ? entry.Value.Data.Tag == tag : true select entry.Value;

			array = new InventoryEntry<ItemDataType>[tagged.Count()];

			int i = 0;
			foreach (InventoryEntry<ItemDataType> entry in tagged)
			{
				// Each array element is a separate copy, so editing the array does not touch the
				// inventory.
				array[i] = CreateEntryFromPrototype(entry);
				i++;
			}
		}

		/// <summary>Copies this inventory's entires to an array parameter.</summary>
		/// <param name="array">Array object that will contain the entry copies</param>
		public void CopyTo(out InventoryEntry<ItemDataType>[] array)
		{
			CopyTo(out array, -1);
		}

		//
		// Utility "Factory" Methods
		//
		/// <summary>Tool used to generate new <see cref="InventoryEntry{ItemDataType}"/> objects based on a prototype object. Useful for custom implementations that require specifiec <see cref="InventoryEntry{ItemDataType}"/> subclasses.</summary>
		/// <param name="prototype">An <see cref="InventoryEntry{ItemDataType}"/> that will create the new object instance</param>
		/// <returns>A new object modeled off of the prototype given.</returns>
		protected virtual InventoryEntry<ItemDataType> CreateEntryFromPrototype(InventoryEntry<ItemDataType> prototype)
		{
			// Copies the counts and limits but reuses the same ItemData object rather than cloning
			// it.
			InventoryEntry<ItemDataType> entry = CreateDefaultEntry(prototype.Data, prototype.Count, prototype.Min, prototype.Max);
			return entry;
		}

		/// <summary>Tool used to generate new <see cref="InventoryEntry{ItemDataType}"/> objects based on a prototype object. Useful for custom implementations that require specifiec <see cref="InventoryEntry{ItemDataType}"/> subclasses.</summary>
		/// <param name="itemData">An <see cref="ItemData"/> object to refer to</param>
		/// <param name="count">The value to set the entry's count to.</param>
		/// <param name="min">The entry's lower bound.</param>
		/// <param name="max">The entry's upper bound.</param>
		/// <returns>A new <see cref="InventoryEntry{ItemDataType}"/> object generated with default constructor.</returns>
		protected virtual InventoryEntry<ItemDataType> CreateDefaultEntry(ItemDataType itemData, int count, int min, int max) 
		{
			// Created by reflection, so the type must keep a public constructor taking data,
			// count, min and max in that order.
			InventoryEntry<ItemDataType> entry = Activator.CreateInstance(typeof(InventoryEntry<ItemDataType>), new object[] { itemData, count, min, max }) as InventoryEntry<ItemDataType>;
			return entry;
		}

		/// <summary>Tool used to generate new <see cref="ItemData"/> objects base on a string ID value. Useful for custom implementations that require specifiec <see cref="ItemData"/> subclasses.</summary>
		/// <param name="id">String ID to use when generating the new <see cref="ItemData"/> object.</param>
		/// <returns>A new <see cref="ItemData"/> object generated with the string constructor.</returns>
		protected virtual ItemDataType CreateDefaultItemData(string id, int tag) 
		{
			// ItemDataType must provide a public constructor taking a string id and an int tag, or
			// this throws at runtime.
			ItemDataType itemData = Activator.CreateInstance(typeof(ItemDataType), new object[] { id, tag }) as ItemDataType;
			return itemData;
		}

		protected ArgumentException CreateEntryMissingException(string id, string paramName)
		{
			return new ArgumentException(string.Format("Entry with ID {0} does not exist in this inventory", id), paramName);
		}

		protected ArgumentException CreateItemExistsException(string id, string paramName)
		{
			return new ArgumentException(string.Format("Entry with ID {0} already exists in this inventory", id), paramName);
		}

		//
		// Private Event Utilities
		//
		protected void FireExtendedInventoryUpdatedEvent(string id, int count, int inc, GameObject origin)
		{
			if (ExtendedInventoryUpdatedEvent != null)
			{
				// Handlers run synchronously inside the count change, before the changing method
				// returns.
				ExtendedInventoryUpdatedEvent(id, count, inc, origin, this);
			}
		}

		protected void FireInventoryUpdatedEvent(string id, int count, GameObject origin)
		{
			if (InventoryUpdatedEvent != null)
			{
				InventoryUpdatedEvent(id, count, origin, this);
			}
		}

		protected void FireItemMaxReachedEvent(string id, int count, GameObject origin)
		{
			if (ItemMaxReachedEvent != null)
			{
				ItemMaxReachedEvent(id, count, origin, this);
			}
		}
		
		protected void FireItemMinReachedEvent(string id, int count, GameObject origin)
		{
			if (ItemMinReachedEvent != null)
			{
				ItemMinReachedEvent(id, count, origin, this);
			}
		}

		protected void FireInventoryResetEvent()
		{
			if (InventoryResetEvent != null) 
			{
				InventoryResetEvent(this);
			}
		}

		//
		// IEnumerable & IEnumerator Implementation
		//
		/// <summary>Gets an enumerator object for look through this instance.</summary>
		/// <returns>A new IEnumerator object for walking through this instance's items.</returns>
		public IEnumerator GetEnumerator()
		{
			// Each call walks the entries with its own index, so nested or overlapping foreach
			// loops over one instance do not disturb each other.
			Reset(); // Reset the position counter each time the enumerator object is requested
			for (int i = 0; i < m_entries.Count; i++)
			{
				ReadOnlyInventoryEntry<InventoryEntry<ItemDataType>> readOnlyEntry = new ReadOnlyInventoryEntry<InventoryEntry<ItemDataType>>();
				readOnlyEntry.SetEntry(m_entries.Values.ElementAt(i));
				yield return readOnlyEntry;
			}
		}

		/// <summary>Advances the <see cref="Inventory{ItemDataType}"/> enumerator to the next element of the collection.</summary>
		/// <returns>True of the enumerator successfully advanced to the next element, false if the enumerator reached the end of the collection.</returns>
		public bool MoveNext() //Inform that there are more values
		{
			position++;
			// Adding or removing entries during enumeration is not detected and can skip or repeat
			// items.
			return (position < m_entries.Count);
		}

		/// <summary>Sets the <see cref="Inventory{ItemDataType}"/> enumerator to its initial position, which is before the first element in the collection.</summary>
		public void Reset() // Reset position to start
		{
			position = -1;
		}	

		/// <summary>Gets the element in the collection at the current position of the <see cref="Inventory{ItemDataType}"/> Enumerator.</summary>
		public ReadOnlyInventoryEntry<InventoryEntry<ItemDataType>> Current
		{
			get // Get the value at current position
			{
				try
				{
					// ElementAt on the dictionary values walks from the start each time, so a full
					// enumeration is quadratic in the entry count. Dictionary order is in practice
					// insertion order only while nothing has been removed.
					m_enumEntry.SetEntry(m_entries.Values.ElementAt(position));
					return m_enumEntry;
				}
				catch (IndexOutOfRangeException)
				{
					// ElementAt reports a bad index with ArgumentOutOfRangeException, not
					// IndexOutOfRangeException, so reading Current out of range is not converted
					// by this catch.
					throw new InvalidOperationException();
				}
			}
		}

		//
		// ReadOnlyInventoryEntry class -- exposes read only methods, but adds type-cast possibilities
		//
		/// <summary>Class used for type casting Enumerable object. This class restricts methods otherwise exposed on copied <see cref="InventoryEntry{ItemDataType}"/> objects. Particulary the <see cref="Count"/> value. This was done because it was not required to give actual <see cref="InventoryEntry{ItemDataType}"/> objects., 
		/// and the data is passed around by "Value" and not "Reference."</summary>
		public class ReadOnlyInventoryEntry<InventoryEntryType> where InventoryEntryType : InventoryEntry<ItemDataType>
		{
			//
			// Backing classes
			//
			/// <summary>Backing <see cref="InventoryEntry{ItemDataType}"/> object.</summary>
			private InventoryEntryType m_entry;

			//
			// Init
			//
			/// <summary>Default constructor</summary>
			public ReadOnlyInventoryEntry()
			{
			}

			/// <summary>Sets the backing <see cref="InventoryEntry{ItemDataType}"/> object</summary>
			/// <param name="entry"></param>
			public void SetEntry(InventoryEntryType entry)
			{
				// The wrapper points at the live stored entry, not a copy, so its values change if
				// the inventory changes later.
				m_entry = entry;
			}

			//
			// Helpers
			//
			/// <summary>The <see cref="ItemData.ID"/> property of this <see cref="InventoryEntry{ItemDataType}"/> object.</summary>
			public string ID
			{
				get { return m_entry.ID; }
			}
			
			/// <summary>The <see cref="ItemData.Tag"/> property of this <see cref="InventoryEntry{ItemDataType}"/> object.</summary>
			public int Tag
			{
				get { return m_entry.Tag; }
			}
			
			/// <summary>The <see cref="InventoryEntry{ItemDataType}.Min"/> property of this <see cref="InventoryEntry{ItemDataType}"/> object.</summary>
			public int Min
			{
				get { return m_entry.Min; }
			}
			
			/// <summary>The <see cref="InventoryEntry{ItemDataType}.Max"/> property of this <see cref="InventoryEntry{ItemDataType}"/> object.</summary>
			public int Max
			{
				get { return m_entry.Max; }
			}
			
			/// <summary>The <see cref="InventoryEntry{ItemDataType}.Count"/> property of this <see cref="InventoryEntry{ItemDataType}"/> object. This property is read-only wrappper method.</summary>
			public int Count
			{
				get { return m_entry.Count; }
			}

			/// <summary>The <see cref="InventoryEntry{ItemDataType}.Data"/> property of this <see cref="InventoryEntry{ItemDataType}"/> object.</summary>
			public ItemDataType Data
			{
				get { return m_entry.Data; }
			}
		}
	}
}
