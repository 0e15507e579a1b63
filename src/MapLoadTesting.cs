/*
 * Loads a map from a JSON text asset and adds Map and MapPathfinding to a child object scaled by
 * 100. The PathTest coroutine then moves a sprite along ten-step wander paths without end, each
 * path starting where the last one ended. After each path it logs the serialized map.
 */
using UnityEngine;
using Beldabex;
using System.Collections;
using System.Collections.Generic;

public class MapLoadTesting : MonoBehaviour {
    private Map m_map;
    private MapPathfinding m_pathing;
    void Start()
    {
        // Resources.Load returns null if the asset is missing, and reading .text then throws.
        TextAsset jsonData = Resources.Load<TextAsset>("Data/Beldabex/MapTesting/map");
        string json = jsonData.text;

        GameObject mapObj = new GameObject("map");
        m_map = mapObj.AddComponent<Map>();
        m_map.PopulateData(json);
        mapObj.transform.localScale = new Vector3(100, 100, 1);
        mapObj.transform.parent = this.transform;
        mapObj.transform.position = Vector3.zero;
        m_pathing = mapObj.AddComponent<MapPathfinding>();


        StartCoroutine(PathTest());

    }

    IEnumerator PathTest()
    {
        yield return null;
        // Deactivating and reactivating each cell runs the cell's OnDisable and OnEnable.
        foreach (Beldabex.CellCtrl cell in m_map.MapCells())
        {
            cell.gameObject.SetActive(false);
            cell.gameObject.SetActive(true);
        }

        yield return null;
        GameObject go = new GameObject("dude.fbx");
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = Resources.Load<Sprite>("Sprites/Flowers/R&D/Rose/Rose-Size-Test_Half");
        renderer.sortingOrder = 2;
        go.transform.localScale = new Vector3(10, 10, 1);

        List<CellCtrl> cells = new List<CellCtrl>();
        cells.AddRange(m_map.MapCells());
        // This throws ArgumentOutOfRangeException if the map has no cells.
        CellCtrl start = cells[0];
        go.transform.position = start.transform.position;
        int counter = 0;

        while (true)
        {
            List<CellCtrl> path = m_pathing.Wander(start, 10);
            foreach (CellCtrl p in path)
            {
                yield return new WaitForSeconds(.4f);
                go.transform.position = p.transform.position;
            }

            // The next wander starts from the path's last cell. An empty path makes this index -1
            // and throws.
            start = path[path.Count - 1];
            yield return new WaitForSeconds(1);

            Debug.Log(MapSerializer.SerializeMap(m_map));
            // Testing buying a region
            counter++;
            // counter is never reset, so from the tenth path onward BuyRegion on region 1 runs
            // after every path.
            if (counter >= 10)
            {
                m_map.Regions[1].BuyRegion(); // Indexer includes starter region.

            }

        }

    }
}
