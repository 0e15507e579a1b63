/*
 * Builds one cell at a time through a static builder. Build instantiates the cell prefab and sizes
 * its diamond collider. WithData and FromRegion fill in the coordinate, overgrowth and region, and
 * Get places the cell and hands it back. Every step shares the static m_constructed object, so a
 * chain must finish with Get before the next Build, and any step called without Build throws.
 */
namespace Beldabex
{
    using System;
    using SimpleJSON;
    using UnityEngine;
    using Alvotia.ResourceManagement;
    using Alvotia;

    public class CellFactory
    {
        private static CellFactory m_instance = new CellFactory();
        private static System.Random m_random = null;
        private static GameObject m_constructed = null;

        public static void SeedRandom(int seed)
        {
            CellFactory.m_random = new System.Random(seed);
        }

        public CellFactory()
        {
        }

        public static CellFactory Build()
        {
            if (Alvotia.ResourceManagement.ResourceManager.Inventory != null)
                CellFactory.m_constructed = Alvotia.ResourceManagement.ResourceManager.Inventory.CreateResourceAtPath("Prefabs/Beldabex/Gameworld/OverWorld/cell");
            else
                CellFactory.m_constructed = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Beldabex/Gameworld/OverWorld/cell")) as GameObject;

            float scaleFactor = ResolutionIdentifier.ScaleFactor;

            PolygonCollider2D collider = m_constructed.GetComponent<PolygonCollider2D>();
            // A diamond 0.5 wide and 0.25 tall at scale 1, which is twice the grid step used in
            // Get.
            collider.points = new Vector2[]
            {
                new Vector2(0.0f, 0.125f) * scaleFactor,
                new Vector2(-0.25f, 0.0f) * scaleFactor,
                new Vector2(0.0f, -0.125f) * scaleFactor,
                new Vector2(0.25f, 0.0f) * scaleFactor
            };

        	return m_instance;
        }

        public CellFactory WithData(JSONNode json)
        {
            CellData data = m_constructed.GetComponent<CellData>();
            data.Coord = new Vector2(json["x"].AsFloat, json["y"].AsFloat);
            // Requires SeedRandom to have been called, since m_random starts null; a fixed seed
            // makes the overgrowth pattern repeatable.
            data.HasOvergrowth = m_random.Next(0, 100) < 10; // 10% chance for overgrowth
            return m_instance;
        }

        public CellFactory FromRegion(Region region)
        {
            CellData data = m_constructed.GetComponent<CellData>();
            data.ParentRegion = region;

            m_constructed.transform.SetParent(region.transform);
            return m_instance;
        }

        public CellCtrl Get()
        {
            float scaleFactor = ResolutionIdentifier.ScaleFactor;
            CellData cellData = m_constructed.GetComponent<CellData>();
            
            // Example: coordinate (4, 4) at scale 1 lands at (1, 0.5) with z 0.
            m_constructed.transform.position = new Vector3()
            {
                x = cellData.Coord.x * 0.25f * scaleFactor,
                y = cellData.Coord.y * 0.125f * scaleFactor
            };

            CellView view = m_constructed.GetComponentInChildren<CellView>();

            // UpdateGround reads ParentRegion, so FromRegion must run before Get whenever the
            // prefab has a view.
            if(view)
            {
                view.UpdateGround(cellData);
            }

            GameObject spawned = m_constructed;
            // Cleared so that a later step without a fresh Build fails rather than altering the
            // cell already returned.
            m_constructed = null;
            return spawned.GetComponent<CellCtrl>();
        }
    }
}
