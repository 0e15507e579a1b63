using System;
using UnityEngine;

namespace MAR.Catalogs
{
    /// <summary>The base classs for all resource catalogs</summary>
    public abstract class ResourceCatalog : ScriptableObject
    {
        /// <summary>Gets the hash code for the currently active package.</summary>
        public static int activePackageHash { get { return MARHub.activePackageName.GetHashCode(); } }

        protected string m_BundleName;

        /// <summary>Gets the name of this Resource Catalog</summary>
        public abstract string catalogName { get; }

        /// <summary>Gets the array of catalog elements, which contain all resources from all packages.</summary>
        public abstract CatalogElement[] catalogs { get; }

        /// <summary>Gets a missing sprite for use if the requested sprite resource could not be loaded</summary>
        protected static Sprite missingSprite { get { return null; } }

        ///<summary>	Retrieves a sprite resource by the resource's name	</summary>
        /// <param name="assetName">The resources name without the catalog prefix or package suffix</param>
        /// <param name="requester">Optional: The sprite substituter that is requesting the resource asset.</param>
        internal Sprite InternalGetResource(string assetName, SpriteSubstituter requester)
        {
            // "NONE" in any letter case counts as a deliberate empty slot and returns null before
            // any lookup.
            if (string.IsNullOrEmpty(assetName) || assetName.Equals(SpriteSubstituter.LOAD_NO_ASSET, StringComparison.OrdinalIgnoreCase))
                return null;

            return GetResource(assetName, requester);
        }

        internal static Sprite GetResourceByElement(CatalogElement element, SpriteSubstituter requester)
        {
            // A null element comes from a failed name match, including before MARHub is
            // initialised, and gives the missing sprite, which is null.
            if (element == null || string.IsNullOrEmpty(element.assetPath))
                return missingSprite;

            if (!element.isAssetBundleAsset)
                return ResourceLoader.LoadSprite(element, true);
            return GetSpriteFromAssetBundle(element, requester);
        }

        ///<summary>	Retrieves a sprite resource by the resource's name	</summary>
        /// <param name="assetName">The resources name without the catalog prefix or package suffix</param>
        /// <param name="requester">Optional: The sprite substituter that is requesting the resource asset.</param>
        public virtual Sprite GetResource(string assetName, SpriteSubstituter requester = null)
        {
            if (string.IsNullOrEmpty(assetName))
                return missingSprite;

            CatalogElement element = ParseCatalogItem(assetName);
            return GetResourceByElement(element, requester);
        }

        private CatalogElement ParseCatalogItem(string assetName)
        {
            if (string.IsNullOrEmpty(assetName) || assetName.Equals(SpriteSubstituter.LOAD_NO_ASSET, StringComparison.OrdinalIgnoreCase))
                return null;
            CatalogElement element = null;
            // Before MARHub is initialised no element is searched, so all lookups return null.
            if (MARHub.wasInit)
            {
                // The first element whose name and package both match wins, so entries of other
                // packages with the same name are skipped; with duplicates, only the earliest one
                // is returned.
                for (int i = 0; i < catalogs.Length; i++)
                {
                    if (string.CompareOrdinal(catalogs[i].name, assetName) == 0 && string.CompareOrdinal(catalogs[i].packageName, MARHub.activePackageName) == 0)
                    {
                        element = catalogs[i];
                        break;
                    }
                }
            }
            return element;
        }

        internal Sprite[] InternalGetSpriteSheet(string assetName, SpriteSubstituter requester)
        {
            if (MARHub.wasInit)
            {
                CatalogElement element = ParseCatalogItem(assetName);
                if (element == null)
                    return null;

                if (!element.isAssetBundleAsset)
                    return ResourceLoader.LoadSpriteAndSubAssets(element, true);
                return GetSpriteSheetFromAssetBundle(element, requester);
            }
            return null;
        }

        private static Sprite GetSpriteFromAssetBundle(CatalogElement element, SpriteSubstituter requester)
        {
            // Bundle sprites load only in play mode; in the editor outside play mode,
            // bundle-backed catalog entries stay null.
            if (MARHub.wasInit && element != null && Application.isPlaying)
                return MARHub.bundleLoader.GetSpriteFromBundle(element, requester);
            return null;
        }

        private Sprite[] GetSpriteSheetFromAssetBundle(CatalogElement element, SpriteSubstituter requester)
        {
            if (MARHub.wasInit && element != null && Application.isPlaying)
            {
                return MARHub.bundleLoader.GetSpriteAndSubAssetsFromBundle(element, requester);
            }
            return null;
        }

        /// <summary>
        /// Determines whether this instance has any downloaded content. Only Catalogs marked <c>isDownloadable</c> 
        /// in the MARDevelopment Editor will return a true value for has downloaded content.
        /// </summary>
        public virtual bool hasDownloadedContent
        {
            get { return false; }
        }

        /// <summary>The assigned bundle name to this catalog, manually set or otherwise</summary>
        public virtual string bundleName { get { return "[" + "Not Overridden" + "]"; } }
    }
}
