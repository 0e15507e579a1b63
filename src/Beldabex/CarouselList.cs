using System.Collections.Generic;

namespace Beldabex
{
	/// <summary>
	/// A list read in an endless cycle. GetItem gives the item at the cursor; GetNextItem moves the
	/// cursor on by one, wrapping to the start after the last item, and gives the item there.
	/// </summary>
	public class CarouselList<T>
	{
		private readonly List<T> m_items = new List<T>();
		private int m_index;

		public CarouselList(int startIndex)
		{
			m_index = startIndex;
		}

		public void Add(T item)
		{
			m_items.Add(item);
		}

		public T GetItem()
		{
			return m_items[m_index % m_items.Count];
		}

		public T GetNextItem()
		{
			m_index = (m_index + 1) % m_items.Count;
			return m_items[m_index];
		}
	}
}
