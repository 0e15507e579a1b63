using System.Collections;
using System.Collections.Generic;
using MAR.Logging;
using UnityEngine;
using MAR.Catalogs;
using MAR.AssetBundles;
using MAR.Exceptions;
using MAR.Utility;

namespace MAR
{
    /// <summary>
    /// The static API layer that should be exposed to outside systems. It wraps all internal classes at the moment so that it can 
    /// easily control the entry points to systems. This might change in the future.
    /// </summary>
    public class MARHub
    {
        private const string MARHUB_LOGGER_CONTEXT = "MARHub";
        private const string SETTINGS_OBJECT_NAME = "MARSettings";

        // Package Type
        private static string m_PackageType = null;
        private static IMARCallbacks m_UserCallbacks;

        // Init
        private static bool m_WasInit = false;
        
        // Supporting Systems
        private static bool m_IsDebug = UnityEngine.Debug.isDebugBuild;

        //MARSettings
        private static MARSettings m_Settings;

        // Asset Bundles
        private static BundleLoader m_BundleLoader;


        /// <summary>
        /// Returns the name of assets MAR is loading by.
        /// </summary>
        public static string activePackageName { get { return m_PackageType; } }

        /// <summary>
        /// Starts from Debug.isDebugBuild and is overwritten by the isDebug argument on Init.
        /// </summary>
        internal static bool isDebug { get { return m_IsDebug; } }


        internal static IMARCallbacks userCallbacks
        {
            get
            {
                return m_UserCallbacks;
            }
            // Swaps the log listener along with the callbacks, so the old callbacks stop receiving
            // log messages. A null value is not added to the list.
            set
            {
                MARLogger.RemoveListener(m_UserCallbacks);
                m_UserCallbacks = value;
                if (m_UserCallbacks != null)
                {
                    MARLogger.AddListener(m_UserCallbacks);
                }
            }
        }

        internal static IMARBundleCallbacks userBundleCallbacks { get { return m_UserCallbacks as IMARBundleCallbacks; } }

        /// <summary>
        /// This is here so that we can safely call Init when in Editor and without causing any issues
        /// </summary>
        public static bool wasInit 
        {
            // Always true in edit mode, so InternalInit does nothing there.
            get
            {
                if(Application.isPlaying == false)
                {
                    return true;
                }


                return m_WasInit;
            }
            internal set
            {
                m_WasInit = value;
            }
        }

        #region Init

        private static void InternalInit(string packageName, bool isDebug, IMARCallbacks callbacks)
        {
            if (!wasInit)
            {
                m_IsDebug = isDebug;
                // Callbacks are set before ChangePackageType so that its log messages already
                // reach the user.
                userCallbacks = callbacks;
               
                m_PackageType = packageName;
                MARLogger.Log(MARHUB_LOGGER_CONTEXT, "Init(" + m_PackageType + ")");
                // Throws MARException for an unknown package, which leaves wasInit false.
                ChangePackageType(packageName);
            }
        }

        /// <summary>
        /// Inits the MARCatalog System, must be called before using any functionality.
        /// </summary>
        /// <param name="packageName">Base Package Type to use.</param>
        /// <param name="isDebug">Executes extra work that will cause a slowdown when Debug is enabled.</param>
        /// <param name="callbacks">API user that will be updated during messages.</param>
        public static void Init(string packageName, bool isDebug, IMARCallbacks callbacks)
        {
            // Does not create a BundleLoader, so bundleLoader throws after this form of init.
            InternalInit(packageName, isDebug, callbacks);
            wasInit = true;
        }

        /// <summary>
        /// Inits the MARCatalog and MAR Asset Bundle System, must be called before using any functionality.
        /// </summary>
        /// <param name="packageName">Base Package Type to use.</param>
        /// <param name="isDebug">Executes extra work that will cause a slowdown when Debug is enabled.</param>
        /// <param name="callbacks">API user that will be updated during messages.</param>
        public static void InitWithAssetBundleSupport(string packageName, IMARBundleCallbacks callbacks, bool isDebug, string assetBundleVersion = null)
        {
            if (!wasInit)
            {
				{
                	InternalInit(packageName, isDebug, callbacks);

                    if (MARSettings.instance.usingAssetBundles == false)
                    {
                        MARLogger.LogWarning(MARHUB_LOGGER_CONTEXT, "You have called InitWithAssetBundleSupport but MARSettings currently has useAssetBundles equal to false. Please turn that on as MAR will ingore Asset Bundles in the current state");
                        // Returns before wasInit is set, so a later Init call will run the
                        // initialisation again.
                        return;
                    }

                    if(!string.IsNullOrEmpty(assetBundleVersion))
                    {
                        MARLogger.Log(MARHUB_LOGGER_CONTEXT, " Asset Bundle Version has been set to: " + assetBundleVersion);
                        BundleManifest manifest = MARSettings.instance.bundleManifest;
                        // Overrides the version stored on the shared manifest asset for the
                        // session.
                        manifest.assetBundleVersion = assetBundleVersion;
                    }
                    else
                    {
                        MARLogger.Log(MARHUB_LOGGER_CONTEXT, "Asset Bundle Version that was processed was null or empty reverting to the baked in version " + MARSettings.instance.bundleManifest.assetBundleVersion);
                    }


                    if (useBundlesForCurrentState && m_BundleLoader == null)
                {
						m_BundleLoader = new BundleLoader();
					}
				}

				wasInit = true;
			}
        }

        /// <summary>
        /// Throws if no callbacks were given at init.
        /// </summary>
        internal static Coroutine StartCoroutine(IEnumerator routine)
        {
            return m_UserCallbacks.StartCoroutine(routine);
        }

        #endregion



        #region Unload
        /// <summary>
        /// Forcefully removes all currently cached objects.
        /// </summary>
        public static void ClearCachedAssets(bool unloadBundles = false)
        {
            // The resource loader cache and any bundle asset caches are cleared; with unloadBundles
            // the bundles no substituter uses are unloaded too.
            ResourceLoader.ClearCache();
            if (!isBundleLoaderNull)
            {
                bundleLoader.ClearCachedAssets();
                if (unloadBundles)
                {
                    bundleLoader.UnloadUnusedBundles(false);
                }
            }
        }

        /// <summary>
        /// Will unload/unpack the asset bundle with the given name. It will remove the spites it contains and all respective listners.
        /// The only way to load this bundle again would be to query an asset inside of it.
        /// </summary>
        /// <param name="bundleName"></param>
        /// <param name="unloadAllLoadedObjects"></param>
        public static void UnloadAssetBundle(string bundleName, bool unloadAllLoadedObjects = false)
        {
            bundleLoader.UnloadAssetBundle(bundleName, unloadAllLoadedObjects);
        }

        #endregion



        public static bool useBundlesForCurrentState
        {
            get
            {
                {
#pragma warning disable 0162
                    
                    if (MARSettings.instance.usingAssetBundles)
                    {
                        return true;
                    }
#pragma warning restore 0162

                    return false;
                }
            }
        }

      
        #region Package Type
        /// <summary>
        /// Sets what package type MAR will use when loading resources.
        /// </summary>
        public static void ChangePackageType(string packageName)
        {
            MARLogger.Log(MARHUB_LOGGER_CONTEXT, "Package type changed to " + packageName);
            if (ChangePackageIfValid(packageName))
            {
                // Clear the resource loader cache.
                ResourceLoader.ClearCache();
                // Runs PackageTypeChanged a second time; ChangePackageIfValid has already called
                // it.
                if (!isBundleLoaderNull)
                {
                    bundleLoader.PackageTypeChanged();
                }
                // Will also update the assets.
                SpriteSubstituter.RefreshAllAssets();
              
            }
            else
            {
                MARLogger.LogError(MARHUB_LOGGER_CONTEXT, "Package name '" + packageName + "' is not a valid name");
            }
        }

        /// <summary>
        /// Never returns false. An invalid name throws, so the error branch in ChangePackageType is
        /// not reached.
        /// </summary>
        internal static bool ChangePackageIfValid(string changeRequest)
        {
            List<Package> packages = settings.packages;

            for (int i = 0; i < packages.Count; i++)
            {
                if (packages[i].name.Equals(changeRequest))
                {
                    m_PackageType = changeRequest;

                    if (m_BundleLoader != null)
                    {
                        bundleLoader.PackageTypeChanged();
                    }

                    return true;
                }
            }

            throw new MARException("'" + changeRequest + "' is not a valid package name. MAR needs a valid package for assets to load. Please refer to MARSettings for all valid package names.");

        }
        #endregion

        public static void AddDebugListener(ILogListener listener)
        {
            MARLogger.AddListener(listener);
        }

        public static void RemoveDebugListener(ILogListener listener)
        {
            MARLogger.RemoveListener(listener);
        }

        #region BundleLoader



        /// <summary>
        /// Throws when no bundle loader was created, including after plain Init or with bundles
        /// disabled.
        /// </summary>
        public static BundleLoader bundleLoader
        {
            get
            {
                if(m_BundleLoader == null)
                {
                    throw new MARException("MARHub has not been init. Please call MARHub.Init before trying to access other systems");
                }

                return m_BundleLoader;
            }
        }
        #endregion

        internal static bool isBundleLoaderNull { get { return m_BundleLoader == null; } }



        #region IMARCallbacks
        /// <summary>
        /// Returns null when the callbacks do not support bundles; adding null to a delegate is
        /// harmless.
        /// </summary>
        internal static BundleDownloadProgressCallback OnBundleDownloadRequired(string bundleName, bool isCached)
        {
            if(userCallbacks is IMARBundleCallbacks)
            {
                return (userCallbacks as IMARBundleCallbacks).OnBundleDownloadRequired(bundleName, isCached);
            }

            return null;
        }

        /// <summary>
        /// varent is not forwarded.
        /// </summary>
        internal static void OnBundleDownloadComplete(string bundleName, string varent)
        {
            if (userCallbacks is IMARBundleCallbacks)
            {
                userBundleCallbacks.OnBundleDownloadComplete(bundleName);
            }
        }

        internal static void OnBundleDownloadFailed(string bundleName, string url, string error)
        {
            if (userCallbacks is IMARBundleCallbacks)
            {
                userBundleCallbacks.OnBundleDownloadFailed(bundleName, url, error);
            }
        }
        internal static void OnNewBundleVersionAvailable()
        {
            if (userCallbacks is IMARBundleCallbacks)
            {
                userBundleCallbacks.OnNewBundleVersionAvailable();
            }
        }

        internal static void OnBundleDeleteComplete(string bundleName)
        {
            if (userCallbacks is IMARBundleCallbacks)
            {
                userBundleCallbacks.OnBundleDeleteComplete(bundleName);
            }
        }

        internal static void OnBundleDeleteFailed(string bundleName, string url, string error)
        {
            if (userCallbacks is IMARBundleCallbacks)
            {
                userBundleCallbacks.OnBundleDeleteFailed(bundleName, url, error);
            }
        }
        #endregion


        #region Settings
        /// <summary>
        /// Used to inform the client they stil need to make MARSettings. There we no error logging added. 
        /// The isSettingsCreated builds the cache needed and reports false if the settings could not be found.
        /// Because of that any use of settings, should happen after a call to isSettingsCreated that returns true.
        /// </summary>
        public static bool isSettingsCreated
        {
            get
            {
                // Caches only a successful load, so a missing settings asset is looked up again on
                // each call.
                if(m_Settings != null)
                {
                    return true;
                }

                m_Settings = Resources.Load(SETTINGS_OBJECT_NAME, typeof(UnityEngine.Object)) as MARSettings;
                return m_Settings != null;
            }
        }
        /// <summary>
        /// Returns the current MARSettings for the app.
        /// </summary>
        public static MARSettings settings
        {
            get
            {
                if (m_Settings == null)
                {
                    m_Settings = Resources.Load(SETTINGS_OBJECT_NAME, typeof(UnityEngine.Object)) as MARSettings;

                    // In edit mode a missing asset returns null instead of throwing.
                    if (Application.isPlaying && m_Settings == null)
                    {
                        throw new MARException("Unable to find MARSettings. Please check to make sure it's in a root resources folder and is named 'MARSettings'.");
                    }
                }


                return m_Settings;
            }
        }

        #endregion
    }


}
