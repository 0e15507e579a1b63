/*
 * Describes one resource type, GenericResource_1x1, in three quality variants (HD, SD, UD) and
 * exposes them through the overridden ResourceCatalog members. The most recently enabled instance
 * becomes the static singleton, and the bundle name is looked up from the settings manifest on
 * first use and then cached.
 */
using System;
using UnityEngine;
using MAR;
using MAR.Catalogs;

[Serializable]
public class GenericResourceCatalog : MAR.Catalogs.ResourceCatalog
{
    public const string NAME = "GenericResource";

    public const bool HAS_DOWNLOADED_CONTENT = false;

    public GenericResourceCatalog()
    {
    }

    /// <summary>
    /// Set only in OnEnable, so instance stays null until an instance is enabled; a later-enabled
    /// one replaces it.
    /// </summary>
    private static GenericResourceCatalog m_Instance;

    /// <summary>
    /// Each variant shares the type name and differs only in its quality tag and its
    /// GenericResource/quality path.
    /// </summary>
    public static MAR.Catalogs.CatalogElement GenericResource_1x1_HD = new MAR.Catalogs.CatalogElement(false, "GenericResource_1x1", "HD", "GenericResource/HD/GenericResource_1x1_HD");
    public static MAR.Catalogs.CatalogElement GenericResource_1x1_SD = new MAR.Catalogs.CatalogElement(false, "GenericResource_1x1", "SD", "GenericResource/SD/GenericResource_1x1_SD");
    public static MAR.Catalogs.CatalogElement GenericResource_1x1_UD = new MAR.Catalogs.CatalogElement(false, "GenericResource_1x1", "UD", "GenericResource/UD/GenericResource_1x1_UD");
    private static MAR.Catalogs.CatalogElement[] m_Catalogs =
        new MAR.Catalogs.CatalogElement[] {GenericResource_1x1_HD, GenericResource_1x1_SD, GenericResource_1x1_UD};

    public class ResourceTypes
    {
        public const string NONE = "NONE";
        public const string GenericResource_1x1 = "GenericResource_1x1";
    }

    public static GenericResourceCatalog instance
    {
        get
        {
            return m_Instance;
        }
    }

    protected virtual void OnEnable()
    {
        m_Instance = this;
        // Runs after the singleton is assigned, so overrides can already reach instance.
        LinkFallbacks();
    }

    protected virtual void LinkFallbacks()
    {
    }

    public override CatalogElement[] catalogs
    {
        get
        {
            return m_Catalogs;
        }
    }

    public override string catalogName
    {
        get
        {

            return NAME;

        }
    }

    public override string bundleName
    {
        get
        {
            // A null or empty result from the lookup is not cached, so the manifest is queried
            // again on the next read.
            if (string.IsNullOrEmpty(m_BundleName))
            {
                m_BundleName = MARSettings.instance.bundleManifest.GetBundleNameForCatalog(catalogName);
            }
            return m_BundleName;
        }
    }

    public override bool hasDownloadedContent
    {
        get
        {

            return HAS_DOWNLOADED_CONTENT;

        }
    }
}
