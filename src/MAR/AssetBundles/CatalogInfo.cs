namespace MAR.AssetBundles
{
    #region Usings
    using System;
    using UnityEngine;
    #endregion
    /// <summary>
    /// Define the relationship between a Catalog and an Asset Bundle.
    /// </summary>
    [Serializable]
    public class CatalogInfo
    {
        #region Variables
        #region SERIALIZED
        /// <summary>
        /// Name of the Catalog.
        /// </summary>
        [SerializeField]
        string m_CatalogName;
        /// <summary>
        /// Name of the Asset Bundle assigned to the Catalog.
        /// </summary>
        [SerializeField]
        string m_BundleName;
        #endregion
        #region Private

        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Name of the Asset Bundle assigned to the Catalog.
        /// </summary>
        public string bundleName
        {
            get { return m_BundleName; }
            set { m_BundleName = value; }
        }

        /// <summary>
        /// Name of the Catalog.
        /// </summary>
        public string catalogName
        {
            get { return m_CatalogName; }
            set { m_CatalogName = value; }
        }

        /// <summary>
        /// Determine if this specific catalog is loaded as startup or during runtime.
        /// </summary>
        public bool isDynamic
        {
            // This flag is not serialized, so it is reset to false whenever the asset is reloaded
            // and is only set for the current session.
            get { return m_IsDynamic; }
            set { m_IsDynamic = value; }
        }
        /// <summary>
        /// Determine if this specific catalog is loaded as startup or during runtime.
        /// </summary>
        bool m_IsDynamic;
        #endregion
    }
}
