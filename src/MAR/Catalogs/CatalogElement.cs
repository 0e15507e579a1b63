/*
 * Describes one catalog entry: its name, an optional package name and asset path, an optional
 * fallback element, and whether it comes from an asset bundle. Derived values are computed on
 * first read and cached: the name hash, the catalog name from CatalogUtility, the bundle name
 * looked up in the bundle manifest's catalog registrations, and that bundle name's hash. When the
 * element is not a bundle asset, the bundle name is null and the bundle hash is 0.
 */
namespace MAR.Catalogs
{
	using UnityEngine;
	using MAR.AssetBundles;
	[System.Serializable]
	public class CatalogElement
	{
		[SerializeField]
		private bool m_IsAssetBundleAsset;
		[SerializeField]
		private string m_Name;
		[SerializeField]
		private string m_PackageName;
		[SerializeField]
		private CatalogElement m_Fallback;

		/// <summary>
		/// Nullable so that "not computed yet" differs from any computed hash value, including 0.
		/// </summary>
		private int? m_BundleHash = null;
		private int m_Hash;
		private string m_CatalogName;
		private string m_BundleName;
		private string m_Assetpath;

		public int hash
		{
			get
			{
				// A name whose hash code is 0 is rehashed on every read.
				if (m_Hash == 0 && !string.IsNullOrEmpty(m_Name))
					m_Hash = m_Name.GetHashCode();
				return m_Hash;
			}
		}

		#region Properties
		public bool isAssetBundleAsset
		{
			get { return m_IsAssetBundleAsset; }
			set { m_IsAssetBundleAsset = value; }
		}

		public CatalogElement fallback
		{
			get { return m_Fallback; }
			set { m_Fallback = value; }

		}

		public string name
		{
			get { return m_Name; }
			protected set
			{
				if (!string.IsNullOrEmpty(value))
				{
					// The hash is refreshed here, or on first read when serialization set the name;
					// an empty or null name gives 0.
					m_Hash = value.GetHashCode();
				}
				else { m_Hash = 0; }
				m_Name = value;
			}
		}

		public string catalogName
		{
			get
			{
				// A null result is looked up again on the next read.
				if (m_CatalogName == null)
					m_CatalogName = CatalogUtility.GetCatalogName(name);
				return m_CatalogName;
			}
		}

		public string packageName
		{
			get { return m_PackageName; }
			internal set { m_PackageName = value; }
		}

		public string assetPath
		{
			get { return m_Assetpath; }
		}

		public string bundleName
		{
			get
			{
				if (!isAssetBundleAsset)
					return null;
				// A catalog not registered in the manifest gives null, so the lookup is repeated
				// on each read until it is registered.
				if (string.IsNullOrEmpty(m_BundleName))
				{
					m_BundleName = MARSettings.instance.bundleManifest.GetBundleNameForCatalog(catalogName);
				}
				return m_BundleName;
			}
			set
			{
				m_BundleName = value;
			}
		}

		public int bundleHash
		{
			get
			{
				if (!isAssetBundleAsset)
					return 0;
				if (!m_BundleHash.HasValue)
				{
					// Cached on first use; a later change to bundleName leaves the old hash, and a
					// null bundle name gives 0 without being cached.
					string currentBundleName = bundleName;
					if (currentBundleName == null)
						return 0;
					m_BundleHash = currentBundleName.GetHashCode();
				}
				return m_BundleHash.Value;
			}
		}
		#endregion

		/// <summary>
		/// This constructor leaves packageName and assetPath null.
		/// </summary>
		public CatalogElement(bool isAssetBundleAsest, string name)
		{
			isAssetBundleAsset = isAssetBundleAsest;
			this.name = name;
		}
		public CatalogElement(bool isAssetBundleAsset, string name, string packageName, string assetPath)
		{
			this.isAssetBundleAsset = isAssetBundleAsset;
			this.name = name;
			this.packageName = packageName;
			this.m_Assetpath = assetPath;
		}
	}
}
