using MAR.AssetBundles;
using MAR.Exceptions;
using MAR.Logging;
using UnityEngine;

namespace MAR.Catalogs
{
    /// <summary>Utility functions used to retrieve resources by name. The functions will scrub the resource name and return only the actual resource</summary>
    public class CatalogUtility
    {
        private static Sprite m_MissingSprite;

        /// <summary>Gets a generic, gradient texture that was generated to denote a resource that could not be found</summary>
        public static Sprite missingSprite
        {
            get
            {
                // The placeholder is only built in debug builds and only once; outside debug mode
                // this getter returns whatever is cached, which is null unless it was built
                // earlier.
                if (MARHub.isDebug && m_MissingSprite == null)
                {
                    Texture2D texture2D = new Texture2D(100, 100);
                    // Float loop counters let k / 50 and l / 50 divide without integer truncation,
                    // so red and green ramp from 0 at one edge to just under 2 at the other, and
                    // Color values past 1 display as full intensity.
                    for (float k = 0; k < 100; k++)
                    {
                        for (float l = 0; l < 100; l++)
                        {
                            texture2D.SetPixel((int)k, (int)l, new Color(k / 50, l / 50, Random.value, 1));
                        }
                    }

                    texture2D.Apply();
                    // The rect covers only the 1x1 pixel at the origin and the pivot lies at (50,
                    // 50) in that rect's space, so the sprite shows a single pixel placed far from
                    // its transform position.
                    m_MissingSprite = Sprite.Create(texture2D, new Rect(0, 0, 1, 1), new Vector2(50, 50));
                }

                return m_MissingSprite;
            }
        }

        /// <summary>Determines whether the specified resource name will match the MAR naming convention. Don't neglect to include your package name</summary>
        /// <param name="resourceName">The resource's name to check</param>
        /// <returns>True if the name follows the MAR naming convention; otherwise false.</returns>
        public static bool IsValidNamingConvention(string resourceName)
        {
            // Only the first and last underscore are compared: "cat_name_pkg" gives 3 and 8 and
            // passes, while "cat_pkg" (both 3) and a name with no underscore (both -1) fail.
            int startCatalogIdx = resourceName.IndexOf('_');
            int endCatalogIdx = resourceName.LastIndexOf('_');
            if (startCatalogIdx == endCatalogIdx)
                return false; //only have 1 underscore - don't follow MAR naming convention

            return true;
        }

        /// <summary>Gets a resource's catalog name</summary>
        /// <param name="resourceName">The resource name to extract the catalog</param>
        /// <returns>The resource's catalog name</returns>
        public static string GetCatalogName(string resourceName)
        {
            // With no underscore, IndexOf returns -1 and Substring throws
            // ArgumentOutOfRangeException, so this needs a name holding at least one underscore;
            // nothing validates it here.
            int startCatalogIdx = resourceName.IndexOf('_');
            return resourceName.Substring(0, startCatalogIdx);
        }

        /// <summary>Gets a resource's package name</summary>
        /// <exception cref="MARInvalidAssetNameException"></exception>
        /// <param name="resourceName">The resource name to extract the package</param>
        /// <returns>The resource's package name</returns>
        public static string GetPackageName(string resourceName)
        {
            if (!IsValidNamingConvention(resourceName))
                throw new MARInvalidAssetNameException(resourceName);

            // The package is the text after the last underscore, cut at '@' when a trait follows:
            // "ui_button_hd@dark" gives start 10 and '@' at 12, so the package is "hd".
            int startPackageIdx = resourceName.LastIndexOf('_') + 1;
            // An '@' placed before the last underscore gives a negative length and makes Substring
            // throw.
            int endPackageIdx = resourceName.IndexOf('@');

            //starts with a package name that has a trait
            if (endPackageIdx > 0)
                return resourceName.Substring(startPackageIdx, endPackageIdx - startPackageIdx);

            return resourceName.Substring(startPackageIdx);
        }

        /// <summary>actual asset tage</summary>
        /// <param name="trait">actual value of trait</param>
        /// <returns>True if the resource name contains a '@' sign at the end of the name; otherwise false.</returns>
        /// <exception cref="System.ArgumentException">A resources trait can't contain any underscores a must be at the end of the asset name
        /// or
        /// A resources trait was set but it did not have a value.</exception>
        public static bool GetTrait(string resourceName, out string trait)
        {
            if (!resourceName.Contains("@"))
            {
                trait = string.Empty;
                return false;
            }
            // LastIndexOf is used so the trait is only the text after the final '@'; "a_b_c@x"
            // yields "x".
            int startTraitIdx = resourceName.LastIndexOf('@') + 1;

            trait = resourceName.Substring(startTraitIdx);
            // An underscore after the '@' means the trait is not at the end of the name, so the
            // name is rejected instead of being parsed with a wrong package.
            if (trait.Contains("_"))
                throw new System.ArgumentException("A resources trait can't contain any underscores and must be at the end of the asset name");

            // A name ending in "@" reaches this check with an empty trait.
            if (string.IsNullOrEmpty(trait))
                throw new System.ArgumentException("A resources trait was set but it did not have a value.");

            return true;
        }

        /// <summary>Gets a resource's catalog AND name</summary>
        /// <exception cref="MARInvalidAssetNameException"></exception>
        /// <param name="resourceName">The resource name to extract the catalog and name</param>
        /// <returns>The resource's catalog and name</returns>
        public static string GetCatalogAndSpriteName(string resourceName)
        {
            if (!IsValidNamingConvention(resourceName))
                throw new MARInvalidAssetNameException(resourceName);

            //0 = first index of string
            int endCatalogIdx = resourceName.LastIndexOf('_');
            return resourceName.Substring(0, endCatalogIdx);
        }

        /// <summary>Retrieves a sprite using the asset's name.</summary>
        /// <exception cref="MARInvalidAssetNameException"></exception>
        /// <exception cref="MARHubNotInitException"></exception>
        /// <exception cref="MARPackageNameException"></exception>
        /// <param name="resourceName">The resource name</param>
        /// <returns>The Sprite loaded by the resource name, or null if not found</returns>
        public static Sprite GetResourceByName(string resourceName)
        {
            // Local resources are tried first; the bundle lookup runs only when the local load
            // returns null.
            Sprite sprite = GetResourceByName(resourceName, false);

            //bundle assets might be a local catalog only and loaded the same way as a regualr asset
            if (sprite == null)
            {
                sprite = GetResourceByName(resourceName, true);
            }

            return sprite;
        }

        /// <summary>Retrieves a sprite using the asset's name.</summary>
        /// <exception cref="MARInvalidAssetNameException"></exception>
        /// <exception cref="MARHubNotInitException"></exception>
        /// <exception cref="MARPackageNameException"></exception>
        /// <param name="resourceName">The resource name</param>
        /// <param name="isAssetBundleAsest">Is this asset to retrieve part of an asset bundle</param>
        /// <returns>The Sprite loaded by the resource name, or null if not found</returns>
        public static Sprite GetResourceByName(string resourceName, bool isAssetBundleAsest)
        {
            // The catalog prefix is what the bundle manifest is keyed on, so it is read before
            // choosing between the bundle path and the resource path.
            string catalogName = GetCatalogName(resourceName);
            if (isAssetBundleAsest)
            {
                string bundleName = MARSettings.instance.bundleManifest.GetBundleNameForCatalog(catalogName);
                // An unregistered catalog is logged and returns null instead of throwing, so the
                // public overload's fallback still ends with null.
                if (string.IsNullOrEmpty(bundleName))
                {
                    MARLogger.LogError("CatalogUtility", "Unable to find '" + resourceName + "'s Asset Bundle. Please make sure you registered it or the name is correct");
                    return null;
                }

                CatalogElement element = new CatalogElement(isAssetBundleAsest, resourceName);
                element.bundleName = bundleName;

                // Only a fully downloaded bundle is read; this path never starts a download, which
                // is left to VerifyAvailability.
                if (GetBundleStatus(element.bundleName) == DownloadStatus.Complete)
                {
                    return MARHub.bundleLoader.GetSpriteFromBundle(element, null);
                }
                else
                {
                    MARLogger.LogWarning("CatalogUtility.GetResourceByName(\"" + resourceName + "\", true)",
                        element.name + "'s bundle '" + element.bundleName + "' has not been downloaded yet. Please call VerifyAvailability(\"" + element.catalogName + "\") before requesting assets with this function");
                    return null;
                }
            }

            // The Resources path nests catalog and active package folders and appends the package
            // as a suffix: "ui_button" with package "hd" loads "ui/hd/ui_button_hd".
            string resourcePath = catalogName + "/" + MARHub.activePackageName + "/" + resourceName + "_" + MARHub.activePackageName;
            return Resources.Load<Sprite>(resourcePath);
        }

        /// <summary>
        /// Registers the catalog to bundle so that the MARHub can find the Asset Bundle that is meant to include this catalog's assets
        /// </summary>
        /// <param name="catalog">The catalog that will use the bundle</param>
        /// <param name="bundle">The target bundle that contains the catalog's assets</param>
        /// <param name="overrideExisting">If set to <c>true</c> the value will overwrite the existing link to the bundle for this catalog.</param>
        public static void RegisterCatalogToBundle(string catalog, string bundle, bool overrideExisting = false)
        {
            MARSettings.instance.bundleManifest.RegisterCatalogToBundle(catalog, bundle, overrideExisting);
        }

        /// <summary>
        /// Gets the resource from a catalog element
        /// </summary>
        /// <param name="element">The element that represents the resource</param>
        /// <param name="requester">The requester.</param>
        /// <returns></returns>
        public static Sprite GetResourceByElement(CatalogElement element, SpriteSubstituter requester)
        {
            return ResourceCatalog.GetResourceByElement(element, requester);
        }

        /// <summary>
        /// Verifies that a catalog's Asset Bundle is downloaded/available for loading. Also intiates a download (iff required) to verify assets are available across MAR
        /// </summary>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <returns>True if the catalog is already downloaded; otherwise, false if the catalog needs to be downloaded</returns>
        /// <exception cref="MAR.Exceptions.MARException">You most register/load a Catalog before you can verify it has been downloaded</exception>
        public static bool VerifyAvailability(string catalogName)
        {
            // An unregistered catalog passes the manifest's result straight to the bundle check,
            // so how that value is handled there decides the outcome.
            string bundleName = MARSettings.instance.bundleManifest.GetBundleNameForCatalog(catalogName);
            return VerifyBundleAvailability(bundleName);
        }

        /// <summary>
        /// Determines wheather a bundle has been downloaded or not
        /// </summary>
        /// <param name="bundleName">Name of the bundle to check</param>
        /// <returns></returns>
        public static bool VerifyBundleAvailability(string bundleName, SpriteSubstituter requester = null)
        {
            DownloadStatus status = MARHub.bundleLoader.GetBundleStatus(bundleName);

            if (status == DownloadStatus.Complete)
            {
                return true;
            }
            else if (status != DownloadStatus.Downloading_Bundle && status != DownloadStatus.Downloading_Manifest)
            {
                // The requester is passed along with the download request.
                MARHub.bundleLoader.DownloadBundle(bundleName, requester);
            }

            return false;
        }

        /// <summary>Determines whether a catalog's bundle is available for use (if no assets were specified to be in an external bundle then the catalog is a 'local' catalog iface available</summary>
        /// <param name="catalogName">Name of the catalog to check the bundle's availability</param>
        /// <returns>True if the bundle is available for this catalog; otherwise false - there is no external bundle for this catalog</returns>
        public static bool IsAvailable(string catalogName)
        {
            string bundleName = MARSettings.instance.bundleManifest.GetBundleNameForCatalog(catalogName);

            return GetBundleStatus(bundleName) == DownloadStatus.Complete;
        }

        public static bool IsBundleAvailable(string catalogName)
        {
            // The argument is looked up in the manifest as a catalog name.
            string bundleName = MARSettings.instance.bundleManifest.GetBundleNameForCatalog(catalogName);
            DownloadStatus status = MARHub.bundleLoader.GetBundleStatus(bundleName);

            return status == DownloadStatus.Complete ? true : false;
        }

        static DownloadStatus GetBundleStatus(string bundleName)
        {
            DownloadStatus status = MARHub.bundleLoader.GetBundleStatus(bundleName);
            return status;
        }

        /// <summary>Retrieves a sprite using the asset's name. This function will look through bundle assets and local assets.</summary>
        /// <exception cref="MARInvalidAssetNameException"></exception>
        /// <exception cref="MARHubNotInitException"></exception>
        /// <exception cref="MARPackageNameException"></exception>
        /// <param name="resourceName">The resource name.</param>
        /// <returns>The Sprite loaded by the resource name, or a default missing sprite if not found</returns>
        [System.Obsolete("CatalogUtility.TryToGetResourceByName has been renamed to CatalogUtility.GetResourceByName", true)]
        public static Sprite TryToGetResourceByName(string resourceName)
        {
            // Marked obsolete with error=true, so any call fails to compile; the body is never
            // reached from compiled callers.
            return null;
        }
    }
}
