namespace MAR.Attributes
{
	using System;
	using UnityEngine;

	/// <summary>
	/// Used to mark a string field as holding the path of an asset.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class AssetPathAttribute : PropertyAttribute
	{
        /// <summary>
        /// Type the marked path is expected to point to.
        /// </summary>
        public Type assetType;
        /// <summary>
        /// When true, the path must lie in a Resources folder.
        /// </summary>
        public bool requiredInResourcesFolder;

        public AssetPathAttribute(Type aAssetType, bool isRequiredInResourcesFolder)
        {
            assetType = aAssetType;
            requiredInResourcesFolder = isRequiredInResourcesFolder;
        }
	}
}
