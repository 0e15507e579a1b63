/*
 * Converts a Map to and from JSON. Serialize walks each region and cell into private serializable
 * mirror classes and passes them to JsonUtility, keeping the version, each region's owned flag and
 * each cell's integer coordinates. Deserialize builds a new Map component on a fresh GameObject
 * and passes the text to its own PopulateData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alvotia.DataManagement;

namespace Beldabex
{
    public class MapSerializer : IJsonSerializer<Map>
    {
        /// <summary>
        /// These nested classes use public fields and the Serializable attribute so JsonUtility can
        /// write them.
        /// </summary>
        [Serializable]
        private class JsonMap
        {
            public int version;
            public List<JsonRegion> regions;

            public JsonMap()
            {
                regions = new List<JsonRegion>();
            }
        }

        [Serializable]
        private class JsonRegion
        {
            public bool owned;
            public List<JsonCell> cells;

            public JsonRegion()
            {
                cells = new List<JsonCell>();
            }
        }

        [Serializable]
        private class JsonCell
        {
            public int x;
            public int y;
        }

        public MapSerializer(string root)
        {
            Root = root;
        }

        public string Root { get; set; }

        public string Serialize(Map map)
        {
            return SerializeMap(map);
        }

        #region Serialization
        public static string SerializeMap(Map map)
        {
            JsonMap data = new JsonMap();
            data.version = map.Version;
            foreach (Region region in map.Regions)
            {
                JsonRegion jsonRegion = SerializeRegion(region);
                data.regions.Add(jsonRegion);
            }
            
            string json = JsonUtility.ToJson(data);
            return json;
        }

        private static JsonRegion SerializeRegion(Region region)
        {
            JsonRegion json = new JsonRegion();
            json.owned = region.Owned;
            foreach (CellCtrl cell in region.Cells)
            {
                json.cells.Add(SerializeCell(cell));
            }

            return json;
        }

        private static JsonCell SerializeCell(CellCtrl cell)
        {
            // The casts truncate coordinates toward zero, so 2.7 is stored as 2.
            return new JsonCell
            {
                x = (int)cell.Data.Coord.x,
                y = (int)cell.Data.Coord.y,
            };
        }
        #endregion

        public Map Deserialize(string json)
        {
            // Each call creates a new scene object named "map"; the caller owns it.
            GameObject gameObject = new GameObject("map");
            Map map = gameObject.AddComponent<Map>();
            map.PopulateData(json);

            return map;
        }

    }
}
