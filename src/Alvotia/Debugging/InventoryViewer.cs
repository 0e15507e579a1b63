/*
 * Scroll data source that copies the local player's resource entries each time it is enabled, then
 * feeds them by index into inventory item cells.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


namespace Alvotia.Debugging
{
	public class InventoryViewer : DataSource
	{
		[SerializeField]
		private InfiniteScrollManager m_scroller;

		private Inventory.InventoryEntry<Inventory.ItemData>[] m_entries;


		private void OnEnable()
		{
			Beldabex.PlayerManager.Instance.LocalPlayer.Resources.CopyTo(out m_entries);
			// Called after the copy so the view is reset against the fresh snapshot.
			m_scroller.ResetView();
		}

		public override int NumberOfCells
		{
			get { return m_entries.Length; }
		}

		public override void CellAtIndex(InfiniteScrollCell cell, int index)
		{
			InventoryItemCell itemCell = cell as InventoryItemCell;
			// Cells of another type, or indexes past the snapshot, are left untouched.
			if(itemCell != null && index < m_entries.Length) {
				itemCell.SetData(m_entries[index].ID, m_entries[index].Count, m_entries[index].Min, m_entries[index].Max);
			}
		}
	}
}
