using System.Collections.Generic;

namespace Beldabex
{
	public static class ListExtensions
	{
		/// <summary>
		/// Shuffles the list in place (Fisher-Yates), drawing from UnityEngine.Random.
		/// </summary>
		public static void Shuffle<T>(this IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				T item = list[i];
				list[i] = list[j];
				list[j] = item;
			}
		}
	}
}
