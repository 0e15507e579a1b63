namespace MAR.AssetBundles
{
	#region Usings
	using System.Collections.Generic;
	using UnityEngine;
	using YamlDotNet.Serialization;
	#endregion
	#region Manifest
	/// <summary>
	/// This is the Hash for the bundle and its dependencies.
	/// </summary>
	public class YamlBundleManifest
	{
		#region Properties
		/// <summary>
		/// A list of assets that are contained in the <see href="MAR.AssetBundles.CatalogAssetBundle.cs:MAR.AssetBundles.CatalogAssetBundle">AssetBundle</see>
		/// </summary>
		[YamlMember(Alias = "Assets")]
		public List<string> assets
		{
			get;
			set;
		}
		/// <summary>
		/// hashes contained in the manifest
		/// </summary>
		[YamlMember(Alias = "Hashes")]
		public Dictionary<string, YamlHashVersion> hashes
		{
			get;
			set;
		}

		/// <summary>
		/// The CRC pulled from the manifest as read in my YamlDotNet
		/// </summary>
		[YamlMember(Alias = "CRC")]
		public string crc { get; protected set; }

		/// <summary>
		/// Hash pulled from the AssetFileHash variable.
		/// </summary>
		public string assetHash
		{
			get
			{
				// The hash is read from the "AssetFileHash" entry under "Hashes" in the manifest
				// YAML.
				if (hashes.ContainsKey("AssetFileHash"))
				{
					return hashes["AssetFileHash"].hash;
				}
				else
				{
					Debug.LogError("Unknown hash");
					// An empty string makes Hash128.Parse in the caller produce a hash that
					// matches no real bundle.
					return "";
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// A hash entry of the manifest together with its serialized version.
	/// </summary>
	public class YamlHashVersion
	{
		[YamlMember(Alias = "serializedVersion")]
		public int serilizedVersion { get; set; }

		[YamlMember(Alias = "Hash")]
		public string hash { get; set; }
	}
	#endregion
}
