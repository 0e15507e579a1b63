/*
 * Adapts the MAR bundle system to ResourceDownloader. Initialize picks a package type from the
 * detected resolution level and starts MARHub. The MAR bundle, coroutine and log callbacks are
 * forwarded to the base class's handlers and to Unity's Debug log.
 */
using System.Collections;
using UnityEngine;

using Alvotia.ResourceManagement;

using MAR;
using MAR.AssetBundles;
using MAR.Catalogs;
using MAR.Logging;

public class MARResourceDownloader : ResourceDownloader, IMARBundleCallbacks, IMARCallbacks, ILogListener
{
	public ResourceCatalog[] m_requiredCatalogs;
	public string m_MARBundleVersion = "master";          // @c = "master", @c = "develop"
	private string m_packageType = string.Empty;

	public override float InitializationProgress
	{
		get
		{
			// Reports zero until MARHub has been initialized and has a bundle loader.
			if (MARHub.wasInit && MARHub.bundleLoader != null)
			{
				return MARHub.bundleLoader.GetBundleDownloadProgress();
			}
			return 0;
		}
	}

	public override void Initialize()
	{
		m_packageType = ResolutionLevelToPackageType(ResolutionIdentifier.GetResolution());
		// The development-build flag and m_MARBundleVersion are passed through to MARHub.
		MARHub.InitWithAssetBundleSupport(m_packageType, this, UnityEngine.Debug.isDebugBuild, m_MARBundleVersion);
	}

	public override void LoadResources()
	{
		// Checks the availability of each required catalog by name.
		for (int i = 0; i < m_requiredCatalogs.Length; i++)
		{
			CatalogUtility.VerifyAvailability(m_requiredCatalogs[i].catalogName);
		}
	}

	public static string ResolutionLevelToPackageType(Alvotia.ResourceManagement.ResolutionLevel resLevel)
	{
		switch (resLevel)
		{
			case ResolutionLevel.HighDefinition:
				return "HD";
			case ResolutionLevel.UltraDefinition:
				return "UD";
		}

		// HighDefinition maps to HD, UltraDefinition to UD, and every other level falls back to
		// SD.
		return "SD";
	}

	#region IMARBundleCallbacks implementation

	public void OnBundleDeleteComplete(string bundleName)
	{
		OnDeleteComplete(bundleName);
	}

	public void OnBundleDeleteFailed(string bundleName, string url, string error)
	{
		OnDeleteFailed(bundleName, url, error);
	}

	public override void OnDownloadProgressed(float progress, string bundleName)
	{
		base.OnDownloadProgressed(progress, bundleName);
	}

	public void OnBundleDownloadComplete(string bundleName)
	{
		OnDownloadComplete(bundleName);
	}

	public void OnBundleDownloadFailed(string bundleName, string url, string error)
	{
		OnDownloadFailed(bundleName, url, error);
	}

	public BundleDownloadProgressCallback OnBundleDownloadRequired(string bundleName, bool isCached)
	{
		// Every bundle gets the same progress handler, whether it is cached or not.
		return OnDownloadProgressed;
	}

	public void OnBundleUnloaded(string bundleName, bool unloadAllLoadedObjects)
	{
		OnUnloadingBundle(bundleName, unloadAllLoadedObjects);
	}

	public override void OnNewBundleVersionAvailable()
	{
		base.OnNewBundleVersionAvailable();
	}

	#endregion

	#region IMARCallbacks implementation

	/// <summary>
	/// Explicit implementation so MAR can run coroutines on this component through the inherited
	/// StartCoroutine.
	/// </summary>
	Coroutine IMARCallbacks.StartCoroutine(IEnumerator routine)
	{
		return base.StartCoroutine(routine);
	}

	#endregion

	#region ILogListener implementation

	/// <summary>
	/// Forwards MAR log messages to Unity's console at the matching severity.
	/// </summary>
	public void Log(string note)
	{
		Debug.Log(note);
	}

	public void LogError(string error)
	{
		Debug.LogError(error);
	}

	public void LogWarning(string warning)
	{
		Debug.LogWarning(warning);
	}

	#endregion
}
