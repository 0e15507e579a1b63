/*
 * A dictionary of catalog entries keyed by each entry's ID. It also has static helpers for sorting
 * entries by Name and for ordering by a boolean flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace WELRIVEX
{
	public class Catalog<EntryType> : Dictionary<string, EntryType>, ILoadable<EntryType>
		where EntryType : ICatalogEntry
	{
		public enum SortOrder
		{
			Ascending = 1,
			Descending = -1
		}

		protected const int EQUIVALENT = 0;
		protected const int HEAD_OF_LIST = 1;

		public Catalog() : base() { }

		public virtual void Add(EntryType type)
		{
			// Dictionary.Add throws ArgumentException on a duplicate ID.
			Add(type.ID, type);
		}

		/// <summary>
		/// Sorts the entries.
		/// </summary>
		public static void SortAlphabetically(ref List<EntryType> entries)
		{
			SortAlphabetically(ref entries, SortOrder.Ascending);
		}

		public static void SortAlphabetically(ref List<EntryType> entries, SortOrder sortOrder)
		{
			// The ±1 enum value flips the comparison, so Descending orders "b" before "a".
			entries.Sort((x, y) => (int)sortOrder * x.Name.CompareTo(y.Name));
		}

		/// <summary>
		/// Gives 0 when both flags match, 1 when only arg1 is true, and -1 when only arg2 is true.
		/// </summary>
		protected static void AssessEquality(bool arg1, bool arg2, out int retVal)
		{
			retVal = EQUIVALENT;

			if(arg1 != arg2)
			{
				retVal = arg1 ? HEAD_OF_LIST : -HEAD_OF_LIST;
			}
		}
	}
}
