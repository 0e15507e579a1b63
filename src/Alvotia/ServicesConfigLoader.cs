using System.Diagnostics;
using System.Collections.Generic;

using UnityEngine;
using SimpleJSON;

using Alvotia.Parsing;

namespace Alvotia
{
	/// <summary>
	/// Services config loader.
	/// </summary>
	public class ServicesConfigLoader : MonoBehaviour
	{
		#region Statics
		
		public const string k_deprecationFlag    = "deprecated";
		public const string k_productionRoot   = "production_root";
		public const string k_developementRoot   = "stagging_root";

		#endregion
		#region API
		
		/// <summary>
		/// Creates the config from json.
		/// </summary>
		/// <returns>The config from json.</returns>
		/// <param name="json">Json.</param>
		public virtual ServicesConfig CreateConfigFromJson(string json)
		{
			JSONNode node = JSON.Parse(json);

			// An invalid or unparsable document yields null rather than a partly filled config.
			if(!node.IsNodeValid(new StackTrace(true).GetFrame(0).GetFileLineNumber()))
			{
				return null;
			}

			// List all the keys that the second pass should add, without the roots.
			List<string> keys = new List<string>(node.Keys);
			// The two roots are removed so they are not added as URL paths; the deprecation flag
			// stays in the list and is added as a URL too.
			keys.Remove(k_productionRoot);
			keys.Remove(k_developementRoot);

			bool depref = node[k_deprecationFlag].AsBool;
			// Missing roots fall back to empty strings, so GetURL then returns only the relative
			// path.
			string prodRoot = ((string)node[k_productionRoot]).ValidateString(string.Empty);
			string devRoot = ((string)node[k_developementRoot]).ValidateString(string.Empty);

			// Construct SO.
			ServicesConfig cfg = new ServicesConfig(depref, prodRoot, devRoot);

			// Construct APIs.
			foreach(string key in keys)
			{
				// Every remaining top-level key becomes a lookup entry, keyed by its JSON name.
				cfg.AddURL(key, ((string)node[key]).ValidateString(string.Empty));
			}
			
			// Return result.
			return cfg;
		}

		#endregion
	}
}
