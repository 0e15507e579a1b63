/*
 * Saves map entities to JSON with MapEntitySerializer, loads them into a new MapCtrl, and checks
 * the player's world group save and load through PlayerPrefs. The constructor writes two prefab
 * descriptions into a fresh folder, points UNITY_RESOURCES_PATH at it, and builds a managers
 * object with the ResourceManager and a MapEntityFactory over a path catalog of those prefabs, so
 * CreateMapEntity and LoadMap can instantiate planter_basic and bench by id. Dispose restores the
 * resources path before the base cleanup deletes the data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alvotia.Cataloging;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    /// <summary>
    /// Map entities come from the scene's MapEntityFactory: its path catalog names each entity's
    /// prefab, loaded through Resources. The prefabs here are small JSON descriptions written to
    /// this test's own Resources folder; the ResourceManager holds the cache they load through.
    /// </summary>
    public class GameMapTests : OfflineServerTest, IDisposable
    {
        private readonly string m_resources;
        /// <summary>
        /// Read during field initialization, before the constructor overwrites the variable, so
        /// Dispose can put back the value the process had.
        /// </summary>
        private readonly string m_previousResources = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");

        public GameMapTests()
        {
            m_resources = Path.Combine(DataPath, "Resources");
            // A unique folder name, also used as the catalog's directory, keeps each test's
            // prefabs apart.
            string folder = Path.Combine(m_resources, "Map" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", m_resources);
            // Each prefab pairs a data component with a MapEntityCtrl whose m_data names that
            // component's type; the planter's Data is later cast to PlanterData.
            File.WriteAllText(Path.Combine(folder, "Planter.prefab"),
                "{\"name\":\"Planter\",\"components\":[" +
                "{\"type\":\"Beldabex.PlanterData\",\"fields\":{\"m_id\":\"planter_basic\",\"m_tag\":\"Planter\"}}," +
                "{\"type\":\"Beldabex.MapEntityCtrl\",\"fields\":{\"m_data\":{\"ref\":\"\",\"component\":\"Beldabex.PlanterData\"}}}]}");
            File.WriteAllText(Path.Combine(folder, "Bench.prefab"),
                "{\"name\":\"Bench\",\"components\":[" +
                "{\"type\":\"Beldabex.MapEntityData\",\"fields\":{\"m_id\":\"bench\",\"m_tag\":\"MapEntity\"}}," +
                "{\"type\":\"Beldabex.MapEntityCtrl\",\"fields\":{\"m_data\":{\"ref\":\"\",\"component\":\"Beldabex.MapEntityData\"}}}]}");

            // Each id maps to the prefab of the same file name under the folder given as
            // m_directory.
            MapEntityPathCatalog catalog = ScriptableObject.CreateInstance<MapEntityPathCatalog>();
            Serialized.Set(catalog, "m_directory", Path.GetFileName(folder) + "/");
            Serialized.Set(catalog, "m_resourcePaths", new List<ResourcePathSet>
            {
                new ResourcePathSet { m_ID = "planter_basic", m_resourcePaths = new List<string> { "", "Planter" } },
                new ResourcePathSet { m_ID = "bench", m_resourcePaths = new List<string> { "", "Bench" } },
            });
            GameObject managers = new GameObject("Managers");
            // The object stays inactive while private fields are set by reflection, so the
            // components' Awake, which runs on activation, already sees the inventory and catalog.
            managers.SetActive(false);
            Serialized.Set(managers.AddComponent<Alvotia.ResourceManagement.ResourceManager>(), "m_resourceInventory", managers.AddComponent<Alvotia.ResourceManagement.ResourceInventory>());
            Serialized.Set(managers.AddComponent<MapEntityFactory>(), "m_catalog", catalog);
            managers.SetActive(true);
        }

        /// <summary>
        /// Because the class lists IDisposable again, this method, not the inherited one, answers
        /// the interface's Dispose.
        /// </summary>
        public new void Dispose()
        {
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", m_previousResources);
            base.Dispose();
        }

        private static MapCtrl NewMap()
        {
            return new GameObject("Map").AddComponent<MapCtrl>();
        }

        private static T[] DataOf<T>(MapCtrl map) where T : MapEntityData
        {
            // OfType keeps subclasses, so DataOf<MapEntityData> also returns planters; the bench
            // check below selects by id for that reason.
            return map.Entities.Cast<MapEntityCtrl>().Select(e => e.Data).OfType<T>().ToArray();
        }

        [Fact]
        public void SavedMapEntitiesComeBackOnAFreshMap()
        {
            MapCtrl garden = NewMap();
            // The cast holds because planter_basic's prefab carries PlanterData.
            PlanterData planter = (PlanterData)garden.CreateMapEntity("planter_basic").Data;
            planter.WorldPosition = new Vector2(1.5f, -2.0f);
            planter.Rotation = MapEntityView.Rotation.East;
            planter.m_flowerID = "rose";
            planter.m_isLegendary = true;
            planter.m_growthTime = 90.5f;
            planter.m_startDate = new DateTime(2026, 3, 4, 5, 6, 7);
            MapEntityData bench = garden.CreateMapEntity("bench").Data;
            bench.Rotation = MapEntityView.Rotation.West;
            bench.CanMove = false;

            // Going through the JSON text checks what the serializer actually writes and reads
            // back.
            SimpleJSON.JSONNode saved = SimpleJSON.JSON.Parse(new MapEntitySerializer().SaveMap(garden).ToString());
            MapCtrl loaded = NewMap();
            Assert.True(new MapEntitySerializer().LoadMap(saved, loaded));

            PlanterData planterBack = DataOf<PlanterData>(loaded).Single();
            Assert.Equal(new Vector2(1.5f, -2.0f), planterBack.WorldPosition);
            Assert.Equal(MapEntityView.Rotation.East, planterBack.Rotation);
            Assert.Equal(BeldabexResources.BeldabexTag.Planter, planterBack.m_tag);
            Assert.Equal("rose", planterBack.m_flowerID);
            Assert.True(planterBack.m_isLegendary);
            Assert.Equal(90.5f, planterBack.m_growthTime);
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), planterBack.m_startDate);
            MapEntityData benchBack = DataOf<MapEntityData>(loaded).Single(d => d.m_id == "bench");
            Assert.False(benchBack.CanMove);
            Assert.Equal(MapEntityView.Rotation.West, benchBack.Rotation);
            // Loaded entities are parented under the map they are loaded into.
            Assert.Same(loaded.transform, benchBack.transform.parent);
        }

        [Fact]
        public void WhatCannotBeRebuiltIsLeftOutAndTheRestLoads()
        {
            MapCtrl garden = NewMap();
            garden.CreateMapEntity("planter_basic").Data.WorldPosition = new Vector2(3.0f, 1.0f);
            // Marked not to serialize, so SaveMap leaves it out.
            garden.CreateMapEntity("bench").Data.m_doSerialize = false;
            // An entity created and then removed is not saved either, which leaves only the
            // planter.
            garden.RemoveEntity(garden.CreateMapEntity("bench"));

            SimpleJSON.JSONNode saved = new MapEntitySerializer().SaveMap(garden);
            Assert.Equal(1, saved["entities"].Count);
            // An entity whose id the catalog no longer knows is dropped on load.
            saved["entities"].Add(SimpleJSON.JSON.Parse("{\"id\":\"statue\",\"tag\":\"mapentity\"}"));
            MapCtrl loaded = NewMap();

            // The unknown statue entry does not fail the load; LoadMap still returns true.
            Assert.True(new MapEntitySerializer().LoadMap(saved, loaded));
            Assert.Equal(new Vector2(3.0f, 1.0f), DataOf<PlanterData>(loaded).Single().WorldPosition);
            Assert.Single(loaded.Entities);
            // A null node is reported as a failed load.
            Assert.False(new MapEntitySerializer().LoadMap(null, loaded));
        }

        [Fact]
        public void ThePlayersWorldGroupCarriesTheMapAndAnEmptyMapNeverOverwritesIt()
        {
            PlayerRig gardener = new PlayerRig("p2");
            gardener.Player.Map.MapCtrl = NewMap();
            gardener.Player.Map.MapCtrl.CreateMapEntity("planter_basic").Data.WorldPosition = new Vector2(2.0f, 2.0f);
            // Losing focus saves the world group to PlayerPrefs under the player id, read back as
            // p2_world.
            PlayerLoop.Broadcast("OnApplicationFocus", false);
            string world = PlayerPrefs.GetString("p2_world");
            // Destroying the player leaves the saved string in PlayerPrefs for the next rig with
            // the same id.
            UnityEngine.Object.DestroyImmediate(gardener.Player.gameObject);

            // A player whose scene map is still empty saves nothing over the stored world.
            PlayerRig empty = new PlayerRig("p2");
            empty.Player.Map.MapCtrl = NewMap();
            // Marking the world dirty forces a save attempt, which must still leave the stored
            // text unchanged.
            empty.Player.MarkComponentDirty(Player.PlayerComponent.World);
            PlayerLoop.Broadcast("OnApplicationFocus", false);
            Assert.Equal(world, PlayerPrefs.GetString("p2_world"));

            // OverWorldScene binds the scene's map and then loads the world group into it.
            empty.Load((int)Player.PlayerComponent.World);
            Assert.Equal(new Vector2(2.0f, 2.0f), DataOf<PlanterData>(empty.Player.Map.MapCtrl).Single().WorldPosition);
        }
    }
}
