using Alvotia;
using Alvotia.Debugging;
using Alvotia.Inventory;
using UnityEngine;

namespace Beldabex.Debugging
{
	/// <summary>
	/// Debug list of every decor item in the base catalog followed by the gift catalog, with
	/// buttons to change the local player's counts.
	/// </summary>
	public class DecorInventoryManipulator : DataSource, IInventoryItemManipulatorCellListener
	{
		[SerializeField] private InfiniteScrollManager m_scroller;
		
		private DecorEntry[] m_decorBaseCatalog;
		private DecorEntry[] m_decorGiftCatalog;
		
		private Inventory<DecorItemData> m_decorInventory;
		
		[SerializeField] private int m_changeValue = 1;

		private void OnEnable()
		{
			if(m_decorBaseCatalog == null)
			{
				// The catalogs are copied only once and keep their order for indexing; later
				// catalog changes show only after the component is recreated.
				m_decorBaseCatalog = new DecorEntry[BeldabexResources.DecorBaseCatalog.Count];
				BeldabexResources.DecorBaseCatalog.Values.CopyTo(m_decorBaseCatalog, 0);
			}

			if(m_decorGiftCatalog == null)
			{
				m_decorGiftCatalog = new DecorEntry[BeldabexResources.DecorGiftCatalog.Count];
				BeldabexResources.DecorGiftCatalog.Values.CopyTo(m_decorGiftCatalog, 0);
			}
			
			m_decorInventory = Singleton<PlayerManager>.Instance.LocalPlayer.DecorInventory;

			m_scroller.ResetView();
		}
		
		#region DataSource

		/// <summary>
		/// Returns the number of cells.
		/// </summary>
		/// <value>The number of cells.</value>
		public override int NumberOfCells{
			get{
				// Cell indices first cover the base catalog, then the gift catalog, at an offset
				// of the base catalog's length.
				return m_decorBaseCatalog.Length + m_decorGiftCatalog.Length;
			}
		}

		/// <summary>
		/// Sets up the cell with the given data.
		/// </summary>
		/// <param name="cell">Cell that will be modified.</param>
		/// <param name="index">Information to be used to establish the cell.</param>
		public override void CellAtIndex (InfiniteScrollCell cell, int index)
		{
			InventoryItemManipulatorCell manipCell = cell as InventoryItemManipulatorCell;

			if(manipCell != null && index < m_decorBaseCatalog.Length + m_decorGiftCatalog.Length)
			{
				WELRIVEX.CatalogEntry entry = null;

				if(index < m_decorBaseCatalog.Length)
				{
					entry = m_decorBaseCatalog[index];
				}else
				{
					entry = m_decorGiftCatalog[index - m_decorBaseCatalog.Length];
				}

				int count = 0;
				// Items the player does not own are shown with a count of 0.
				m_decorInventory.TryGetCount(entry.ID, out count);

				manipCell.Listener = this;
				manipCell.SetData(entry.ID, count);
			}
		}

		#endregion

		#region IInventoryItemManipulatorCellListener

		/// <summary>
		/// Increment the item as specified by the index of the Cell in the GameObject pool.
		/// </summary>
		/// <param name="index">Index.</param>
		public void OnIncrement (int index)
		{
			ChangeItemValue(index, m_changeValue);
		}

		/// <summary>
		/// Decrement the item as specified by the index of the Cell in the GameObject pool.
		/// </summary>
		/// <param name="index">Index.</param>
		public void OnDecrement (int index)
		{
			ChangeItemValue(index, -m_changeValue);
		}

		#endregion

		protected void ChangeItemValue(int index, int value)
		{
			if(m_decorInventory != null && m_decorBaseCatalog != null && m_decorGiftCatalog != null)
			{
				WELRIVEX.CatalogEntry entry = null;

				if(index < m_decorBaseCatalog.Length)
				{
					entry = m_decorBaseCatalog[index];
				}else
				{
					// The index is not range-checked here; cells only pass indices from 0 to
					// NumberOfCells - 1.
					entry = m_decorGiftCatalog[index - m_decorBaseCatalog.Length];
				}

				// The count is clamped by the inventory, so decrementing from 0 does not go below
				// the minimum it enforces.
				m_decorInventory.IncrementCountAndClamp(entry.ID, value, null, true, entry.Tag);

				// Make sure we save to disk!
				Singleton<PlayerManager>.Instance.LocalPlayer.Save();

				m_scroller.RefreshView();
			}
		}
	}
}
