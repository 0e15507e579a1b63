/*
 * Fills a NavValues object with camera tuning from the Manifest under the overworld section, then
 * moves its world-boundary markers to match the boundary entry picked by the current player's
 * bounds resource count. LoadValues returns false and leaves the values untouched when the object
 * is null or the manifest isn't loaded. Otherwise it sets every tuning field and the bounds, and
 * returns true.
 */
using UnityEngine;
using Jalnodor.Libraries.Magic;
using Beldabex;

public class ManifestNavValuesLoader : NavValuesLoader
{
    /// <summary>
    /// First key of every manifest path read here.
    /// </summary>
    private string        m_root = "overworld";

    public ManifestNavValuesLoader()
    {
    }

    public override bool LoadValues(ref NavValues values)
    {
        bool hasValues = false;

        if (values != null)
        {
            Manifest manifest = Manifest.Instance;

            if (manifest != null && manifest.hasManifest)
            {
                values.m_transformSpeed = Manifest.Instance.GetValue<float>(0.0f, new string[] { m_root, "transformSpeed" });

                values.m_flickSpeed = Manifest.Instance.GetValue<float>(0.0f, new string[] { m_root, "flickSpeed" });
                values.m_flickTime  = Manifest.Instance.GetValue<float>(0.0f, new string[] { m_root, "flickTime" });
                
                values.m_zoomSpeed  = Manifest.Instance.GetValue<float>(0.0f, new string[] { m_root, "zoomSpeed" });
                values.m_minZoom    = Manifest.Instance.GetValue<float>(0.0f, new string[] { m_root, "minZoom" });
                values.m_maxZoom    = Manifest.Instance.GetValue<float>(0.0f, new string[] { m_root, "maxZoom" });
                values.m_overZoom   = Manifest.Instance.GetValue<float>(0.0f, new string[] { m_root, "overZoom" });

                // The manifest keys minPan and maxPan feed the auto-pan minimum and maximum.
                values.m_minPanAuto = Manifest.Instance.GetValue<float>(0.0f, new string[] { m_root, "minPan" });
                values.m_maxPanAuto = Manifest.Instance.GetValue<float>(0.0f, new string[] { m_root, "maxPan" });
                values.m_panScreenPCT = Manifest.Instance.GetValue<float>(0.0f, new string[] { m_root, "panScreenPCT" });
                
                values.m_velocityStrength = Manifest.Instance.GetValue<float>(1.0f, new string[] { m_root, "velocityStrength" });

                // Bounds are only loaded when the manifest is present, after the tuning values.
                LoadBounds(ref values);

                hasValues = true;
            }
        }

        return hasValues;
    }

    /// <summary>
    /// Walks the boundaries catalog in enumeration order and applies the entry whose position
    /// equals the player's bounds count; e.g. a count of 2 picks the third entry, and a count at or
    /// above the catalog size changes nothing.
    /// </summary>
    public void LoadBounds(ref NavValues values)
    {
        Vector2     outBounds = new Vector2();
        int         i         = 0;
        int         stuff     = PlayerManager.Instance.CurrentPlayer.Resources["bounds"].Count;

        foreach(BoundaryEntry boundary in BeldabexResources.BoundariesCatalog.Values)
        {
            if(i == stuff)
            {
                // Each marker moves along its own axis only: minX takes the entry's min x and
                // keeps its y, minY takes min y and keeps its x, and the max markers work the same
                // way.
                outBounds.x = boundary.m_boundaries.minBounds.x;
                outBounds.y = values.m_overWorldBoundaries.minX.position.y;
                values.m_overWorldBoundaries.minX.position = outBounds;

                outBounds.y = boundary.m_boundaries.minBounds.y;
                outBounds.x = values.m_overWorldBoundaries.minY.position.x;
                values.m_overWorldBoundaries.minY.position = outBounds;

                outBounds.x = boundary.m_boundaries.maxBounds.x;
                outBounds.y = values.m_overWorldBoundaries.maxX.position.y;
                values.m_overWorldBoundaries.maxX.position = outBounds;

                outBounds.y = boundary.m_boundaries.maxBounds.y;
                outBounds.x = values.m_overWorldBoundaries.maxY.position.x;
                values.m_overWorldBoundaries.maxY.position = outBounds;
            }
            // Counts every entry, including the matched one, so only one entry can match.
            i++;
        }
    }
}
