/*
 * Serialized configuration for MAR, kept as a ScriptableObject that MARSettings.instance loads
 * from Resources under the name MARSettings and caches statically. It holds the asset bundle
 * switch, version and identity strings, the bundle manifest, and the package list that MARHub
 * checks package names against. Package links packages into a parent graph, and Platform pairs a
 * RuntimePlatform with a development URL and a production URL.
 */
using System.Collections.Generic;
using MAR.AssetBundles;
using UnityEngine;
using MAR.Logging;
using MAR.Exceptions;
using MAR.Catalogs;
using MAR.Utility;

namespace MAR
{
    /// <summary>
    /// Container Obejct for all settins required to run MAR. Should exist in a Resources Folder and given a name of "MARSettings".
    /// </summary>
    [System.Serializable]
    public class MARSettings : ScriptableObject
    {
        /// <summary>
        /// Backs instance; it stays null, and the load is retried on each access, while Resources
        /// holds no MARSettings asset.
        /// </summary>
        private static MARSettings m_Instance;

        
        [SerializeField]
		public bool _useLocalAssetBundlesOnDevice = false;

		/// <summary>
		/// Read through usingAssetBundles; MARHub skips creating the bundle loader while it is
		/// false.
		/// </summary>
		[SerializeField]
        private bool m_UseAssetBundles;

        [SerializeField]
        private string m_BundleVersion;

        [SerializeField]
        private string m_BundleIdentifer;

        [SerializeField]
        private string m_ProductName;

        /// <summary>
        /// May be left unassigned; bundleManifest then loads the asset named Bundle Manifest from
        /// Resources on first access and keeps it.
        /// </summary>
        [SerializeField]
        private BundleManifest m_BundleManifest;

        /// <summary>
        /// MARHub.ChangePackageIfValid accepts a package name only if it equals the name of an
        /// entry here.
        /// </summary>
        [SerializeField]
        private List<Package> m_Packages = new List<Package>();

        [SerializeField]
        [Tooltip("If true MAR will compress the asset bundle when it goes to build them. It is suggested to leave this on")]
        private bool m_CompressAssetBundles = false;

        #region Getters
        public string bundleVersion { get { return m_BundleVersion; } }

        public string bundleIdentifer { get { return m_BundleIdentifer; } }

        public string productName { get { return m_ProductName; } }

        public BundleManifest bundleManifest
        {
            get
            {
                if(m_BundleManifest == null)
                {
                    m_BundleManifest = Resources.Load<BundleManifest>("Bundle Manifest");
                }

                return m_BundleManifest;
            }
        }

        public static MARSettings instance
        {
            get
            {
                if(m_Instance == null)
                {
                    m_Instance = Resources.Load<MARSettings>("MARSettings");
                }

                return m_Instance;
            }
            // Protected, so only this class or a subclass can replace the cached instance.
            protected set
            {
                m_Instance = value;
            }
        }

        public List<Package> packages
        {
            get
            {
                return m_Packages;
            }
            set
            {
                m_Packages = value;
            }
        }

        public bool usingAssetBundles { get { return m_UseAssetBundles; } }

        bool useLocalAssetBundlesOnDevice { get { return _useLocalAssetBundlesOnDevice; } }
        #endregion
    }

    /// <summary>
    /// Represent a valid MAR Package that can MAR can use. Provides information on bundles, inherits updating, etc.
    /// </summary>
    [System.Serializable]
    public class Package
    {
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("m_Inheirts")]
        bool m_Inherits;

        [SerializeField]
        Package m_Parent;

        [SerializeField]
        Vector2 m_Location;

        [SerializeField]
        string m_Name;


        #region Getters

        public bool inherits { get { return m_Inherits; } set { m_Inherits = value; } }

        public Package parent { get { return m_Parent; } set { m_Parent = value; } }

        public Vector2 location { get { return m_Location; } set { m_Location = value; } }

        public string name { get { return m_Name; } set { m_Name = value; } }

        #endregion
    }

    /// <summary>
    /// Each instance pairs one target RuntimePlatform with a development URL and a production URL,
    /// all exposed as settable properties.
    /// </summary>
    [System.Serializable]
    public class Platform
    {
        [SerializeField]
        private string m_DevUrl;

        [SerializeField]
        private string m_ProdUrl;

        [SerializeField]
        private RuntimePlatform m_Target;

        public string configDevURL { get { return m_DevUrl; } set { m_DevUrl = value; } }
        public string configProdURL { get { return m_ProdUrl; } set { m_ProdUrl = value; } }
        public RuntimePlatform target { get { return m_Target; } set { m_Target = value; } }
    }
}
