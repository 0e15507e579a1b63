/*
 * Scroll cell that shows an item's count and name, and forwards increment and decrement presses to
 * its listener along with the cell's m_index.
 */
using UnityEngine;


namespace Alvotia.Debugging
{
	public class InventoryItemManipulatorCell : InfiniteScrollCell
	{
		public IInventoryItemManipulatorCellListener Listener;

		[SerializeField]
		private UnityEngine.UI.Text m_itemName;


		public override Rect CellSize {
			get {
				return ((RectTransform)transform).rect;
			}
		}

		public void SetData(string name, int count)
		{
			m_itemName.text = string.Format("{0} {1}", count.ToString(), name);
		}

		public void OnIncrementSelected()
		{
			// Presses are dropped while no listener is assigned.
			if(Listener != null) 
				Listener.OnIncrement(m_index);
		}

		public void OnDecrementSelected()
		{
			if(Listener != null) 
				Listener.OnDecrement(m_index);
		}
	}
}
