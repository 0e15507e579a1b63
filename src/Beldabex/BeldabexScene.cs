/*
 * Serves as the base scene: loading checks each required catalog and waits for the bundle
 * downloads to finish, reporting progress as it goes. Download failures during that time open a
 * dialog that retries the failed downloads. Unloading releases those bundles, forces a player save
 * when m_savePlayerOnUnload is set, then runs and removes each registered dependency. Dependencies
 * are added through AddDependency, which keeps them ordered by descending Priority, so the
 * highest-priority one runs first at unload.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using MAR.Catalogs;
using MAR;
using Alvotia;
using Alvotia.SceneManagement;
using Alvotia.ResourceManagement;

namespace Beldabex
{
    public class BeldabexScene : Alvotia.SceneManagement.Scene
    {
        /// <summary>
        /// Each catalogName is checked with VerifyAvailability on load and passed to
        /// UnloadAssetBundle on unload.
        /// </summary>
        public ResourceCatalog[] m_requiredCatalogs;
        [SerializeField] protected bool m_savePlayerOnUnload = true;

        protected System.Collections.Generic.List<Alvotia.IPreloadDependency> m_dependencies = new System.Collections.Generic.List<Alvotia.IPreloadDependency>();

        public void AddDependency(IPreloadDependency dependency)
        {
            // Adding the same dependency twice is ignored, so each one runs once per unload.
            if (!m_dependencies.Contains(dependency))
            {
                m_dependencies.Add(dependency);
                m_dependencies.Sort((a, b) =>
                {
                    int result = 0;
                    // Negating the comparison sorts high priority first; priorities 0, 5 and 2
                    // become 5, 2, 0. List.Sort is unstable, so equal priorities may change order.
                    result = -a.Priority.CompareTo(b.Priority);
                    return result;
                });
            }
        }

        /// <summary>
        /// Subclass of <seealso cref="Alvotia.SceneManagement.Scene"/> that represents a scene to be loaded. Provides methods to preload scene 
        ///  objects and to specify dependencies. 
        ///  @see com.alvotia.Scene
        /// </summary>
        /// <param name="progressDelegate"></param>
        /// <returns></returns>
        public override System.Collections.IEnumerator LoadScene( ProgressDelegate progressDelegate = null)
        {
            //enable the download failed handler so we know when assetbundles fail and can direct users to play the game again to complete the assetbundle download
            ResourceManager.ResourceDownloader.DownloadFailedEvent += OnDownloadFailed;

            int count = m_requiredCatalogs.Length;
            for (int i = 0; i < m_requiredCatalogs.Length; i++)
            {
                MAR.Catalogs.CatalogUtility.VerifyAvailability(m_requiredCatalogs[i].catalogName);
            }

            // Evaluated every frame: reports 0 progress until MARHub is initialized and has a
            // bundle loader, then the loader's progress, and keeps waiting until the download
            // queue is complete.
            yield return new WaitWhile(() =>
            {
                if (progressDelegate != null)
                {
                    progressDelegate(MAR.MARHub.wasInit && MAR.MARHub.bundleLoader != null ? MAR.MARHub.bundleLoader.GetBundleDownloadProgress() : 0f, "Loading Assets", 2);
                }

                return !MARHub.wasInit || MARHub.bundleLoader == null || !MARHub.bundleLoader.BundleDownloadQueueComplete();
            });

            if (progressDelegate != null)
            {
                progressDelegate(1.0f, "Scene Loaded", 1);
            }
        }

        protected void OnDownloadFailed(string bundleName, string url, string error)
        {
            Debug.LogError("OnDownloadFailed for " + bundleName);
            BeldabexGenericDialog dialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true, "bundle_error", false, string.Empty);
            // Both the OK button and the dialog's destruction request a retry of failed downloads.
            dialog.OnOkSelectedEvent += OnRetrySelected;
            dialog.DialogDestroyedEvent += OnRetrySelected;

            dialog.Title = "Oops";
            dialog.SubTitle = "Resource Download Error";
            dialog.Description = "Please check your internet connection and try again. If the error persists, please close and restart your game.";

            // In the editor the generic text is replaced with the bundle name, error and url.
            if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            {
                dialog.Title = "MAR Resource Error";
                dialog.SubTitle = string.Format("{0} failed download", bundleName);
                dialog.Description = string.Format("error: {0}\n\nurl: {1}", error, url);
            }
        }

        private void OnRetrySelected(Alvotia.IDialog dialog)
        {
            MARHub.bundleLoader.RetryFailedDownloads();
        }

        /// <summary>
        /// Provides an <see cref="IEnumerator"/> to unload a scene
        /// </summary>
        /// <param name="progressDelegate"></param>
        /// <returns></returns>
        public override System.Collections.IEnumerator UnloadScene(ProgressDelegate progressDelegate = null)
        {
            // A missing progressDelegate is replaced with an empty one so the calls below need no null check.
            if (progressDelegate == null)
            {
                progressDelegate = delegate { };
            }
            // Progress runs 0.1 for bundles, 0.4 for saving, 0.5 to 1.0 across dependencies, then
            // 1.0.
            progressDelegate(0.1f, "Unloading assets", 2);
            for (int i = 0; i < m_requiredCatalogs.Length; i++)
            {
                MARHub.bundleLoader.UnloadAssetBundle(m_requiredCatalogs[i].catalogName);
            }

            progressDelegate(0.4f, "Saving player data", 2);
            //save the player state before unloading the scene
            if (m_savePlayerOnUnload)
            {
                yield return SavePlayer();
            }

            progressDelegate(0.5f, "Running Dependencies", 2);
            if (m_dependencies != null && m_dependencies.Count > 0)
            {
                int max = m_dependencies.Count;
                // i stays 0 and each pass removes the front entry, so the loop drains the list in
                // priority order and leaves it empty afterwards.
                for (int i = 0; i < max; )
                {
                    Alvotia.IPreloadDependency dep = m_dependencies[i];
                    // Progress is read before the dependency runs; one reporting 0.4 shows as 0.5
                    // + 0.5 × 0.4 = 0.7.
                    progressDelegate(0.5f + 0.5f * dep.GetProgressPercentage(), "Scene unloaded", 2);
                    yield return dep.RunDependency_cr();
                    m_dependencies.Remove(dep);
                    dep = null;
                    max--;
                }
            }

            progressDelegate(1.0f, "Scene unloaded", 1);
        }

        protected bool m_hasPlayerSaved = false;
        /// <summary>
        /// Subscribes before ForceSave so a completion raised during ForceSave is not missed, then
        /// waits until SaveCompletedEvent fires; if it never fires, unloading waits indefinitely.
        /// </summary>
        protected IEnumerator SavePlayer()
        {
            Player player = PlayerManager.Instance.LocalPlayer;

            bool waitingForSave = true;
            Action<Player> saveFinished = (Player p) => 
            {
                waitingForSave = false;
            };

            player.SaveCompletedEvent += saveFinished;
            player.ForceSave();

            yield return new WaitWhile(() =>
            {
                return waitingForSave;
            });

            player.SaveCompletedEvent -= saveFinished;
        }
    }
}
