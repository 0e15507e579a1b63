/*
 * Defines an abstract MonoBehaviour base for bundle downloaders. Subclasses supply Initialize,
 * LoadResources and InitializationProgress, and report status by calling the virtual On...
 * methods. Each of those methods raises its matching event only when a handler is attached. The
 * default IsBundleAvailable and VerifyBundleLoaded report a failure through DownloadFailedEvent
 * and return false, so a subclass that supports downloading has to override them.
 */
using UnityEngine;


namespace Alvotia.ResourceManagement
{
	public abstract class ResourceDownloader : MonoBehaviour 
	{
	    // Functionality Status Delegates and events
	    // These callbacks stream the current status of the resource manager's functionality (Mainly, download iteration progress)
	    public delegate void ProgressionHandler(float progress, string bundleName);
	    /// <summary>
	    /// Raised with the current progress value and bundle name each time OnDownloadProgressed is
	    /// called.
	    /// </summary>
	    public event ProgressionHandler DownloadProgressedEvent = null;
	    
	    public delegate void CompletionHandler(string bundleName);
	    public event CompletionHandler DownloadCompletedEvent = null;
	    
	    public delegate void FailureHandler(string bundleName, string url, string error);
	    public event FailureHandler DownloadFailedEvent = null;
	    
	    public delegate void DeletionHandler(string bundleName, bool allBundlesDeleting);
	    /// <summary>
	    /// The allBundlesDeleting flag is passed to listeners exactly as given to
	    /// OnUnloadingBundle.
	    /// </summary>
	    public event DeletionHandler UnloadingBundleEvent = null;
	    
	    /// <summary>
	    /// The deletion events reuse the download signatures: DeleteCompletedEvent takes a
	    /// CompletionHandler and DeleteFailedEvent takes a FailureHandler.
	    /// </summary>
	    public event CompletionHandler DeleteCompletedEvent = null;
	    
	    public event FailureHandler DeleteFailedEvent = null;
	    
	    // Content Status Delegates and events
	    // These callbacks stream status related to the loaded content and manifest (I.E: Loaded, up-to-date, available, is downloading)
	    public delegate void NewAssetsAvailableHandler();
	    public event NewAssetsAvailableHandler NewAssetsAvailableEvent = null;
	    
	    public abstract void Initialize();
		public abstract void LoadResources();
        
        /// <summary>
        /// Read-only progress of Initialize; each subclass decides how the value is computed.
        /// </summary>
        public abstract float InitializationProgress { get; }
        
		
	    //
	    // MonoBehaviour Methods
	    //
	    private void Start()
	    {}
	    
	    private void Update()
	    {}
	    
	    
	    //
	    // Public Methods
	    //
	    public virtual bool IsBundleAvailable(string bundleName)
	    {
	        // Even a plain availability query fires DownloadFailedEvent here, with an empty url,
	        // before returning false.
	        OnDownloadFailed(bundleName, string.Empty, "Downloading assets not supported");
	        
	        return false;
	    }
	    
	    public virtual bool VerifyBundleLoaded(string bundleName)
	    {
	        // Same default as IsBundleAvailable: a failure is reported and false is returned for
	        // every bundle name.
	        OnDownloadFailed(bundleName, string.Empty, "Downloading assets not supported");
	        
	        return false;
	    }
	    
	    public virtual void OnDownloadProgressed(float progress, string bundleName)
	    {
	        // Invoking an event with no subscribers would throw a NullReferenceException, so every
	        // On... method checks for null first.
	        if (DownloadProgressedEvent != null)
	        {
	            DownloadProgressedEvent(progress, bundleName);
	        }
	    }
	    
	    public virtual void OnDownloadComplete(string bundleName)
	    {
	        if (DownloadCompletedEvent != null)
	        {
	            DownloadCompletedEvent(bundleName);
	        }
	    }
	    
	    public virtual void OnDownloadFailed(string bundleName, string url, string error)
	    {
	        if (DownloadFailedEvent != null)
	        {
	            DownloadFailedEvent(bundleName, url, error);
	        }
	    }
	    
	    public virtual void OnUnloadingBundle(string bundleName, bool allBundlesDeleting)
	    {
	        if (UnloadingBundleEvent != null)
	        {
	            UnloadingBundleEvent(bundleName, allBundlesDeleting);
	        }
	    }
	    
	    public virtual void OnDeleteComplete(string bundleName)
	    {
	        if (DeleteCompletedEvent != null)
	        {
	            DeleteCompletedEvent(bundleName);
	        }
	    }
	    
	    public virtual void OnDeleteFailed(string bundleName, string url, string error)
	    {
	        if (DeleteFailedEvent != null)
	        {
	            DeleteFailedEvent(bundleName, url, error);
	        }
	    }
	    
	    public virtual void OnNewBundleVersionAvailable()
	    {
	        if (NewAssetsAvailableEvent != null)
	        {
	            NewAssetsAvailableEvent();
	        }
	    }
	}
}
