/*
 * Holds the map's regions and converts between integer isometric tile coordinates and world
 * positions. PopulateData builds one Region GameObject per JSON region under this transform,
 * batches the static geometry, then links each cell to its diagonal neighbours. In the editor,
 * SyncMap rebuilds the same list from existing child regions. Neighbour links need every region
 * filled first, since they are found by scanning all cells.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Beldabex
{
	public class Map : MonoBehaviour
	{
        /// <summary>
        /// The half sizes derived below are 0.25 wide and 0.125 high.
        /// </summary>
        public static readonly Vector2 TileSize = new Vector2(0.5f, 0.25f);
		public static readonly float TileHalfWidth = Map.TileSize.x * 0.5f;
		public static readonly float TileHalfHeight = Map.TileSize.y * 0.5f;

		[SerializeField]
        private int m_version;

        [SerializeField]
        private List<Region> m_regions;
        public List<Region> Regions
        {
            get { return m_regions; }
            private set { m_regions = value; }
        }

        public IEnumerable<CellCtrl> MapCells()
        {
            foreach (var region in Regions)
            {
                foreach (var cell in region.Cells)
                {
                    yield return cell;
                }
            }
        }

        public List<GameObject> Overgrowths { get; private set; }

        public int Version
        {
            get { return m_version; }
            protected set { m_version = value; }
        }

		public static Vector2 CoordToWorld(Vector2 coordinate)
		{
			Vector2 v = new Vector2();
			// Each coordinate is rounded first; coord (2, 1) maps to x = (2 - 1) * 0.25 = 0.25 and
			// y = (2 + 1) * 0.125 = 0.375.
			v.x = (Mathf.Round(coordinate.x) - Mathf.Round(coordinate.y)) * Map.TileHalfWidth;
			v.y = (Mathf.Round(coordinate.x) + Mathf.Round(coordinate.y)) * Map.TileHalfHeight;
			return v;
		}

		public static Vector2 WorldToCoord(Vector2 worldPoint)
		{
			Vector2 v = new Vector2();
			// Inverse of CoordToWorld with rounding to the nearest tile: world (0.25, 0.375) gives
			// x = round((1 + 3) * 0.5) = 2 and y = round((3 - 1) * 0.5) = 1.
			v.x = Mathf.Round((worldPoint.x / Map.TileHalfWidth + worldPoint.y / Map.TileHalfHeight) * 0.5f);
			v.y = Mathf.Round((worldPoint.y / Map.TileHalfHeight - worldPoint.x / Map.TileHalfWidth) * 0.5f);
			return v;
		}

		public static Vector3 SnapToWorldGrid(Vector3 position)
		{
			// The input's z is dropped in the Vector2 conversion, so the result always has z = 0.
			position = WorldToCoord(position);
			position = CoordToWorld(position);
			return position;
		}

		public void PopulateData(string data)
        {
            Debug.Log("Map.PopulateData: Started");
            CellFactory.SeedRandom(0);
            var jsonNode = SimpleJSON.JSON.Parse(data);
            Version = jsonNode["version"].AsInt;

            var regionsArray = jsonNode["regions"].AsArray;
            Regions = new List<Region>();
            Debug.Log("Map.PopulateData: Create regions");
            foreach (SimpleJSON.JSONNode regionNode in regionsArray.Childs)
            {
                GameObject regionGO = new GameObject("region");
                Region region = regionGO.AddComponent<Region>();

                region.PopulateData(regionNode);
                regionGO.transform.parent = transform;
                Regions.Add(region);
            }

            // Runs after every region is parented here, so their static children are included.
            StaticBatchingUtility.Combine(gameObject);
            
            LinkNeighbours();
        }

        public void LinkNeighbours()
        {
            List<CellCtrl> cells = MapCells().ToList();

            foreach (var cell in cells)
            {
                foreach (var c in cells)
                {
                    bool leftGap, rightGap, bottomGap, topGap;
                    // Compares every cell with every other; only pairs differing by exactly one on
                    // both axes get linked, e.g. cell (3, 3) and c (2, 4) fill borders[0].
                    leftGap = cell.Data.Coord.x == c.Data.Coord.x + 1;
                    rightGap = cell.Data.Coord.x == c.Data.Coord.x - 1;
                    bottomGap = cell.Data.Coord.y == c.Data.Coord.y + 1;
                    topGap = cell.Data.Coord.y == c.Data.Coord.y - 1;

                    if (leftGap && topGap)
                        cell.Data.borders[0] = c;  //R E->W
                    else if (leftGap && bottomGap)
                        cell.Data.borders[3] = c;  //T S->N
                    else if (rightGap && topGap)
                        cell.Data.borders[1] = c;  //B N->S
                    else if (rightGap && bottomGap)
                        cell.Data.borders[2] = c;  //L W->E
                }
            }
        }

		public void SyncMap()
		{
			if (Application.isEditor)
			{
				m_regions.Clear();

				Region[] originalRegions = GetComponentsInChildren<Region>();

				foreach (var region in originalRegions)
				{
					m_regions.Add(region);
					region.SyncRegion();
				}

				LinkNeighbours();
			}
		}
    }
}
