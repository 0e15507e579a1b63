using System;
using System.Collections.Generic;
using Alvotia.Cataloging;
using Alvotia.RestfulService;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    public class GamePlanterTests : EngineTest, IDisposable
    {
        void IDisposable.Dispose()
        {
            // Back to the device clock for the next test.
            ServiceSession.LastServerTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Dispose();
        }

        private static Player CreateLocalPlayer(string resourceEntries)
        {
            Player player = PlayerPrefab.Create(new GameObject("PlayerManager").AddComponent<PlayerManager>().transform);
            player.GetComponent<ResourcesComponent>().LoadFromJsonString("{\"resources\":{\"entries\":[" + resourceEntries + "]}}");
            player.GetComponent<GreenhouseComponent>().LoadFromJsonString("{\"greenhouse\":{\"size\":\"20\",\"entries\":[]}}");
            player.GetComponent<ExperienceComponent>().Load();
            PlayerManager.Instance.LocalPlayer = player;
            return player;
        }

        private const string Garden =
            "\"player_experience\":{\"base_xp\":100,\"level_factors\":[{\"xp_factor\":1}]}," +
            "\"flower_catalog\":[{\"ID\":\"rose\",\"Tag\":\"seed\",\"Colour\":1,\"GrowthTime\":60}]," +
            "\"mapentity_ctlg\":[{\"ID\":\"pltr_red\",\"Tag\":\"pltr\",\"Colour\":1,\"Score\":5}]";

        /// <summary>A planter on the map as its prefab joins it: data, flower control and the
        /// cultivation state of the world that receives its harvests.</summary>
        private static PlanterCtrl CreatePlanter()
        {
            FlowerPathCatalog paths = ScriptableObject.CreateInstance<FlowerPathCatalog>();
            ResourcePathSet rose = new ResourcePathSet { m_ID = "rose" };
            rose.m_resourcePaths.AddRange(new[] { "", "", "", "", "Prefabs/Beldabex/Flowers/Overworld/FlowerCluster" });
            Serialized.Set(paths, "m_resourcePaths", new List<ResourcePathSet> { rose });

            GameObject resources = new GameObject("ResourceManager");
            resources.SetActive(false);
            Serialized.Set(resources.AddComponent<Alvotia.ResourceManagement.ResourceManager>(), "m_resourceInventory", resources.AddComponent<Alvotia.ResourceManagement.ResourceInventory>());
            resources.SetActive(true);

            GameObject go = new GameObject("Planter");
            go.SetActive(false);
            PlanterData data = go.AddComponent<PlanterData>();
            data.m_id = "pltr_red";
            data.m_tag = BeldabexResources.BeldabexTag.Planter;
            OverworldFlwrCtrl flower = Serialized.Set(go.AddComponent<OverworldFlwrCtrl>(), "m_flwrPathCat", paths);
            PlanterCtrl planter = go.AddComponent<PlanterCtrl>();
            Serialized.Set(planter, "m_data", data);
            Serialized.Set(planter, "m_flwrCtrl", flower);
            Serialized.Set(planter, "m_clusterAnchor", go.transform);
            Serialized.Set(planter, "m_cultivateSfx", new Alvotia.Audio.SfxPlayer[0]);

            GameObject world = new GameObject("World");
            world.SetActive(false);
            MapCtrl map = Serialized.Set(world.AddComponent<MapCtrl>(), "m_initialEntities", new List<MapEntityCtrl> { planter });
            CultivationState cultivation = world.AddComponent<CultivationState>();
            OverWorldCtrl overWorld = Serialized.Set(world.AddComponent<OverWorldCtrl>(), "m_mapCtrl", map);
            Serialized.Set(overWorld, "m_states", new List<OverWorldState> { cultivation });
            Serialized.Set(overWorld, "m_initialStateIndex", 6);
            go.SetActive(true);
            world.SetActive(true);
            return planter;
        }

        private static void ServerClockForward(double minutes)
        {
            ServiceSession.LastServerTime = DateTimeOffset.UtcNow.AddMinutes(minutes).ToUnixTimeSeconds();
        }

        [Fact]
        public void AFlowerPlantedInAPlanterBloomsWhenItsGrowthTimeHasPassedAndIsHarvestedIntoTheGreenhouse()
        {
            GameManifest.Load("{" + GameManifest.Economy.Replace("}", ",\"harvest_xp\":0.1}") + "," + Garden + "}");
            Player player = CreateLocalPlayer("");
            PlanterCtrl planter = CreatePlanter();
            PlayerLoop.RunFrames(2);

            planter.PlantFlower("rose", ServiceSession.ServerNow, BeldabexResources.FlowerCatalogue["rose"].GrowthTime);
            GameObject shears = new GameObject("Shears");
            shears.SetActive(false);
            DragAndDestroyCtrl tool = shears.AddComponent<DragAndDestroyCtrl>();
            tool.m_id = "shears";
            tool.ItemTag = DragAndDestroyCtrl.Tag.Tool;

            PlayerLoop.RunFrames(60);
            Assert.Equal("rose", planter.FlowerID);
            Assert.False(planter.CanHarvest);
            ServerClockForward(30);
            PlayerLoop.RunFrames(60);
            Assert.False(planter.CanHarvest);
            // Shears dragged over a flower still growing leave it be.
            planter.OnEditEntityOnce("shears", shears);
            Assert.False(player.Greenhouse.Contains("rose"));
            Assert.Equal("rose", planter.FlowerID);
            ServerClockForward(61);
            Assert.True(PlayerLoop.RunUntil(() => planter.CanHarvest, 120));

            planter.OnEditEntityOnce("shears", shears);

            Assert.Equal(1, player.Greenhouse.GetCount("rose"));
            Assert.Equal(12f, player.Experience.Experience);
            Assert.Equal(string.Empty, planter.FlowerID);
            PlayerLoop.RunFrame();
            Assert.True(planter.CanPlant);
        }

        [Fact]
        public void APlantersScoreRisesWithHowManyOfItThePlayerOwns()
        {
            GameManifest.Load("{" + GameManifest.Economy + "," +
                "\"score_provider_ctlg\":{\"default_simple\":[{\"target\":0,\"score\":10},{\"target\":2,\"score\":25}]," +
                "\"default_product\":[{\"target\":1,\"score\":4,\"mult\":2}]}," +
                "\"mapentity_ctlg\":[" +
                "{\"ID\":\"pltr_red\",\"Tag\":\"pltr\",\"Colour\":1,\"Score\":5,\"score_provider\":\"default_simple\",\"value_provider\":\"resource_inventory\"}," +
                "{\"ID\":\"pltr_blue\",\"Tag\":\"pltr\",\"Colour\":2,\"Score\":5,\"score_provider\":\"default_product\",\"value_provider\":\"resource_inventory\"}]}");
            Player player = CreateLocalPlayer("{\"id\":\"pltr_red\",\"tag\":\"pltr\",\"count\":\"1\"},{\"id\":\"pltr_blue\",\"tag\":\"pltr\",\"count\":\"0\"}");
            MapEntityEntry red = BeldabexResources.MapEntityCatalog["pltr_red"];
            MapEntityEntry blue = BeldabexResources.MapEntityCatalog["pltr_blue"];

            Assert.IsType<PlanterEntry>(red);
            Assert.Equal(10f, red.Score);
            Assert.Equal(5f, blue.Score);
            player.Resources.IncrementCount("pltr_red", 2);
            player.Resources.IncrementCount("pltr_blue", 3);
            Assert.Equal(25f, red.Score);
            Assert.Equal(16f, blue.Score);
        }

        [Fact]
        public void EveryHarvestFillsTheRewardCartAndAFullCartIsEmptiedForALootReward()
        {
            GameManifest.Load("{" + GameManifest.Economy + "," + Garden + "," +
                "\"currency_ctlg\":[{\"ID\":\"gems\",\"Tag\":\"econ\"}]," +
                "\"certificate_ctlg\":[{\"ID\":\"reward_cart_cert\",\"Tag\":\"certificate\",\"TargetCount\":2}]," +
                "\"loot_ctlg\":[{\"id\":\"harvest\",\"categories\":[{\"id\":\"cash\",\"weight\":1},{\"id\":\"rare\",\"weight\":5}]," +
                "\"entries\":[{\"id\":\"gems\",\"category\":\"cash\",\"weight\":1,\"level\":1,\"rwd_min\":3,\"rwd_max\":3}," +
                "{\"id\":\"rose\",\"category\":\"rare\",\"weight\":1,\"level\":9}]}]}");
            Player player = CreateLocalPlayer("");
            GameObject rewards = new GameObject("Rewards");
            rewards.AddComponent<RewardCalculator>();
            rewards.AddComponent<HarvestRewardTracker>();
            GameObject planter = new GameObject("Planter");
            PlayerLoop.RunFrame();

            // As CultivationState puts each harvested flower into the greenhouse. The rare
            // category holds only a level 9 item, so a level 1 player draws from cash.
            player.Greenhouse.IncrementCount("rose", 1, planter);
            Assert.Equal(1, player.Resources.GetCount("reward_cart_cert"));
            Assert.False(player.Resources.Contains("gems"));
            player.Greenhouse.IncrementCount("rose", 1, planter);

            Assert.Equal(0, player.Resources.GetCount("reward_cart_cert"));
            Assert.Equal(3, player.Resources.GetCount("gems"));
            Assert.Equal(2, player.Greenhouse.GetCount("rose"));
        }
    }
}
