/*
 * Holds parsed gacha configs: VanityGachaConfigs maps theme names to VanityThemeData. Each theme
 * stores parallel arrays in which the same index describes one package.
 */
using System.Collections.Generic;

namespace Beldabex
{
	public class VanityGachaConfigs
	{
		public enum WeightedTypes
		{
			Undefined				= -1,
			Basic					,
			Gems					,
			Featured				,
		}

		public readonly Dictionary<string, VanityThemeData>	m_themes;

		public VanityGachaConfigs ()
		{
			m_themes				= new Dictionary<string, VanityThemeData>();
		}

		public void AddThemeData(string theme, VanityThemeData data)
		{
			// Duplicate names are ignored, so the first data added for a theme stays.
			if (m_themes.ContainsKey(theme) == false)
				m_themes.Add(theme, data);
		}
	}

	public class VanityThemeData
	{
		public Dictionary<int, float>	weightedItems;
		public int						index;

		public string [] 				title;
		public int [] 					cost;
		public string [] 				featuredItemID;
		public MinMax []				randItemRange;
		public int [] 					gemCount;

		/// <summary>
		/// All arrays share one length, 3 unless a size is given.
		/// </summary>
		public VanityThemeData(int size = 3)
		{
			index						= 0;
			title						= new string[size];
			cost						= new int[size];
			featuredItemID				= new string[size];
			randItemRange				= new MinMax[size];
			gemCount					= new int[size];
		}
	}
}
