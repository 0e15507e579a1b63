using System.Collections.Generic;

using TinyJSON;

namespace Jalnodor.Libraries.Magic.Configuration
{
	/// <summary>
	/// The configuration sent at registration: a list of JSON documents, one per source
	/// (environment variables, manifest).
	/// </summary>
	public class MagicData
	{
		private readonly List<string> _parts = new List<string>();

		public void Add(string serialized)
		{
			_parts.Add(serialized);
		}

		/// <summary>
		/// The source's fields as JSON. The document is the same on a retry.
		/// </summary>
		public static string Serialize(object source, bool isRetrying)
		{
			return JSON.Dump(source);
		}
	}
}
