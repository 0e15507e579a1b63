/*
 * Holds an order layout's count of unique flowers and its range of quantities per flower, and
 * gives a readable text form of both.
 */
using UnityEngine;

namespace Beldabex
{
	public class OrderLayoutData
	{
		public int m_uniqueFlowerCount;
		public Range<int> m_quantityRange;

		public OrderLayoutData(int uniqueFlowerCount, Range<int> quantityRange)
		{
			m_uniqueFlowerCount = uniqueFlowerCount;
			m_quantityRange = quantityRange;
		}

		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder("OrderLayout: ");
			// Appending the range uses the range's own string form.
			sb.Append("Unique Flowers: ").Append(m_uniqueFlowerCount).Append(" Quantity Range: ").Append(m_quantityRange);
			return sb.ToString();
		}
	}
}
