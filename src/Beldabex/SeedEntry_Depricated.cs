/*
 * Catalogue entry holding a seed's five stats, its value and a terrain mask. The seed loader fills
 * it, and the list views read it.
 */
using Alvotia.Cataloging;
using UnityEngine;

namespace Beldabex
{
	/// <summary>
	///  This is for the aquatic & Terrestrial seed entry. 
	/// </summary>
	public class SeedEntry_Depricated : WELRIVEX.CatalogEntry 
	{
		/// <summary>
		/// Satisfies the new() constraint of the generic loader, with an empty ID.
		/// </summary>
		public SeedEntry_Depricated() : base(string.Empty)
		{ }
		
		public SeedEntry_Depricated(string id) : base(id)
		{
			Fragrance	= 0;
			Brilliance  = 0;
			Presence    = 0;
			Longevity	= 0;
			Rarity		= 0;
			
			Value = 0;
			TerrainType = Terrain.Undefined;
		}
		
		public int Fragrance { get; set; }
		public int Brilliance { get; set; }
		public int Presence { get; set; }
		public int Longevity { get; set; }
		public int Rarity { get; set; }

		public int Value { get; set; }
		
		public Terrain TerrainType { get; set; }
		
		/// <summary>
		/// This order fixes the int the sort callback receives, so Rarity is 4.
		/// </summary>
		public enum Stat
		{
			Undefined = -1,
			Fragrance,
			Brilliance,
			Presence,
			Longevity,
			Rarity
		}
		
		/// <summary>
		/// Values combine with |. Universal sets every bit below the sign bit, so it includes all
		/// four terrains.
		/// </summary>
		public enum Terrain
		{
			Undefined	= 0,
			Soil		= 0x0001,
			Sand		= 0x0002,
			Rock		= 0x0004,
			Water		= 0x0008,
			Universal	= 0x7FFFFFFF
		}
	}
}
