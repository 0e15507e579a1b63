namespace MAR.AssetBundles
{
    #region Usings
    using UnityEngine;
    using System.Collections.Generic;
    #endregion
    /// <summary>
    /// This class is used to define the Asset Bundle Manifest that is used during Build Process and also during run-time while a project is playing.
    /// </summary>
    public class BundleManifest : ScriptableObject
    {
        #region Variables
        #region SERIALIZED
        /// <summary>
        /// This is the a version system that is used to version your bundles.  The path looks like this [Amazon Url][Product Name][Bundle Version]['this variable'].{your assets}
        /// </summary>
        [SerializeField]
        [Tooltip("This is the a version system that is used to version your bundles. The path looks like this [Amazon Url][Product Name][Bundle Version]['this variable'].{your assets}")]
        string m_AssetBundleVersion;

        /// <summary>
        /// This list is used to define all names of Asset Bundles that can be used in this project. You can set this to any value.
        /// </summary>
        [SerializeField]
        [Tooltip("This list is used to define all names of Asset Bundles that can be used in this project. You can set this to any value.")]
        List<string> m_AssetBundleNames;

        /// <summary>
        /// This is a list of all the Catalogs that are used in this project. It is used to define which Asset Bundle this catalog belongs too.
        /// </summary>
        [SerializeField]
        [Tooltip("This is a list of all the Catalogs that are used in this project. It is used to define which Asset Bundle this catalog belongs too.")]
        List<CatalogInfo> m_ProjectCatalogs = new List<CatalogInfo>();

        /// <summary>
        /// Used to build the URL at runtime
        /// </summary>
        [SerializeField]
        string m_S3URLRootDev;

        /// <summary>
        /// Used to build the URL at runtime
        /// </summary>
        [SerializeField]
        string m_S3URLRootProd;

        /// <summary>
        /// S3 Secret used when building the bundles and publishing them
        /// </summary>
        [SerializeField]
        string m_S3Secret;

        /// <summary>
        /// S3 Key used when building the bundles and publishing them
        /// </summary>
        [SerializeField]
        string m_S3Key;

        /// <summary>
        /// Bucket name for storing the bundles and publishing them
        /// </summary>
        [SerializeField]
        string m_S3Bucket;
        #endregion
        #region Internals

        /// <summary>
        /// Saved instance of the URL for downloading the bundles.
        /// </summary>
        string m_BundleRoot = "";

        /// <summary>
        /// Used to override the value of <see cref="m_AssetBundleVersion"/> at runtime.
        /// </summary>
        string m_OverriddenBundleVersion;
        #endregion
        #endregion
        #region Properties
        /// <summary>
        /// List of all asset bundle names used by this manifest.
        /// </summary>
        public List<string> assetBundleNames
        {
            get { return m_AssetBundleNames; }
            set { m_AssetBundleNames = value; }
        }
        /// <summary>
        /// All catalogs that this manifest is aware of.
        /// </summary>
        public List<CatalogInfo> projectCatalogs
        {
            get { return m_ProjectCatalogs; }
            set { m_ProjectCatalogs = value; }
        }

        /// <summary>
        /// The Version of asset bundle that this manifest is working with.
        /// </summary>
        public string assetBundleVersion
        {
            get
            {
                // The override applies only while playing, so edit-mode and build tooling always
                // see the serialized version even after a runtime set.
                if( Application.isPlaying && !string.IsNullOrEmpty(m_OverriddenBundleVersion) )
                {
                    return m_OverriddenBundleVersion;
                }
                return m_AssetBundleVersion;
            }
            set
            {
                // The setter never touches the serialized field; it only stores a runtime
                // override, and setting null or empty falls back to the serialized value.
                m_OverriddenBundleVersion = value;
            }
        }

        /// <summary>
        /// S3 root URL used for retrieving files in production builds.
        /// </summary>
        public string s3URLRootProd
        {
            get { return m_S3URLRootProd; }
        }

        /// <summary>
        /// S3 root URL used for retrieving files in debug builds.
        /// </summary>
        public string s3URLRootDev
        {
            get { return m_S3URLRootDev; }
        }
        #endregion
        #region Behaviour
        void OnEnable()
        {
            // Clearing here forces GetBundleRoot to rebuild the root after the asset is reloaded
            // instead of reusing a stale URL.
            m_BundleRoot = null;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Returns the root of all urls for the bundles.
        /// </summary>
        /// <param name="isDynamic"></param>
        /// <returns></returns>
        public string GetBundleRoot(bool isDynamic)
        {
            // Outside play mode the root is rebuilt on every call so editor changes to the URLs or
            // debug flag take effect; in play mode the first result is kept.
            if( string.IsNullOrEmpty(m_BundleRoot) || !Application.isPlaying )
            {
                if (MARHub.isDebug)
                {
                    m_BundleRoot = s3URLRootDev;
                }
                else
                {
                    m_BundleRoot = s3URLRootProd;
                }

                // An unset root is logged but not treated as fatal, so the result becomes just the
                // key path with a leading slash.
                if( string.IsNullOrEmpty(m_BundleRoot))
                {
                    MAR.Logging.MARLogger.LogError("Bundle Manifest", "The URL for S3 has not been set. No bundles can be downloaded.", false);
                }

                // Guarantees exactly one separator between the root and the key path, whether or
                // not the configured URL ends in a slash.
                if ( !m_BundleRoot.EndsWith("/") )
                {
                    m_BundleRoot += "/";
                }
                m_BundleRoot += storageKeyPath;
            }
            return m_BundleRoot;
        }

        /// <summary>
        /// Well known key path for this manifest.
        /// </summary>
        public string storageKeyPath
        {
            get
            {
                RuntimePlatform platform = Application.platform;
                string platformName = MAR.Utility.PlatformUtils.GetPlatformName(platform);
                string bundleRoot = string.Empty;

                bundleRoot += MARSettings.instance.productName;
                bundleRoot += "/";
                // Uses the serialized version directly, not assetBundleVersion, so a runtime
                // override does not change the storage path.
                bundleRoot += m_AssetBundleVersion;
                bundleRoot += "/assetBundles/";
                bundleRoot += platformName;
                bundleRoot += "/MAR/";

                return bundleRoot;
            }
        }
        internal List<CatalogInfo> catalogInfo
        {
            get { return m_ProjectCatalogs; }
            set { m_ProjectCatalogs = value; }
        }
        #region Catalog Methods
        /// <summary>
        /// Define wich Asset Bundle the Catalog belongs too.
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="bundle"></param>
        /// <param name="overrideExisting"></param>
        public void RegisterCatalogToBundle(string catalog, string bundle, bool overrideExisting = false)
        {
            for (int i = 0; i < m_ProjectCatalogs.Count; i++)
            {
                // Catalog names are compared case-sensitively and the first match wins, so
                // duplicates after it are never reached.
                if (m_ProjectCatalogs[i].catalogName.Equals(catalog))
                {
                    if (overrideExisting)
                    {
                        m_ProjectCatalogs[i].bundleName = bundle;
                    }
                    // An existing catalog is left untouched unless overrideExisting is set, and no
                    // duplicate entry is added either way.
                    return;
                }
            }
            // Catalogs registered through this method are always marked dynamic.
            m_ProjectCatalogs.Add(new CatalogInfo() { bundleName = bundle, catalogName = catalog, isDynamic = true });
        }
        /// <summary>
        /// Get the Asset Bundle name for this catalog.
        /// </summary>
        /// <param name="catalogName"></param>
        /// <returns></returns>
        public string GetBundleNameForCatalog(string catalogName)
        {
            for( int i = 0; i < m_ProjectCatalogs.Count; i++ )
            {
                if ( m_ProjectCatalogs[i].catalogName.Equals(catalogName))
                {
                    return m_ProjectCatalogs[i].bundleName;
                }
            }
            // Null means the catalog is not mapped to any bundle.
            return null;
        }
        /// <summary>
        /// Determines if this Catalog has already been defined.
        /// </summary>
        /// <param name="catalogName"></param>
        /// <returns></returns>
        internal bool IsCatalogDefined(string catalogName)
        {
            for (int i = 0; i < m_ProjectCatalogs.Count; i++)
            {
                if (m_ProjectCatalogs[i].catalogName.Equals(catalogName))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #endregion
    }
}
