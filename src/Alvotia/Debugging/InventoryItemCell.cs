/*
 * Scroll cell that shows one inventory entry's name, count and bounds as text, and takes its size
 * from its own RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Alvotia.Debugging
{
	public class InventoryItemCell : InfiniteScrollCell
	{
		[SerializeField]
		private Text m_output;


		public override Rect CellSize {
			get {
				return ((RectTransform)transform).rect;
			}
		}

		public void SetData(string name, int count, int min, int max)
		{
			// A max of int.MaxValue is printed as "int_max".
			m_output.text = string.Format("name: {0}\ncount: {1} min: {2} max: {3}", name, count, min, max == int.MaxValue ? "int_max" : max.ToString());
		}
	}
}
