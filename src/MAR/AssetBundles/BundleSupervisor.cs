namespace MAR.AssetBundles
{
    #region Usings
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using System;
    using System.Text;
    using System.IO;
    using YamlDotNet.Core;
    using YamlDotNet.Serialization;
	using MAR.Catalogs;
    #endregion
    /// <summary>
    /// A BundleSupervisor is used for managing when to load and unload specific Asset Bundles.
    /// </summary>
    public class BundleSupervisor
    {
        #region Types


        #endregion
        #region Variables
        #region Internals
        /// <summary>
        /// Primary key used for manipulating PlayerPrefs
        /// </summary>
        const string LAST_HASH_BUNDLE_KEY = "MAR:BundleSupervisor:BundleHash:";

        /// <summary>
        /// Keep track of our download progress
        /// </summary>
        float m_BundleDownloadProgress;

        /// <summary>
        /// Stored name of the Asset Bundle.
        /// </summary>
        protected string m_BundleName;

        /// <summary>
        /// Stored instance of the downloaded Asset Bundle.
        /// </summary>
        AssetBundle m_AssetBundle;

        /// <summary>
        /// use this to callback anything that needs to be manipulated after the bundle is downloaded.
        /// </summary>
        Action m_OnBundleDownloaded;
        #endregion
        #region Public
        /// <summary>
        /// Progress callback while downloading bundles.
        /// </summary>
        public BundleDownloadProgressCallback progressCallback;
        #endregion

        #region Private
        private string m_VarentOrPackageName;

        /// <summary>
        /// Root URL that the bundle and manifest file names are appended to.
        /// </summary>
        public string rootURL;

        private bool m_IsDynamic;

        /// <summary>
        /// This is the hash associated with the bundle that we are trying to download. 
        /// It is will be used by for local caching, verifying the bundle.
        /// </summary>
        Hash128 m_BundleHash;

        /// <summary>
        /// This is a cached copy of the hash so we don't have to keep getting the hash.
        /// </summary>
        int m_BundleNameHash;

        /// <summary>
        /// If we download a manaifest file we store the contents for debugging purposes.
        /// </summary>
        YamlBundleManifest m_YamlManifest;
		#endregion
		#endregion
		#region Cache
		/// <summary>
		/// We cache all assets retireved from the bundle to save on disk IO.
		/// </summary>
		Hashtable m_CachedAssets = new Hashtable();
		#endregion
        #region Properties
        /// <summary>
        /// The name of the bundle that this supervisor is responsible for.
        /// </summary>
        public string bundleName
        {
            get
            {
                return m_BundleName;
            }
        }

        /// <summary>
        /// Access to the <see href="MAR.AssetBundles.BundleLoader.cs:MAR.AssetBundles.BundleLoader">BundleLoader</see> that owns us.
        /// </summary>
        public BundleLoader bundleLoader
        {
            get;
            protected set;
        }

        /// <summary>
        /// Indicates that this bundle was requested via script and not requested in <see href="MAR.AssetBundles.BundleLoader.cs:BundleLoader#downloadOnStartup">downloadOnStartup</see>
        /// </summary>
        public bool isDynamic
        {
            get { return m_IsDynamic; }
            set { m_IsDynamic = value; }
        }

        /// <summary>
        /// Cached value of the bundle name's hash code. Only called once when first accessed.
        /// </summary>
        public int bundleNameHash
        {
            get
            {
                return m_BundleNameHash;
            }
        }
        #endregion
        #region Constructor
        public BundleSupervisor(string bundleName, BundleLoader loader)
        {
            m_BundleName = bundleName;
            // The hash is taken once here, so a null bundle name throws in the constructor.
            m_BundleNameHash = bundleName.GetHashCode();
            // The variant is lower-cased because it forms part of both the bundle URL and the
            // asset names loaded from the bundle.
            m_VarentOrPackageName = MARHub.activePackageName.ToLower();
            m_AssetBundle = null;
            bundleStatus = DownloadStatus.NotStarted;
            bundleLoader = loader;
        }
        #endregion
		#region Image Operations
		/// <summary>
		/// Clear out the dictionary of all downloaded assets.
		/// </summary>
		public void ClearAssetCache()
		{
			m_CachedAssets.Clear();
		}
        #endregion
        #region Sprite Substitution
        /// <summary>
        /// Get the status of the asset bundle.
        /// </summary>
        public DownloadStatus bundleStatus
        {
            get;
            protected set;
        }

        /// <summary>
        /// Delete the asset bundle and unload it and all cached downloads associated in <see href="MAR.AssetBundles.BundleSupervisor.cs:MAR.AssetBundles.BundleSupervisor">BundleSupervisor</see> 
        /// </summary>
        public void UnloadAndDelete()
        {
            MARHub.StartCoroutine(DeleteBundleRoutine());
        }

        /// <summary>
        /// Used internally from <see href="MAR.AssetBundles.SpriteSubstituter.cs:MAR.AssetBundles.SpriteSubstituter">SpriteSubstituter</see>
        /// </summary>
        /// <param name="requester"></param>
        public void AddToDownloadQueue( SpriteSubstituter requester )
        {
            if (requester != null)
            {
                m_OnBundleDownloaded += requester.UpdateAssets;
            }
        }
 
        /// <summary>
        /// Attempt to retreive the caches sprite asset.
        /// When the request is made while the bundle is not loaded it will start download.
        /// </summary>
        /// <param name="assetName">Addressible asset that is to be found.</param>
        /// <param name="requester">Who is requesting the sprite, this will be called back when the asset is downloaded.</param>
        /// <returns></returns>
        public Sprite LoadSprite(string assetName, SpriteSubstituter requester)
        {
            if (bundleStatus == DownloadStatus.Complete)
            {
                return LoadSpriteFromCacheOrBundle(assetName);
            }
            else if (bundleStatus == DownloadStatus.Unloaded)
            {
                // Only an unloaded bundle triggers a download here; a bundle still downloading or
                // failed just queues the requester.
                MARHub.StartCoroutine(DownloadBundleRoutine());
            }
            if (requester != null)
            {
                // The requester is called back once when the download finishes or the manifest
                // fails, then the list is cleared.
                m_OnBundleDownloaded += requester.UpdateAssets;
            }
            return null;
        }
        /// <summary>
        /// Attempt to retreive the caches sequence of sprites.
        /// </summary>
        /// <param name="assetName"></param>
        /// <param name="requester"></param>
        /// <returns></returns>
        public Sprite[] LoadSpriteAndSubAssets(string assetName, SpriteSubstituter requester)
        {
            if (bundleStatus == DownloadStatus.Complete)
            {
                return LoadSpriteAndSubAssets(assetName);
            }
            else if (bundleStatus == DownloadStatus.Unloaded)
            {
                MARHub.StartCoroutine(DownloadBundleRoutine());
            }
            if (requester != null)
            {
                m_OnBundleDownloaded += requester.UpdateAssets;
            }
            // An empty array rather than null is returned while the bundle is not ready.
            return new Sprite[0];
        }
        /// <summary>
        /// Private version of LoadSprite that will deliever from cache or the bundle.
        /// </summary>
        /// <param name="assetName"></param>
        /// <returns></returns>
        private Sprite LoadSpriteFromCacheOrBundle(string assetName)
        {
            // The cache is keyed by the name's hash code, so two names with the same hash share
            // one entry, and sprite and sprite-array loads of the same name collide.
            int nameHash = assetName.GetHashCode();
            if (!m_CachedAssets.ContainsKey(nameHash))
            {
                Debug.Log(assetName);
                // Assets are stored in the bundle under "name_variant", for example "logo_blue"
                // for asset "logo" and package "Blue".
                m_CachedAssets[nameHash] = m_AssetBundle.LoadAsset<Sprite>(assetName + "_" + m_VarentOrPackageName);
            }
            return (Sprite)m_CachedAssets[nameHash];
        }
        /// <summary>
        /// Private version of LoadSpriteAndSubAssets that will deliver from the cache or the bundle.
        /// </summary>
        /// <param name="assetName"></param>
        /// <returns></returns>
        private Sprite[] LoadSpriteAndSubAssets(string assetName)
        {
            int nameHash = assetName.GetHashCode();

            if (!m_CachedAssets.ContainsKey(nameHash) )
            {
                m_CachedAssets[nameHash] = m_AssetBundle.LoadAssetWithSubAssets<Sprite>(assetName + "_" + m_VarentOrPackageName);
            }
            // A name first loaded as a single sprite is loaded from the bundle again without caching.
            var sprites = m_CachedAssets[nameHash] as Sprite[];
            return sprites ?? m_AssetBundle.LoadAssetWithSubAssets<Sprite>(assetName + "_" + m_VarentOrPackageName);
        }
        #endregion
        #region Init
        /// <summary>
        /// Called internally from the <see href="MAR.AssetBundles.BundleLoader.cs:BundleLoader">BundleLoader</see>
        /// </summary>
        /// <param name="isDynamic"></param>
        internal void DownloadBundle(bool isDynamic)
        {
            // Save whether or not this Asset Bundle is being requested on startup (after setup in <see href="MAR.AssetBundles.BundleLoader.cs:BundleLoader">BundleLoader</see> ) or being requested during runtime via script.
            m_IsDynamic = isDynamic;
            // Repeated calls while downloading or after completion are ignored.
            if (bundleStatus == DownloadStatus.NotStarted || bundleStatus == DownloadStatus.Unloaded)
            {
                MARHub.StartCoroutine(DownloadManifest(true));
            }
        }
        #endregion
        #region Unload Assets 
        /// <summary>
        /// Unload the Asset Bundle and all loaded assets from <see href="MAR.AssetBundles.BundleSupervisor.cs:BundleSupervisor">BundleSupervisor</see> but continue to keep local caches and files.
        /// </summary>
		/// <remarks> Call this when you want to release Asset Bundle assets from memory.</remarks>
        /// <param name="unloadAllLoadedObjects">
        /// If unloadAllLoadedObjects is true,
        /// both the currently loaded objects loaded from the bundle and the bundle header are unloaded.
        /// If unloadAllLoadedObjects is false,
        /// then only the memory used by bundle header is released.
        /// However, for uncompressed bundles, the loaded object will stay in memory.
        /// While for compressed bundles, the loaded objects will be destroyed along with the bundle header.
        /// </param>
        internal void UnloadAssetBundle(bool unloadAllLoadedObjects)
        {
			if ( unloadAllLoadedObjects)
			{
				// The cached sprites are only dropped when the loaded objects are destroyed too;
				// otherwise they stay valid and remain in the cache.
				m_CachedAssets.Clear();
			}
            MARHub.userBundleCallbacks.OnBundleUnloaded(bundleName, unloadAllLoadedObjects);
            // This throws if the bundle was never downloaded.
            m_AssetBundle.Unload(unloadAllLoadedObjects);
            bundleStatus = DownloadStatus.Unloaded;
        }
        #endregion
        #region Updating
        /// <summary>
        /// Checks for an updated manifest inside of <see href="MAR.AssetBundles.BundleSupervisor.cs:BundleSupervisor">BundleSupervisor</see>
        /// </summary>
        /// <param name="next">The next operation that should be called when the check has completed for when the coroutine is used inside a chain.</param>
        /// <remarks>When called this will start a <see href="MAR.AssetBundles.BundleSupervisor.cs:BundleSupervisor">BundleSupervisor</see> call to check for an updated manifest file.</remarks>
        /// <returns>IEnumerator for the programmer to be able to yield return</returns>
        public IEnumerator CheckForBundleUpdate(IEnumerator next)
        {
            var url = manifestURL;

            using (WWW www = new WWW(url))
            {
                yield return www;
                
                // A failed request skips the comparison and is treated as "no update", so the
                // chain continues.
                if (string.IsNullOrEmpty(www.error))
                {
                    string newHash = ParseWWWForManifestHash(www);
                    
                    // Any difference, including no hash ever having been saved, counts as a new
                    // version, and the chain stops without refreshing targets or starting next.
                    if (string.Compare(newHash, cachedBundleHash) != 0) 
                    {
                        MARHub.OnNewBundleVersionAvailable();
                        yield break;
                    }                    
                }

                RefreshTargets();

                if (next != null)
                {
                    MARHub.StartCoroutine(next);
                }
            }
        }
        string ParseWWWForManifestHash(WWW www)
        {
            StringReader stringReader = new StringReader(www.text);
            IParser eventReader = new Parser(stringReader);
            IDeserializer deserializer = new DeserializerBuilder().IgnoreUnmatchedProperties().Build();
            m_YamlManifest = deserializer.Deserialize<YamlBundleManifest>(eventReader);

            // Throws if the manifest has no Hashes section; a manifest without an AssetFileHash
            // entry yields an empty string.
            return m_YamlManifest.assetHash;
        }
        string manifestURL
        {
            get
            {
                // The random query parameter keeps HTTP caches from serving an older manifest; it
                // yields values from 0 to 9999.
                return rootURL + bundleName + "." + m_VarentOrPackageName + ".manifest?t=" + UnityEngine.Random.Range(0, 10000).ToString();
            }
        }
        /// <summary>
        /// Download the Asset Manifest.
        /// </summary>
        /// <param name="startDownloadOnComplete"></param>
        /// <returns></returns>
        IEnumerator DownloadManifest(bool startDownloadOnComplete = true)
        {
            bundleStatus = DownloadStatus.Downloading_Manifest;
            var url = manifestURL;
            using (WWW www = new WWW(url))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    string hash = ParseWWWForManifestHash(www);
                    // The hash is parsed before it is saved, so a malformed hash throws and is
                    // never stored.
                    m_BundleHash = Hash128.Parse(hash);
                    cachedBundleHash = hash;
                    if (startDownloadOnComplete)
                    {
                        MARHub.StartCoroutine(DownloadBundleRoutine());
                    }
                }
                else if ( hasCachedManifest )
                {
                    // Offline fallback: the last saved hash lets the cached copy of the bundle
                    // load without the server.
                    m_BundleHash = Hash128.Parse(cachedBundleHash);
                    
                    MAR.Logging.MARLogger.LogWarning("BundleSupervisor:"+m_BundleName, "Failed to download the Manifest file at '" + url + "'.  Defaulting back to last used value", false);
                    if (startDownloadOnComplete)
                    {
                        MARHub.StartCoroutine(DownloadBundleRoutine());
                    }
                }
                else
                {
                    bundleStatus = DownloadStatus.Failed_Downloading_Manifest;
                    RefreshTargets();
                    if (startDownloadOnComplete)
                    {
                        // The failure event is raised only for a real download request; a
                        // delete-triggered lookup fails silently.
                        MARHub.OnBundleDownloadFailed(bundleName, url, www.error);
                    }
                }
            }
        }
        #region Data Management
        /// <summary>
        /// Convenience method for saving the last downloaded hash.
        /// </summary>
        string cachedBundleHash
        {
            get
            {
                // Keys are per bundle name, for example "MAR:BundleSupervisor:BundleHash:ui" for
                // bundle "ui"; the variant is not part of the key.
                return PlayerPrefs.GetString(LAST_HASH_BUNDLE_KEY + bundleName, null);
            }
            set
            {
                PlayerPrefs.SetString(LAST_HASH_BUNDLE_KEY + bundleName, value);
            }
        }
        /// <summary>
        /// Convenience accessor for PlayerPrefs.HasKey()
        /// </summary>
        bool hasCachedManifest
        {
            get
            {
                return PlayerPrefs.HasKey(LAST_HASH_BUNDLE_KEY + bundleName);
            }
        }
        #endregion
        /// <summary>
        /// How far along are we on downloading the bundle
        /// </summary>
        public float downloadProgress
        {
            get
            {
                return m_BundleDownloadProgress;
            }
        }

        /// <summary>
        /// Download the AssetBundle
        /// </summary>
        IEnumerator DownloadBundleRoutine()
        {
            m_BundleDownloadProgress = 0;
            bundleStatus = DownloadStatus.Downloading_Bundle;
            var bundleExisted = false;
            var bundleUrl = rootURL + bundleName + "." + m_VarentOrPackageName;
            // The flag tells listeners whether this hash is already on disk, so no network
            // download is needed.
            MARHub.OnBundleDownloadRequired(bundleName, Caching.IsVersionCached(bundleUrl, m_BundleHash));

            if (m_AssetBundle != null)
            {
                bundleExisted = true;
                // Only the header is released so objects already in use survive until the new
                // bundle has arrived.
                m_AssetBundle.Unload(false);
            }

            using( WWW www = WWW.LoadFromCacheOrDownload(bundleUrl, m_BundleHash))
            {
                // Progress is polled once per frame until the request finishes.
                while (!www.isDone)
                {
                    m_BundleDownloadProgress = www.progress;
                    if (progressCallback != null)
                    {
                        progressCallback(m_BundleDownloadProgress, bundleName);
                    }
                    yield return new WaitForEndOfFrame();
                }
                m_BundleDownloadProgress = 1;

                if (string.IsNullOrEmpty(www.error))
                {
                    if (!bundleExisted)
                    {
                        m_AssetBundle = www.assetBundle;
                    }
                    else
                    {
                        // After the false unload above the old bundle is still referenced here,
                        // and this second unload destroys its loaded objects before the swap.
                        if (m_AssetBundle != null)
                            m_AssetBundle.Unload(true);
                        m_AssetBundle = www.assetBundle;
                        // Cached sprites belong to the replaced bundle, so they are dropped.
                        m_CachedAssets.Clear();
                    }

                }
                else
                {
                    // On failure the previous bundle has already had its header released, so the
                    // old sprites remain only as long as they are referenced.
                    bundleStatus = DownloadStatus.Failed_Downloading_Bundle;
                    MARHub.OnBundleDownloadFailed(bundleName, www.url, www.error);

                    yield break;
                }
            }

            // The Asset Bundle has been downloaded successfuly and the references to it have been updated.
            OnBundleDownloadComplete();
        }
        /// <summary>
        /// Clear all Cached data associated with this Asset Bundle.
        /// </summary>
        /// <returns></returns>
        IEnumerator DeleteBundleRoutine()
        {
			if (string.IsNullOrEmpty(cachedBundleHash))
			{
				// Without a saved hash the manifest is fetched first to learn which cached version
				// to remove.
				yield return MARHub.StartCoroutine(DownloadManifest(false));
			}
			else
			{
				m_BundleHash = Hash128.Parse(cachedBundleHash);
			}
            // Marked unloaded before deletion so later sprite requests start a fresh download.
            bundleStatus = DownloadStatus.Unloaded;
			if ( m_AssetBundle != null )
			{
				m_AssetBundle.Unload(true);
            }
			m_CachedAssets.Clear();
            var bundleUrl = rootURL + bundleName + "." + m_VarentOrPackageName;
            if (Caching.IsVersionCached(bundleUrl, m_BundleHash))
            {
                // Requesting the cached version with a random CRC makes Unity discard the cached copy.
                using (var del = WWW.LoadFromCacheOrDownload(bundleUrl, m_BundleHash, (uint)UnityEngine.Random.Range(1,int.MaxValue)))
                {
                    yield return del;

                    if (!string.IsNullOrEmpty(del.error))
                    {
						// The request with the bogus CRC is expected to fail; success is judged by
						// whether the cached version is gone.
						if ( !Caching.IsVersionCached(bundleUrl, m_BundleHash))
							MARHub.OnBundleDeleteComplete(bundleName);
						else
							MARHub.OnBundleDeleteFailed(bundleName, bundleUrl, del.error);
                        yield break;
                    }
                    else
                    {
                        // Repeat until no cached version of the bundle remains.
                        yield return MARHub.StartCoroutine(DeleteBundleRoutine());
                    }
                }
            }
            else
			{
				MARHub.OnBundleDeleteComplete(bundleName);
			}
        }
        #endregion
        #region Cycles
        /// <summary>
        /// Clean up all delegates that we have referenced when we have completed downloading or failed to download the Asset Bundle.
        /// </summary>
        void RefreshTargets()
        {
            if (m_OnBundleDownloaded != null)
            {
                // Callbacks run before the delegate is cleared, so a requester that queues itself
                // again from inside its callback is discarded.
                m_OnBundleDownloaded();
                m_OnBundleDownloaded = null;
            }
        }
        /// <summary>
        /// Finalize the state for this <see href="MAR.AssetBundles.BundleSupervisor.cs:BundleSupervisor">BundleSupervisor</see>.
        /// </summary>
        void OnBundleDownloadComplete()
        {
            // Clean up all downloading delegates.
            bundleStatus = DownloadStatus.Complete;
            RefreshTargets();
            MARHub.OnBundleDownloadComplete(bundleName, m_VarentOrPackageName);
        }
        /// <summary>
        /// Called internally from <see href="MAR.AssetBundles.BundleLoader.cs:BundleLoader">BundleLoader</see>
        /// </summary>
        public void OnPackageChanged()
        {
            // Download a new Asset Bundle that might have different assets.
            string newPackageName = MARHub.activePackageName.ToLower();

            // A package change reloads only if the lower-cased name differs, so a case-only change
            // does nothing.
            if (!m_VarentOrPackageName.Equals(newPackageName))
            {
                m_VarentOrPackageName = newPackageName;
                MARHub.StartCoroutine(DownloadManifest(true));
            }
        }

        /// <summary>
        /// Called from <see href="MAR.AssetBundles.BundleLoader.cs:BundleLoader">BundleLoader</see>
        /// </summary>
        internal void RetryDownload()
        {
			if ( bundleStatus == DownloadStatus.Failed_Downloading_Manifest )
			{
				MARHub.StartCoroutine( DownloadManifest( true ) );
			}
			else if (bundleStatus == DownloadStatus.Failed_Downloading_Bundle)
			{
				MARHub.StartCoroutine( DownloadBundleRoutine() );	
			}
        }

        #endregion
        #region Reporting
        /// <summary>
        /// Called by <see href="MAR.AssetBundles.BundleLoader.cs:BundleLoader">BundleLoader</see> to get bundle specific information about this <see href="MAR.AssetBundles.BundleSupervisor.cs:BundleSupervisor">BundleSupervisor</see>
        /// </summary>
        internal void PopulateStatusBuilder( ref StringBuilder sb )
        {
            sb.Append("Bundle Name: ");
            sb.AppendLine(bundleName);
            sb.AppendLine("================ Contents ==================");
			sb.Append("Url: ");
			sb.Append(rootURL);
			sb.Append(m_BundleName);
			sb.Append(".");
			sb.AppendLine(m_VarentOrPackageName);
            sb.Append("Status: ");
			sb.AppendLine(bundleStatus.ToString());
			sb.Append("Cached Asset Count: ");
			sb.AppendLine(m_CachedAssets.Count.ToString());
			sb.AppendLine("-==- Cached --==-");
			foreach (var a in m_CachedAssets.Values)
			{
				if ( a is Sprite )
				{
					sb.Append("Sprite: ");
					sb.AppendLine( (a as Sprite).name );
				}
				else if ( a is Sprite[] )
				{
					var spriteArr = a as Sprite[];
					sb.Append("Sprite Sheet: ");
					// Throws on an empty sprite array cached from a bundle with no matching asset.
					sb.Append(spriteArr[0].name);
					sb.Append(" x");
					sb.AppendLine(spriteArr.Length.ToString());
				}
			}
			sb.AppendLine("-==- Inside Bundle --==-");
            // Skipped if no manifest has been downloaded yet, for example when only the saved hash
            // was used.
            for (int i = 0; m_YamlManifest != null && i < m_YamlManifest.assets.Count; i++)
            {
                sb.AppendLine(m_YamlManifest.assets[i]);
            }
            sb.AppendLine("=========================================");
            sb.AppendLine(string.Empty);
        }
		#endregion
	}
}
