/*
 * Keeps item counts keyed by inventory ID through a swappable data strategy, which defaults to the
 * PlayerPrefs-backed local one. Every operation first checks that a strategy is set. A missing key
 * reads as 0. Save and Load return false, and ClearValues and the sync methods have empty bodies.
 * All are virtual for subclasses to override.
 */
using UnityEngine;
using WELRIVEX;

namespace WELRIVEX
{
    public class InventoryManager
    {

        public InventoryManager()
        {
            DataStrategy = new DataStrategyLocal();
        }

        /// <summary>
        /// Can be set to null. The item methods then skip storage.
        /// </summary>
        public IDataStrategy DataStrategy
        {
            get;
            set;
        }


        public virtual bool Save()
        {
            return false;
        }

        public virtual bool Load()
        {
            return false;
        }

        bool IsDataStrategyAvailable()
        {
            if (DataStrategy == null)
            {
                return false;
            }
            return true;
        }


		public virtual void ResetItem(string inventoryID)
		{
			if (IsDataStrategyAvailable())
			{
				DataStrategy.Set(inventoryID, 0);
			}
		}

        /// <summary>
        /// Nothing stops the count going below zero: a stored 2 with amount 3 becomes -1. Without a
        /// strategy, the requested amount is returned unchanged.
        /// </summary>
        public virtual int UseItem(string inventoryID, int amount = 1)
        {
            if (IsDataStrategyAvailable())
            {
                amount = DataStrategy.Get(inventoryID, 0) - amount;
                DataStrategy.Set(inventoryID, amount);
            }
            return amount;
        }

        /// <summary>
        /// force_local is not used here.
        /// </summary>
        public virtual void SetItem(string inventoryID, int amount, bool force_local = false)
        {
            if (IsDataStrategyAvailable())
            {
                DataStrategy.Set(inventoryID, amount);
            }
        }

        /// <summary>
        /// A stored 4 plus amount 3 saves and returns 7. Without a strategy, the requested amount
        /// is returned unchanged.
        /// </summary>
        public virtual int AddItem(string inventoryID, int amount = 1)
        {
            if (IsDataStrategyAvailable())
            {
                amount += DataStrategy.Get(inventoryID, 0);
                DataStrategy.Set(inventoryID, amount);
            }
            return amount;
        }

        public virtual int GetItemAmount(string inventoryID)
        {
            int currentAmount = 0;
            if (IsDataStrategyAvailable())
            {
                currentAmount = DataStrategy.Get(inventoryID, 0);
            }
            
            return currentAmount;
        }

        public virtual void ClearValues()
        {
        }

        public virtual void SyncAllToServer()
        {
        }

        public virtual void SyncAllToClient()
        {
        }
    }
}
