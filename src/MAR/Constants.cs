using System;
using MAR.AssetBundles;
using UnityEngine;

namespace MAR
{
    public static class Constants
    {
        public const string ROOT_FOLDER_NAME = "Assets/";
        public const string SCRIPTS_FOLDER_PATH = "Scripts/Sprite Catalogs/";
        public const string SCRIPTABLEOBJECTS_FOLDER_PATH = "Scriptable Objects/Sprite Catalogs/Resources/";
        public const string IMAGES_FOLDER_PATH = "Images/";
        public const string IMAGES_ASSETBUNDLE_PATH = "Images/AssetBundles/";
        public const string IMAGES_RESOURCE_PATH = "Images/Resources/";
        public const string MAR_FOLDER_PATH = "Assets/MAR/";
        public const string MAR_GENERATED_CALLSES_PATH = "Assets/MAR/Generated Classes/";

        public const string HD_IMAGE_PATH = "HD/";
        public const string SD_IMAGE_PATH = "SD/";
        public const string UD_IMAGE_PATH = "UD/";

        public const string MAR_LABEL = "MAR-Controlled";

        public const string MAR_CATALOG_TYPES_ENUM_PATH = "Generated Classes/MARCatalogTypes.cs";

        public const string GENERATED_CLASS_POSTFIX = "Resources";

        public const string BUNDLE_INFO_CLASS_PATH = "Assets/MAR/Generated Classes/Asset Bundle Info";
        public const string BUNDLE_INFO_XML_NAME = "{0} Asset Bundle Info.txt";

        public const string DEFAULT_DOWNLOADING_MESSAGE = "Downloading Assets";
        /// <summary>
        /// Prefix for per-bundle keys that hold the cached bundle version.
        /// </summary>
        public const string BUNDLE_CACHED_VERSION_PREFIX_KEY = "MARBundleLoader.CachedBundle.";

        /// <summary>
        /// Name of the root manifest that Unity writes for the bundle build, with the .manifest
        /// file beside it.
        /// </summary>
        public const string UNITY_MANIFEST_ROOT_NAME = "marassetbundles";
        public const string UNITY_MANIFEST_NAME = "marassetbundles.manifest";

        public const string MAR_CONCORD_FILE_NAME = "marconcord.yaml";
    }

    /// <summary>
    /// Contains all type of traints MAR supports. These traits are xml elements in the traints set.
    /// </summary>
    public static class Traits
    {
        // Catalog Element Traits

        /// <summary>
        /// Used as a fallback if the current file isn't found during download or loaded in editor.
        /// </summary>
        public const string FALL_BACK = "fallback";

    }

    /// <summary>
    /// Receivers calls related to the MAR progress. Use this to create visuals around progress, like a progress bar.
    /// </summary>
    public interface IMARCallbacks  : MAR.Logging.ILogListener
    {
        /// <summary>
        /// Used to allow MAR to call start courtines, we can not be a MonoBehaviour though :(.
        /// </summary>
        /// <param name="routine"></param>
        UnityEngine.Coroutine StartCoroutine(System.Collections.IEnumerator routine);

        /// <summary>
        /// Plain IMARCallbacks users only get this and the log methods. Bundle events need
        /// IMARBundleCallbacks.
        /// </summary>
        void OnDownloadFailed(string name, string url, string error);
    }


    /// <summary>
    /// Special Callbacks for Asset Bundles. This is will pick up where IMARCallbacks left off using inheritance.
    /// </summary>
    public interface IMARBundleCallbacks : IMARCallbacks
    {

        /// <summary>
        /// Passes a delegate to the api layer of MAR that is used to communicate progress of bundle downloads.
        /// </summary>
        BundleDownloadProgressCallback OnBundleDownloadRequired(string bundleName, bool isCached);

        /// <summary>
        /// Called when all files have downloaded and deemed ready for use.
        /// </summary>
        void OnBundleDownloadComplete(string bundleName);

        /// <summary>
        /// Called when one of more of the files needed for MAR can not be downloaded.
        /// </summary>
        /// <param name="bundleName"></param>
        /// <param name="url"></param>
        /// <param name="error"></param>
        void OnBundleDownloadFailed(string bundleName, string url, string error);

        /// <summary>
        /// Called when a bundle is unloaded.
        /// </summary>
        /// <param name="bundleName"></param>
        /// <param name="unloadAllLoadedObjects"></param>
        void OnBundleUnloaded(string bundleName, bool unloadAllLoadedObjects);

        /// <summary>
        /// Called to indicate that a new Bundle Version is available.
        /// </summary>
        void OnNewBundleVersionAvailable();

        /// <summary>
        /// Called to indicate that the cached version could be deleted
        /// </summary>
        /// <param name="bundleName"></param>
        void OnBundleDeleteComplete(string bundleName);

        /// <summary>
        /// Called to indicated the cached version could not be deleted
        /// </summary>
        /// <param name="bundleName"></param>
        /// <param name="url"></param>
        /// <param name="error"></param>
        void OnBundleDeleteFailed(string bundleName, string url, string error);
    }
}
