/*
 * Keeps one BundleSupervisor per asset bundle name and routes sprite requests from
 * SpriteSubstituter to them. A request first resolves a supervisor: an existing one is returned
 * once Complete or Unloaded, otherwise the requester is queued on it, while an unknown bundle is
 * checked through the manifest and CatalogUtility before any supervisor exists. DownloadBundle
 * creates and registers supervisors, points them at the manifest's bundle root and starts them.
 * The unload, cache, retry, update and status methods fan out over the same shared list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MAR.AssetBundles;
using UnityEngine;
using UnityEngine.Scripting;
using System.Linq;
using MAR.Logging;
using MAR.Catalogs;

namespace MAR.AssetBundles
{
    [Preserve]
    public class BundleLoader
    {
        /// <summary>
        /// Supervisors are added only by DownloadBundle, and only when no entry matches the name;
        /// the unload methods remove them.
        /// </summary>
        private List<BundleSupervisor> m_BundleSupervisors = new List<BundleSupervisor>();

        private BundleManifest m_Manifest;
        protected BundleManifest manifest
        {
            get
            {
                // Cached after the first non-null read; while the settings hold no manifest, the
                // lookup repeats on every access.
                if(m_Manifest == null )
                {
                    m_Manifest = MARSettings.instance.bundleManifest;
                }
                return m_Manifest;
            }
        }
        internal BundleSupervisor this[string bundleName]
        {
            get
            {
                // Compares bundleNameHash with string.GetHashCode of the requested name and
                // returns the first match or null; a null name throws here.
                return m_BundleSupervisors.FirstOrDefault(s => s.bundleNameHash == bundleName.GetHashCode());
            }
        }

        public List<BundleSupervisor> bundleSupervisors { get { return m_BundleSupervisors; } }

        internal DownloadStatus GetBundleStatus(string bundleName)
        {
           

            BundleSupervisor supervisor = this[bundleName];
            if(supervisor != null)
            {
                return supervisor.bundleStatus;
            }

            // A bundle with no supervisor reports NotStarted, including one removed by
            // UnloadAssetBundle.
            return DownloadStatus.NotStarted;
        }

        internal BundleSupervisor GetBundleSupervisor(CatalogElement element, SpriteSubstituter requester)
        {
#pragma warning disable 0162
            BundleSupervisor supervisor = this[element.bundleName];
            if (supervisor != null)
            {
                // Only these two states hand the supervisor straight back. Any other state, such
                // as Downloading_Bundle or a failure, queues the requester and still returns the
                // supervisor, so callers load from it regardless.
                if(supervisor.bundleStatus == DownloadStatus.Complete || supervisor.bundleStatus == DownloadStatus.Unloaded)
                {
                    return supervisor;
                }

                // Queue it up
                supervisor.AddToDownloadQueue(requester);
            }
            else
            {
                // With no supervisor yet, every path returns null: an unknown catalog or an empty
                // bundle name logs and returns, and otherwise the availability check starts and
                // null falls through.
                if(!manifest.IsCatalogDefined(element.catalogName))
                {
                    MARLogger.LogError("Bundle Loader", element.catalogName + " is not registered to MAR. These Assets can not be loaded.");
                    return null;
                }

                if (string.IsNullOrEmpty(element.bundleName))
                {
                    MARLogger.LogWarning("Bundle Loader", element.catalogName + " does not have an Asset Bundle Defined. It will not be loaded");
                    return null;
                }

                // Will do a check to see if the bundle is available. First step in the process.
                CatalogUtility.VerifyBundleAvailability(element.bundleName, requester);
            }
           #pragma warning restore 0162
            return supervisor;
        }

        internal Sprite GetSpriteFromBundle(CatalogElement element, SpriteSubstituter requester)
        {
            BundleSupervisor supervisor = GetBundleSupervisor(element, requester);

            if(supervisor != null)
            {
                Sprite sprite = supervisor.LoadSprite(element.name, requester);
                // The fallback is tried only when a supervisor exists and yields no sprite; a null
                // supervisor returns null without it. A bundle fallback recurses, following the
                // chain until one loads or none is left; a Resources fallback loads without
                // caching.
                if(sprite == null && element.fallback != null)
                {
                    return element.fallback.isAssetBundleAsset ? GetSpriteFromBundle(element.fallback, requester) : ResourceLoader.LoadSprite(element.fallback, false);
                }
                return sprite;
            }

            return null;
        }

        internal Sprite[] GetSpriteAndSubAssetsFromBundle(CatalogElement element, SpriteSubstituter requester)
        {
            BundleSupervisor supervisor = GetBundleSupervisor(element, requester);

            if (supervisor != null)
            {
                Sprite[] sprite = supervisor.LoadSpriteAndSubAssets(element.name, requester);
                if(sprite == null && element.fallback != null)
                {
                    // Same resolution as GetSpriteFromBundle, except a Resources fallback loads
                    // with caching on.
                    return element.fallback.isAssetBundleAsset ? GetSpriteAndSubAssetsFromBundle(element.fallback, requester) : ResourceLoader.LoadSpriteAndSubAssets(element.fallback, true);
                }

                return sprite;
            }

            return null;
        }

        internal void DownloadBundle(string bundleName)
        {
            DownloadBundle(bundleName, null);
        }

        /// <summary>
        /// Returns false, so DownloadBundle and UnloadAndDeleteBundle always ask the manifest for
        /// the non-dynamic bundle root.
        /// </summary>
        bool IsDynamic(string bundleName)
        {
            return false;
        }

        internal void DownloadBundle(string bundleName, SpriteSubstituter requester)
        {

            BundleSupervisor bundle = this[bundleName];

            if (bundle == null)
            {
                // Brand New
                bundle = new BundleSupervisor(bundleName, this);
                m_BundleSupervisors.Add(bundle);
            }

            // Runs on every call, so a repeated request for one bundle adds another progress
            // delegate; if the user callbacks are not IMARBundleCallbacks, userBundleCallbacks is
            // null and this throws.
            bundle.progressCallback += MARHub.userBundleCallbacks.OnBundleDownloadRequired(bundleName, false);
           
            if (requester != null)
            {
                bundle.AddToDownloadQueue(requester);
            }

            bool isDynamic = IsDynamic(bundleName);
            bundle.rootURL = manifest.GetBundleRoot(isDynamic);
            bundle.DownloadBundle(isDynamic);
        }

        public void UnloadAndDeleteBundle(string bundleName)
        {
            BundleSupervisor supervisor = this[bundleName];
            if (supervisor != null)
            {
                // A known supervisor leaves the list before deletion; an unknown name gets a
                // throwaway supervisor that is never registered, so deletion also covers bundles
                // this loader never downloaded.
                m_BundleSupervisors.Remove(supervisor);
            }
            else
            {
                // We don't have this bundle in cache so let's create a temp supervisor, but it won't be saved
                supervisor = new BundleSupervisor(bundleName, this);
            }

            if (string.IsNullOrEmpty(supervisor.rootURL))
            {
                supervisor.rootURL = manifest.GetBundleRoot(IsDynamic(bundleName));
            }

            supervisor.UnloadAndDelete();
        }

        public void UnloadUnusedBundles(bool unloadDynamic)
        {
            Dictionary<string, int> assets = SpriteSubstituter.PollUsedAssets();

            // Walks backwards so RemoveAt does not shift unvisited entries. With unloadDynamic
            // false every supervisor is considered; with true, only those whose isDynamic is set.
            // A supervisor stays if its bundleName is a key of the dictionary from PollUsedAssets.
            for (int i = m_BundleSupervisors.Count - 1; i >= 0; i--)
            {
                if(!unloadDynamic || m_BundleSupervisors[i].isDynamic)
                {
                    if (!assets.ContainsKey(m_BundleSupervisors[i].bundleName))
                    {
                        m_BundleSupervisors[i].UnloadAssetBundle(true);
                        m_BundleSupervisors.RemoveAt(i);
                    }
                }
            }
        }

        public void ClearCachedAssets()
        {
            for (int i = 0; i < m_BundleSupervisors.Count; i++)
            {
                m_BundleSupervisors[i].ClearAssetCache();
            }
        }

        public void CheckForBundleUpdate()
        {
            // Each supervisor receives the enumerator the previous one returned, starting from
            // null, and only the one returned by the last supervisor is started through MARHub.
            IEnumerator req = null;

            for (int i =0; i < m_BundleSupervisors.Count; i ++)
            {
                req = m_BundleSupervisors[i].CheckForBundleUpdate(req);
            }

            MARHub.StartCoroutine(req);
        }

        public float GetBundleDownloadProgress()
        {
            // Outside play mode wasInit is always true. The result is the mean downloadProgress,
            // e.g. 1 and 0.5 give 0.75; with an empty list the float division 0/0 yields NaN.
            if (MARHub.wasInit)
            {
                float progress = 0;
                for (int i = 0; i < m_BundleSupervisors.Count; i++)
                {
                    progress += m_BundleSupervisors[i].downloadProgress;
                }
                return progress / m_BundleSupervisors.Count;
            }

            return 0;
        }

        public bool BundleDownloadQueueComplete()
        {
            for (int i = 0; i < m_BundleSupervisors.Count; i++)
            {
                Debug.Log("Checking: " + m_BundleSupervisors[i].bundleName + " | " + m_BundleSupervisors[i].bundleStatus);
                // An empty list counts as complete. Any other status, Unloaded and failures
                // included, returns false at the first such supervisor, so logging stops there.
                if (m_BundleSupervisors[i].bundleStatus != DownloadStatus.Complete)
                {
                    return false;
                }
            }

            return true;
        }

        public void RetryFailedDownloads()
        {
            for (int i = 0; i < m_BundleSupervisors.Count; i++)
            {
                m_BundleSupervisors[i].RetryDownload();
            }
        }

        public void UnloadAssetBundle(string bundleName, bool unloadAllLoadedObjects = false)
        {
            int hash = bundleName.GetHashCode();
            
            BundleSupervisor supervisor = this[bundleName];

            if (supervisor != null)
            {
                // The supervisor also leaves the list, so GetBundleStatus then reports NotStarted
                // and a later request goes through the availability check again.
                supervisor.UnloadAssetBundle(unloadAllLoadedObjects);
            }

            m_BundleSupervisors.Remove(supervisor);
        }

        public void PrintSupervisorList()
        {
            Debug.Log(GetSupervisorStatusLog());
        }

        public string GetSupervisorStatusLog()
        {
            if (m_BundleSupervisors.Count == 0)
            {
                return "No Bundles are loaded at this time";
            }

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < m_BundleSupervisors.Count; i++)
            {
                m_BundleSupervisors[i].PopulateStatusBuilder(ref builder);
            }

            return builder.ToString();
        }

        internal void PackageTypeChanged()
        {
            for (int i = 0; i < m_BundleSupervisors.Count; i++)
            {
                // MARHub calls this when the active package changes.
                m_BundleSupervisors[i].OnPackageChanged();
            }
        }
    }
}
