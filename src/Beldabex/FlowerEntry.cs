/*
 * Holds one flower's catalog data on top of the catalog base entry: score, colour, growth time,
 * costs, resource paths and a list of splice recipes. It also writes those values as text and
 * converts lowercase colour names to the FlowerColour enum.
 */
using Alvotia.Parsing;


using System.Collections.Generic;
using System.Text;

namespace Beldabex
{
	public class FlowerEntry : WELRIVEX.CatalogEntry
	{
		public enum FlowerColour
		{
			/// <summary>
			/// Undefined marks a colour that was never set or a name that matched no case.
			/// </summary>
			Undefined = -1,
			Red = 0,
			Yellow = 1,
			Blue = 2,
			Green = 3,
			Orange = 4,
			Pink = 5,
			Purple = 6,
			White = 7,
			Black = 8
		}

		public const string k_red = "red";
		public const string k_yellow = "yellow";
		public const string k_orange = "orange";
		public const string k_blue = "blue";
		public const string k_white = "white";
		public const string k_green = "green";
		public const string k_purple = "purple";
		public const string k_pink = "pink";
		public const string k_black = "black";

		private static Dictionary<string, int> s_colourLookup;
			
		/// <summary>
		/// Chains to the id constructor with an empty id, so the defaults still apply.
		/// </summary>
		public FlowerEntry()
			: this(string.Empty){}

		public List<SpliceData> SpliceData = new List<SpliceData>();
		public int Score { get; set; }
		public FlowerEntry.FlowerColour Colour { get; set; }
		public int GrowthTime { get; set; }
		public float CultivationCostScore { get; set; }
		public int CultivationCost { get; set; }
		public float RecipeCostScore { get; set; }
		public int RecipeCost { get; set; }
		public string RecipeCostType { get; set; }
		public string InventoryResourcePath { get; set; }
		public string ArrangementResourcePath { get; set; }

		public FlowerEntry(string id)
			: base(id)
		{
			Score = 0;
			Colour = FlowerColour.Undefined;
			RecipeCostScore = 0;
			// RecipeCostType starts as "coins", and GrowthTime and the cultivation fields stay at
			// zero.
			RecipeCostType = "coins";
			InventoryResourcePath = string.Empty;
			ArrangementResourcePath = string.Empty;
		}

		public override string ToString()
		{
			return string.Format("Flower={0} Score={1} GrowthTime={2} CultivationCost={3} Splice={4} RecipeCost={5}", Name, Score.ToString(), GrowthTime.ToString(), CultivationCost.ToString(), SpliceToString(), RecipeCost.ToString());
		}

		/// <summary>
		/// Writes each splice as id:ratio followed by '+'. Two splices give "a:2+b:1+", with a
		/// trailing plus, and an empty list gives an empty string.
		/// </summary>
		public string SpliceToString()
		{
			StringBuilder builder = new StringBuilder();
			int spliceCount = this.SpliceData.Count;
			for (int i = 0; i < spliceCount; ++i)
			{
				builder.Append(this.SpliceData[i].m_flowerID).Append(":").Append(this.SpliceData[i].m_ratio.ToString()).Append("+");
			}
			return builder.ToString();
		}

		public static FlowerEntry.FlowerColour StringToColour(string colourString)
		{
			// Matching is exact and case-sensitive. "red" gives Red, while "Red", a null string or
			// any other text falls through to Undefined.
			switch (colourString)
			{
				case k_red:
					return FlowerColour.Red;
				case k_yellow:
					return FlowerColour.Yellow;
				case k_orange:
					return FlowerColour.Orange;
				case k_blue:
					return FlowerColour.Blue;
				case k_white:
					return FlowerColour.White;
				case k_green:
					return FlowerColour.Green;
				case k_purple:
					return FlowerColour.Purple;
				case k_pink:
					return FlowerColour.Pink;
				case k_black:
					return FlowerColour.Black;
			}
				
			return FlowerColour.Undefined;
		}
	}
}
