/*
 * Turns a JSON object into a ScoreProviderCatalogue. Each top-level key maps to an array of rows,
 * and each row's integer target field becomes the key of a table of that row's other fields, read
 * as floats. Only default_simple and default_product build a provider, a simple and a product one
 * respectively, and only when they have at least one row. Any other key is read and then dropped.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Alvotia.Parsing;
using Alvotia.Utils;
using SimpleJSON;

namespace Beldabex
{
	public class ScoreProviderCatalogueLoader
	{
		#region Constants

		const string k_defaultSimple = "default_simple";
		const string k_defaultProduct = "default_product";

		const string k_target = "target";
		const string k_score = "score";

		#endregion

		#region Private Variables

		static Dictionary<string, int>mc;

		#endregion

		#region Public Methods

		public ScoreProviderCatalogue Deserialize(string json)
		{
			var root = JSON.Parse(json);
			// An invalid root gives null rather than an empty catalogue, so callers have to check
			// for it.
			if( !JsonUtil.IsNodeValid(root, new StackTrace(true).GetFrame(0).GetFileLineNumber()) )
			{
				return null;
			}

			#region Load ScoreProvider
			Dictionary<string, IScoreProvider> scoreProviders = new Dictionary<string, IScoreProvider>();

			var keys = new List<string> (root.Keys);

			if (keys != null && keys.Count > 0 ) 
			{
				Dictionary<int, Dictionary<string, float>> score = new Dictionary<int, Dictionary<string, float>>();
				foreach (var key in keys)
				{
					if( scoreProviders.ContainsKey(key) )
						continue;

					var tempNode = root[key].AsArray;
					if(tempNode != null)
					{
						for( int i = 0; i < tempNode.Count; i++ )
						{
							int target = tempNode[i][k_target].AsInt;
							// When two rows in one array share a target, the first row wins and
							// later ones are skipped. For example,
							// [{"target":2,"speed":1.5},{"target":2,"speed":9}] gives {2: {speed:
							// 1.5}}.
							if( !score.ContainsKey(target) )
							{
								Dictionary<string, float> s = new Dictionary<string, float>();
								var scoreKeys = new List<string>(tempNode[i].Keys);
								// Target is removed here so it does not also appear as a score
								// field.
								if( scoreKeys.Contains(k_target) )
									scoreKeys.Remove(k_target);

                                foreach (var scoreKey in scoreKeys)
								{
									s.Add(scoreKey, tempNode[i][scoreKey].AsFloat);
								}
								score.Add(target, s);
							}
						}
					}

					switch(key)
					{
					case k_defaultSimple:
						if( score.Count > 0 )
							scoreProviders.Add(key, new SimpleScoreProvider(score));
						break;
					case k_defaultProduct:
						if( score.Count > 0 )
							scoreProviders.Add(key, new ProductScoreProvider(score));
						break;
					default:
						break;
					}
					// The next key starts with new rows; the provider built above keeps these.
					score = new Dictionary<int, Dictionary<string, float>>();
				}
			}
			#endregion

			ScoreProviderCatalogue providers = new ScoreProviderCatalogue(scoreProviders);
			return providers;
		}
		#endregion
	}
}
