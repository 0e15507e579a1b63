/*
 * Debug panel that lists every flower and tool catalog entry in one scrolling view and lets the
 * tester raise or lower how many of each the local player's greenhouse holds. OnEnable must run
 * first: it builds the catalog arrays and fetches the inventory, which NumberOfCells and
 * CellAtIndex then use. The scroller calls CellAtIndex for each visible row. The increment and
 * decrement callbacks go through ChangeItemValue, which clamps the new count, saves the player and
 * refreshes the view.
 */
using UnityEngine;

using Alvotia;
using Alvotia.Inventory;
using Alvotia.Debugging;
using Beldabex;

namespace Beldabex.Debugging
{
	#region Public Classes and Structures
	public class GreenhouseInventoryManipulator : DataSource, IInventoryItemManipulatorCellListener
	{
		#region Unity Methods
		void OnEnable()
		{
			// The catalogs are copied only once, on the first enable, so the row order stays fixed
			// while the object lives.
			if (m_flowerCatalog == null)
			{
				m_flowerCatalog = new FlowerEntry[BeldabexResources.FlowerCatalogue.Count];
				BeldabexResources.FlowerCatalogue.Values.CopyTo(m_flowerCatalog, 0);
			}

			if (m_toolCatalog == null)
			{
				m_toolCatalog = new ToolEntry[BeldabexResources.ToolCatalog.Count];
				BeldabexResources.ToolCatalog.Values.CopyTo(m_toolCatalog, 0);
			}

			// The inventory is fetched again on every enable, so the panel follows whichever
			// player is local at that moment.
			m_greenhouseInventory = Singleton<PlayerManager>.Instance.LocalPlayer.Greenhouse;
			m_scroller.ResetView();
		}
		#endregion

		#region Property Implementation
		#region DataSource
		/// <summary>
		/// Rows list flowers first and tools after them, so the row count is the sum of both
		/// catalog sizes.
		/// </summary>
		public override int NumberOfCells { get { return m_flowerCatalog.Length + m_toolCatalog.Length; } }
		#endregion
		#endregion

		#region Implementation
		#region DataSource
		public override void CellAtIndex(InfiniteScrollCell cell, int index)
		{
			InventoryItemManipulatorCell inventoryItemCell = cell as InventoryItemManipulatorCell;
			// Cells of another type and rows past the end are left untouched.
			if (inventoryItemCell != null && index < m_flowerCatalog.Length + m_toolCatalog.Length)
			{
				WELRIVEX.CatalogEntry entry = null;

				if (index < m_flowerCatalog.Length)
				{
					entry = m_flowerCatalog[index];
				}
				else
				{
					// Tool rows come after the flowers. With 5 flowers, row 6 maps to
					// m_toolCatalog[1].
					entry = m_toolCatalog[index - m_flowerCatalog.Length];
				}

				int count = 0;
				m_greenhouseInventory.TryGetCount(entry.ID, out count);

				// The cell reports its row index back through OnIncrement and OnDecrement.
				inventoryItemCell.Listener = this;
				inventoryItemCell.SetData(entry.ID, count);
			}
		}
		#endregion

		#region OnIncrement/OnDecrement
		public void OnIncrement(int index)
		{
			ChangeItemValue(index, m_changeValue);
		}

		public void OnDecrement(int index)
		{
			ChangeItemValue(index, -m_changeValue);
		}
		#endregion

		public void IncrementAll()
		{
			// Only flower rows are counted, so tools are not changed, and each flower gets a fixed
			// 10 rather than m_changeValue.
			var numItems = m_flowerCatalog.Length;
			for (int i = 0; i < numItems; ++i)
			{
				ChangeItemValue(i, 10);
			}
		}
		#endregion

		#region Protected Members
		/// <summary>
		/// Changes the item value.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="value">Value.</param>
		protected void ChangeItemValue(int index, int value)
		{
			// The guard skips calls that arrive before OnEnable has filled the catalogs and the
			// inventory.
			if (m_greenhouseInventory != null && m_flowerCatalog != null && m_toolCatalog != null)
			{
				WELRIVEX.CatalogEntry entry = null;

				if (index < m_flowerCatalog.Length)
				{
					entry = m_flowerCatalog[index];
				}
				else
				{
					entry = m_toolCatalog[index - m_flowerCatalog.Length];
				}

				// The count is clamped by the inventory. Each change saves the whole player at
				// once, then redraws the rows so the new counts show.
				m_greenhouseInventory.IncrementCountAndClamp(entry.ID, value, null, true, entry.Tag);
				Singleton<PlayerManager>.Instance.LocalPlayer.Save();

				m_scroller.RefreshView();
			}
		}
		#endregion

		#region Private Members
		[SerializeField]
		private InfiniteScrollManager m_scroller;
		private FlowerEntry[] m_flowerCatalog;
		private ToolEntry[] m_toolCatalog;
		private Inventory<GreenhouseItemData> m_greenhouseInventory;
		[SerializeField]
		private int m_changeValue = 1;
		#endregion
	}
	#endregion
}
