/*
 * Inventory item data for greenhouse recipes that adds a read-only purchased flag to ItemData.
 * Each constructor chains into the three-argument one, which defaults the tag to GREENHOUSE_RECIPE
 * and the flag to false.
 */
using Alvotia;
using UnityEngine;
using Alvotia.Inventory;

namespace Beldabex
{
	public class GreenhouseItemData : ItemData
	{
		public GreenhouseItemData( ref GreenhouseItemData data )
			: this(data.ID, data.Tag, data.IsPurchased)
		{
		}

		public GreenhouseItemData()
			: this(string.Empty, (int)InventoryItemTags.GREENHOUSE_RECIPE)
		{
		}

		public GreenhouseItemData( string id, int tag )
			: this(id, tag, false)
		{
		}

		public GreenhouseItemData( string id, int tag, bool isPurchased )
			: base(id, tag)
		{
			m_isPurchased = isPurchased;
		}

		public bool IsPurchased{ get { return m_isPurchased; } }
		protected bool m_isPurchased;
	}
}
