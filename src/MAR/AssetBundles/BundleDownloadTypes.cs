namespace MAR.AssetBundles
{
    /// <summary>
    /// Reports the download progress of a bundle.
    /// </summary>
    public delegate void BundleDownloadProgressCallback(float progress, string bundleName);

    /// <summary>
    /// The stages a bundle goes through while it is downloaded and used.
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// Failed states sit after Complete, so a numeric comparison with Complete does not mean
        /// "done".
        /// </summary>
        NotStarted = 0,
        Downloading_Manifest = 1,
        Downloading_Bundle = 2,
        Complete = 3,
        Failed_Downloading_Manifest = 4,
        Failed_Downloading_Bundle = 5,
        Unloaded = 6,
    }
}
