using UnityEngine;
using System.Linq;
using Alvotia.Inventory;
using Alvotia.Parsing;

namespace Alvotia.Inventory 
{
	/// <summary>
	/// Adds world-position events on top of the base service; the base methods decide the stored
	/// values and return amounts.
	/// </summary>
	public class InventoryManager : WELRIVEX.InventoryManager
	{
		/// <summary>Event fired when an the inventory has been updated</summary>
		public event InventoryUpdateHandler OnInventoryUpdate;
		/// <summary>
		/// newValue carries whatever the base call returned for that operation, not necessarily the
		/// stored total.
		/// </summary>
		public delegate void InventoryUpdateHandler(string resourceID, int newValue, Vector3 transactionOrigin);



		public InventoryManager(): base()
		{
			
		}


		public override int UseItem(string inventoryID, int amount = 1)
		{
			// Routes through the overload below so that callers without a position still raise
			// OnInventoryUpdate, at the zero vector.
			return UseItem(inventoryID, amount, default(Vector3));
		}

		/// <summary>
		/// Subtracts the specified value from the user's inventory
		/// </summary>
		/// <param name="inventoryID">Inventory ID.</param>
		/// <param name="amount">Inventory value to subtract (should be a positive value).</param>
		/// <param name="transactionOrigin">World Space Coordinate where the transaction occurs.</param>
		public int UseItem(string inventoryID, int amount = 1, Vector3 transactionOrigin = default(Vector3))
		{
			// The event is fired with the base method's return value, after the base change is
			// done.
			amount = base.UseItem(inventoryID, amount);

			// We fire an event when our inventory is updated
			FireInventoryUpdateEvent (inventoryID, amount, transactionOrigin);

			return amount;
		}


		/// <summary>
		/// Sets the specified value for the user's inventory
		/// </summary>
		/// <param name="inventoryID">Inventory ID.</param>
		/// <param name="amount">Inventory value to set.</param>
		/// <param name="force_local">Deprecated. No effect.</param>
		public override void SetItem(string inventoryID, int amount, bool force_local = false)
		{
			// force_local is ignored and false is always passed on.
			base.SetItem(inventoryID, amount, false);

			// We fire an event when our inventory is updated
			FireInventoryUpdateEvent (inventoryID, amount);
		}

		/// <summary>
		/// Adds the specified value to the user's inventory
		/// </summary>
		/// <param name="inventoryID">Inventory ID.</param>
		/// <param name="amount">Inventory value to add (should be a positive value).</param>
		public override int AddItem(string inventoryID, int amount = 1)
		{
			// The default position is the zero vector, so listeners cannot tell an unknown origin
			// from a real one at the world origin.
			return AddItem(inventoryID, amount, default(Vector3));
		}

		/// <summary>
		/// Adds the specified value to the user's inventory
		/// </summary>
		/// <param name="inventoryID">Inventory ID.</param>
		/// <param name="amount">Inventory value to add (should be a positive value).</param>
		/// <param name="transactionOrigin">World Space Coordinate where the transaction occurs.</param>
		public int AddItem(string inventoryID, int amount = 1, Vector3 transactionOrigin = default(Vector3))
		{
			amount = base.AddItem(inventoryID, amount);

			// We fire an event when our inventory is updated
			FireInventoryUpdateEvent (inventoryID, amount, transactionOrigin);

			return amount;
		}

		/// <summary>
		/// Clears all inventory values. Has no effect.
		/// </summary>
		public override void ClearValues()
		{
		}

		/// <summary>
		/// Sync of current inventories with remote system. Has no effect.
		/// </summary>
		public override void SyncAllToServer()
		{
		}

		/// <summary>
		/// Sync of current inventories with local system. Has no effect.
		/// </summary>
		public override void SyncAllToClient()
		{
		}

		/// <summary>
		/// Fires the inventory update event.
		/// </summary>
		/// <param name="resourceID">Resource ID.</param>
		/// <param name="newValue">New value.</param>
		/// <param name="transactionOrigin">Transaction origin.</param>
		private void FireInventoryUpdateEvent(string resourceID, int newValue = 0, Vector3 transactionOrigin = default(Vector3))
		{
			if (OnInventoryUpdate != null)
			{
				// Invoked synchronously, so handlers run before the calling add, use or set
				// returns.
				OnInventoryUpdate(resourceID, newValue, transactionOrigin);
			}
		}
	}
}
