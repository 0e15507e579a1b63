/*
 * Holds SKUs per store, serialisable by Unity. GetPlatformSku and ToString always return the
 * google entry.
 */
using System;
using UnityEngine;


namespace Alvotia.Store
{
	[Serializable]
	public class PlatformSKUs
	{
		public string itunes = "";
		public string google = "";
		public string amazon = "";

		public string GetPlatformSku() { return google; }

		public override string ToString ()
		{
			return string.Format ("sku: {0}", GetPlatformSku());
		}
	}
}
