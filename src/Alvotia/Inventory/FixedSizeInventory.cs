using System;
using UnityEngine;
using Alvotia.Generic;

namespace Alvotia.Inventory
{
    /// <summary>
    /// Adds a maximum item count on top of Inventory; the limit is only enforced when
    /// IsHardSizeLimit is true.
    /// </summary>
    public class FixedSizeInventory<ItemDataType> : Inventory<ItemDataType>, IFixedSizeInventory<ItemDataType> where ItemDataType : ItemData, new()
    {
        // This delegate enables asynchronous calls for handling inventory change events.
        public delegate void InventoryChangedSizeHandler(long size, FixedSizeInventory<ItemDataType> inventory);

        // This event is fired anytime the size of the inventory changes.
        public event InventoryChangedSizeHandler InventoryChangedSizeEvent;

        // The DEFAULT_SIZE is long.MaxValue, which means an effectively unlimited max size.
        public const long DEFAULT_SIZE = long.MaxValue;

        /// <summary>
        /// long.MaxValue acts as "no limit", matching DEFAULT_SIZE.
        /// </summary>
        protected long m_size = long.MaxValue;

        // Constructor
        public FixedSizeInventory() : this(long.MaxValue) {}
        public FixedSizeInventory(long size)
        {
            m_size = size;
        }

        // Properties
        //---------------------

        // The max size of the inventory
        public long Size
        {
            get
            {
                return m_size;
            }
        }

        /// <summary>
        /// If true, the max size is enforced when items are added or counts are changed.
        /// </summary>
        /// <value><c>true</c> if is hard size limit; otherwise, <c>false</c>.</value>
        public bool IsHardSizeLimit { get; set; }


        // Methods
        //---------------------	

        public override void AddEntry(InventoryEntry<ItemDataType> entry, bool overwrite = false, GameObject origin = default(GameObject))
        {
            try
            {
                // With a soft limit the entry is added even if it exceeds Size; only a hard limit
                // rejects it. The origin argument is not passed on to the base call.
                if (!IsHardSizeLimit || WillFit(entry.Count))
                {
                    base.AddEntry(entry, overwrite);
                }
                else
                {
                    throw CreateItemsCannotFitException(entry.Count, "entry.Count");
                }
            }
            catch (System.ArgumentException)
            {
                // Rethrows with the original stack, so a size rejection and any argument error
                // from the base call reach the caller unchanged.
                throw;
            }
        }

	    public override bool TryAddEntry(InventoryEntry<ItemDataType> entry, bool overwrite = false, GameObject origin = default(GameObject))
	    {
	        bool isSuccessful = false;
	        
            // Returns false instead of throwing when the hard limit would be exceeded.
            if (!IsHardSizeLimit || WillFit(entry.Count))
	        {
	            isSuccessful = base.TryAddEntry(entry, overwrite);
	        }

            return isSuccessful;
        }

        // Use this method to change the size of the inventory. 
        public void SetSize(long size)
        {
            if (size != m_size)
            {
                // Growing is always allowed; shrinking under a hard limit only succeeds while the
                // current item count still fits. Example: with 8 items and a hard limit,
                // SetSize(5) throws but SetSize(8) succeeds.
                if (size > m_size || ItemCount <= size || !IsHardSizeLimit)
                {
                    m_size = size;
                    // Fired only when the size actually changes; setting the same size is a no-op.
                    FireInventoryChangedSizeEvent();
                }
                else
                {
                    throw CreateSizeChangeFailedException(size, ItemCount, "size");
                }
            }
        }
	    
        protected override void SetCount(InventoryEntry<ItemDataType> entry, int count, GameObject origin = null)
        {
            if (entry != null)
            {
                // The new count replaces the entry's old count, so only the difference is added.
                if (!IsHardSizeLimit || WillFit(count - entry.Count))
                {
                    base.SetCount(entry, count, origin);
                }
                else
                {
                    throw CreateItemsCannotFitException(count, "count");
                }
            }
            else
            {
                throw CreateEntryMissingException(entry.ID, "id");
            }
        }

        // Returns whether the indicated number of items will fit in the set size limit of the inventory.
        public virtual bool WillFit(int itemsToAdd)
        {
            // Return true if the items being added will fit
            return (ItemCount + itemsToAdd) <= m_size;
        }


        // Utility methods
        //-------------------------
        protected void FireInventoryChangedSizeEvent()
        {
            if (InventoryChangedSizeEvent != null)
            {
                InventoryChangedSizeEvent(m_size, this);
            }
        }

        protected ArgumentException CreateSizeChangeFailedException(long size, long itemCount, string paramName)
        {
            return new ArgumentException(string.Format("Size could not be set to {0} because the current itemCount is {1}", size, itemCount), paramName);
        }

        protected ArgumentException CreateItemsCannotFitException(int itemsToAdd, string paramName)
        {
            // The message reports the free space as Size minus ItemCount. Example: Size 10 with 7
            // items reports 3 spots available.
            return new ArgumentOutOfRangeException(paramName, itemsToAdd, string.Format("{0} items could not be added to inventory of size {1}, only {2} spots available", itemsToAdd, m_size, (m_size - ItemCount)));
        }
	}
}
