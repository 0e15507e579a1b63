/*
 * Turns gacha config JSON into a VanityGachaConfigs using SimpleJSON. Each entry of the "theme"
 * array gives a theme name, an optional weights object, and a list of packages. The package fields
 * are copied into parallel arrays of a VanityThemeData, one slot per package. An empty string, or
 * text that parses to null, yields configs with no themes.
 */
using System;
using System.Globalization;

namespace Beldabex
{
	public class VanityGachaConfigsLoader
	{
		protected const string 	k_root 			= "gacha_configs";
		protected const string 	k_theme 		= "theme";
		protected const string 	k_weights 		= "weights";
        protected const string 	k_itemWeight 	= "itemWeight";
        protected const string 	k_gemWeight 		=  "gemWeight";
        protected const string 	k_specialWeight =  "specialWeight";
		protected const string 	k_package 		= "package";
		protected const string 	k_name 			= "name";
		protected const string 	k_pkgCost 		= "cost";
		protected const string 	k_ftrID 		= "ftrID";
		protected const string 	k_min 			= "min";
		protected const string 	k_max 			= "max";
		protected const string	k_gemCount		= "gem_count";

		public VanityGachaConfigsLoader () {}

		public virtual VanityGachaConfigs CreateConfigsFromJson(string json)
		{
			var configs = new VanityGachaConfigs();

			if( json != string.Empty )
			{
				var jsonData = SimpleJSON.JSON.Parse(json);
			
				if( jsonData != null )
				{
					for( int i = 0; i < jsonData[k_theme].Count; ++i )
					{
						string theme = jsonData[k_theme][i][k_name];

						var package = jsonData[k_theme][i][k_package];
						// The arrays are sized to the package count, so every index j below has a
						// slot.
						var themeData = new VanityThemeData(package.Count);

						if(package != null)
						{
							var weights = jsonData[k_theme][i][k_weights];
							if(weights != null)
							{
								themeData.weightedItems = new System.Collections.Generic.Dictionary<int, float>();

								// Weights are keyed by the enum's int values: Basic 0, Gems 1,
								// Featured 2.
								themeData.weightedItems.Add((int)VanityGachaConfigs.WeightedTypes.Basic, float.Parse(weights[k_itemWeight], CultureInfo.InvariantCulture) );
								themeData.weightedItems.Add((int)VanityGachaConfigs.WeightedTypes.Gems, float.Parse(weights[k_gemWeight], CultureInfo.InvariantCulture) );
								themeData.weightedItems.Add((int)VanityGachaConfigs.WeightedTypes.Featured, float.Parse(weights[k_specialWeight], CultureInfo.InvariantCulture) );
							}
						
							for( int j = 0; j < package.Count; ++j )
							{
								themeData.title[j] = package[j][k_name];
								// Parsing uses the invariant culture and throws on a missing or
								// malformed field, which aborts the whole load.
								themeData.cost[j]  = Int32.Parse( package[j][k_pkgCost], CultureInfo.InvariantCulture);
								themeData.featuredItemID[j] = package[j][k_ftrID];

								themeData.randItemRange[j].min = float.Parse(package[j][k_min], CultureInfo.InvariantCulture);
								themeData.randItemRange[j].max = float.Parse(package[j][k_max], CultureInfo.InvariantCulture);

								themeData.gemCount[j] = Int32.Parse(package[j][k_gemCount], CultureInfo.InvariantCulture);
							}
						}

						// When two themes share a name, AddThemeData keeps the first.
						configs.AddThemeData(theme, themeData);
					}
				}
			}

			return configs;
		}
	}
}
