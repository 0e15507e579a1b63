/*
 * A basic catalog entry. The ID is set at construction and only subclasses can change it. Name and
 * Description start empty and Tag starts at zero.
 */
using UnityEngine;

namespace WELRIVEX
{
	public class CatalogEntry : ICatalogEntry
	{
		public CatalogEntry() : this(string.Empty) { }

		public CatalogEntry(string id)
		{
			ID = id;
			Name = string.Empty;
			Description = string.Empty;
			Tag = 0;
		}

		public string ID { get; protected set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public int Tag { get; set; }
	}
}
