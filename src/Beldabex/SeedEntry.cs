/*
 * Catalogue entry for a seed with quality, points, value, characteristic, colour and two resource
 * paths. The constructor sets the numbers to zero, the enums to Undefined and the paths to empty.
 */
using Alvotia.Cataloging;

namespace Beldabex
{
	public class SeedEntry : WELRIVEX.CatalogEntry 
	{
		public SeedEntry(string id) : base(id)
		{
			Quality = 0;
			Points = 0;
			Value = 0;

			Characteristic = CharacteristicType.Undefined;
			Colour = FlowerColour.Undefined;

			InventoryResourcePath = string.Empty;
			ArrangementResourcePath = string.Empty;
		}
		
		public int Quality { get; set; }	
		
		public int Points { get; set; }	
		
		public int Value { get; set; }

		public CharacteristicType Characteristic { get; set; }
		
		public FlowerColour Colour { get; set; }
		
		public string InventoryResourcePath { get; set; }
		
		public string ArrangementResourcePath { get; set; }
		
		public enum CharacteristicType
		{
			/// <summary>
			/// Because Undefined is -1, the named values count from 0: Fragrance is 0, Brilliance 1
			/// and Longevity 2.
			/// </summary>
			Undefined = -1
			,Fragrance
			,Brilliance
			,Longevity
		}	
		
		public enum FlowerColour
		{
			Undefined = -1
			,Red
			,Yellow
			,Orange
			,Blue
			,Pink
			,Purple
			,White
			,Black
		}
	}
}
