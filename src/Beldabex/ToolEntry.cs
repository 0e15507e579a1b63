/*
 * Represents a tool catalog entry. It adds score, sell value, uses, weight, a per-purchase amount,
 * an inventory resource path and splice data to the base entry, plus a helper that maps tag values
 * to lowercase tool names.
 */
using System.Collections.Generic;
using Alvotia;
using WELRIVEX;

namespace Beldabex
{
	public class ToolEntry : CatalogEntry
	{
		#region Constructors.

		/// <summary>
		/// Chains to the id constructor with an empty ID, so the resource path is initialised on
		/// this path too.
		/// </summary>
		public ToolEntry() : this(string.Empty)
		{}

		public ToolEntry(string id) : base(id)
		{
			InventoryResourcePath = string.Empty;
		}
		#endregion
		
		public static string TagToString(int tag)
        {
            switch(tag)
            {
            case (int)BeldabexResources.Tags._AXE:
                return "axe";
            case (int)BeldabexResources.Tags._PICKAXE:
                return "pickaxe";
            case (int)BeldabexResources.Tags._SHEARS:
                return "shears";
            case (int)BeldabexResources.Tags._SHOVEL:
                return "shovel";
            }
            
            // Any tag other than the four handled tools returns an empty string.
            return string.Empty;
        }
		#region Properties
		
		public int Score { get; set; }


		public int SellVal { get; set; }
		
		public int Uses { get; set; }
		
		public int Weight { get; set; }
		
		public int AmtPerPurchase{ get; set; }
		#endregion
		#region Protected
		
		public string InventoryResourcePath { get; set; }

        public List<Beldabex.SpliceData> SpliceData = new List<Beldabex.SpliceData>();
		#endregion
	}
}
