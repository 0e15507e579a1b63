//Generated file - do not modify
using System;
using MAR.Resource;
using MAR;
using MAR.Catalogs;

[Serializable]
public partial class OverWorldCatalog : ResourceCatalog
{
	public const string NAME = "OverWorld";
	public const bool HAS_DOWNLOADED_CONTENT = true;
	
	private static OverWorldCatalog m_Instance;
	
	public OverWorldCatalog() :
		base(NAME, noOfFilesPerGroup, packagesMap, assetBundlesMap, scenesMap, groupsMap, associatedBundlesMap, bundleDependenciesMap, nameToIndexMap, groupCRCsMap)
	{
		// If the catalog is already disposed once the base constructor returns, return early and
		// leave resourceSource unchanged.
		if(IsDisposed)
			return;
		
		// HAS_DOWNLOADED_CONTENT is the constant true, so this always picks Source.Downloaded.
		resourceSource = HAS_DOWNLOADED_CONTENT ? Source.Downloaded : Source.GameAssets;
	}
}
