/*
 * Runs a startup step that depends on ManifestNode and takes the resource downloader through its
 * bundle queue. ProcessNode hooks the download-failure event, initializes the downloader, waits
 * until MARHub is initialized and has a bundle loader, and then starts loading. It then polls the
 * loader each frame, copying its progress into m_progress until the queue reports complete. Each
 * failed bundle opens a dialog, and accepting or closing it asks the loader to retry the failed
 * downloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MAR;
using Nucleus.Hive;
using Jalnodor.Libraries.Magic;
using Beldabex;
using Alvotia;

[CreateAssetMenu(fileName = "MAR", menuName = "Managers/MAR")]
public class MARNode : HiveDrone
{
    float m_progress;
    bool m_waitingForBundleDownload = true;

    public override float processProgress { get { return m_progress; } }
    /// <summary>
    /// Declares ManifestNode as this node's only dependency; a new array is allocated on each read.
    /// </summary>
    public override System.Type[] typeDependencies { get { return new System.Type[] { typeof(ManifestNode) }; } }

    public override void OnInitialize()
    {
    }

    public override IEnumerator ProcessNode(bool isRetrying)
    {
        //callback to handle the individual failures of every asset bundle
        Alvotia.ResourceManagement.ResourceManager.ResourceDownloader.DownloadFailedEvent += OnDownloadFailed;

        //start the bundle loader
        Alvotia.ResourceManagement.ResourceManager.ResourceDownloader.Initialize();

        //wait for the MAR to be ready for action
        yield return new WaitUntil(() => { return MARHub.wasInit && MARHub.bundleLoader != null; });

        //this call actually starts the processing
        Alvotia.ResourceManagement.ResourceManager.ResourceDownloader.LoadResources();

        // WaitWhile runs the lambda once per frame, so progress refreshes every frame and the
        // coroutine resumes on the first frame the queue reports complete.
        yield return new WaitWhile(() =>
        {
            //update progress 
            m_progress = MARHub.bundleLoader.GetBundleDownloadProgress();
            return !MARHub.bundleLoader.BundleDownloadQueueComplete();
        });

        // Unhooking here stops a later run from adding a second handler, which would open two
        // dialogs for each failure.
        Alvotia.ResourceManagement.ResourceManager.ResourceDownloader.DownloadFailedEvent -= OnDownloadFailed;

        yield return null;
    }
        
    protected void OnDownloadFailed(string bundleName, string url, string error)
    {
        Debug.LogError("OnDownloadFailed for " + bundleName);

        var dialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true, "bundle_error", false, string.Empty);
        dialog.OnOkSelectedEvent += OnRetrySelected;
        dialog.DialogDestroyedEvent += OnRetrySelected;
        dialog.Title = "Oops";
        dialog.SubTitle = "Resource Download Error";
        dialog.Description = "Please check your internet connection and try again. If the error persists, please close and restart your game.";

        // In the editor the player-facing text is replaced with the bundle name, error and URL.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            dialog.Title = "MAR Resource Error";
            dialog.SubTitle = string.Format("{0} failed download", bundleName);
            dialog.Description = string.Format("error: {0}\n\nurl: {1}", error, url);
        }
    }

    void OnRetrySelected(IDialog dialog)
    {
        //attempt retry
        MARHub.bundleLoader.RetryFailedDownloads();
    }
        
}
