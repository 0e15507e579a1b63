/*
 * Checks planter scores and harvest rewards against manifests written inline as JSON. Each test
 * loads a GameManifest first, then makes a local player through CreateLocalPlayer. That player's
 * resource counts feed the catalog scores, and its greenhouse takes the harvests. The harvest
 * tests also add a RewardCalculator and a HarvestRewardTracker before the first harvest.
 */
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    public class GamePlanterTests : EngineTest
    {
        /// <summary>
        /// Builds a player from the prefab under a new PlayerManager and loads its groups from
        /// JSON. resourceEntries is spliced into the resources entries array, so an empty string
        /// gives an empty inventory. The greenhouse starts empty with size 20.
        /// </summary>
        private static Player CreateLocalPlayer(string resourceEntries)
        {
            Player player = PlayerPrefab.Create(new GameObject("PlayerManager").AddComponent<PlayerManager>().transform);
            player.GetComponent<ResourcesComponent>().LoadFromJsonString("{\"resources\":{\"entries\":[" + resourceEntries + "]}}");
            player.GetComponent<GreenhouseComponent>().LoadFromJsonString("{\"greenhouse\":{\"size\":\"20\",\"entries\":[]}}");
            player.GetComponent<ExperienceComponent>().Load();
            // The player is made local last. Catalog scores with the resource_inventory value
            // provider follow this player's counts, as the first test's asserts show.
            PlayerManager.Instance.LocalPlayer = player;
            return player;
        }

        /// <summary>A local player and the harvest reward tracker, with a reward cart of the given size and
        /// the given harvest loot table (its categories and entries).</summary>
        private static Player CreateHarvestRewards(int cartSize, string harvestLoot)
        {
            // The manifest goes in before the player is made. cartSize becomes the TargetCount of
            // reward_cart_cert, the certificate the harvests count up. harvestLoot is spliced into
            // the loot table whose id is harvest.
            GameManifest.Load("{" + GameManifest.Economy + "," + Garden + "," +
                "\"currency_ctlg\":[{\"ID\":\"gems\",\"Tag\":\"econ\"}]," +
                "\"certificate_ctlg\":[{\"ID\":\"reward_cart_cert\",\"Tag\":\"certificate\",\"TargetCount\":" + cartSize + "}]," +
                "\"loot_ctlg\":[{\"id\":\"harvest\"," + harvestLoot + "}]}");
            Player player = CreateLocalPlayer("");
            GameObject rewards = new GameObject("Rewards");
            rewards.AddComponent<RewardCalculator>();
            rewards.AddComponent<HarvestRewardTracker>();
            // One frame lets the new reward components start before the caller's first harvest.
            PlayerLoop.RunFrame();
            return player;
        }

        /// <summary>
        /// The garden entries the harvest tests join to their manifest: a single experience level
        /// factor of 1, the rose seed and the red planter.
        /// </summary>
        private const string Garden =
            "\"player_experience\":{\"base_xp\":100,\"level_factors\":[{\"xp_factor\":1}]}," +
            "\"flower_catalog\":[{\"ID\":\"rose\",\"Tag\":\"seed\",\"Colour\":1,\"GrowthTime\":60}]," +
            "\"mapentity_ctlg\":[{\"ID\":\"pltr_red\",\"Tag\":\"pltr\",\"Colour\":1,\"Score\":5}]";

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
            // Red at count 1 takes the default_simple row with the highest target not above its
            // count, which is target 0 with score 10. Blue at 0 is below default_product's only
            // target, 1, and keeps its base Score of 5.
            Assert.Equal(10f, red.Score);
            Assert.Equal(5f, blue.Score);
            player.Resources.IncrementCount("pltr_red", 2);
            player.Resources.IncrementCount("pltr_blue", 3);
            // At count 3, red reaches the target 2 row and scores 25. Blue at count 3 reads 16,
            // the value these asserts fix for the product provider with score 4 and mult 2.
            Assert.Equal(25f, red.Score);
            Assert.Equal(16f, blue.Score);
        }

        [Fact]
        public void ACustomScoreKeepsTheFirstOfTwoConfigurationsForOneTarget()
        {
            GameManifest.Load("{" + GameManifest.Economy + "," +
                "\"mapentity_ctlg\":[{\"ID\":\"pltr_red\",\"Tag\":\"pltr\",\"Colour\":1,\"Score\":5,\"score_provider\":\"custom_simple\"," +
                "\"custom_data\":[{\"target\":1,\"score\":10},{\"target\":1,\"score\":99}],\"value_provider\":\"resource_inventory\"}]}");
            CreateLocalPlayer("{\"id\":\"pltr_red\",\"tag\":\"pltr\",\"count\":\"1\"}");

            // Both custom_data rows name target 1 and the count is 1, so the first row's 10 is the
            // score, not the later 99.
            Assert.Equal(10f, BeldabexResources.MapEntityCatalog["pltr_red"].Score);
        }

        [Fact]
        public void EveryHarvestFillsTheRewardCartAndAFullCartIsEmptiedForALootReward()
        {
            Player player = CreateHarvestRewards(2,
                "\"categories\":[{\"id\":\"cash\",\"weight\":1},{\"id\":\"rare\",\"weight\":5}]," +
                "\"entries\":[{\"id\":\"gems\",\"category\":\"cash\",\"weight\":1,\"level\":1,\"rwd_min\":3,\"rwd_max\":3}," +
                "{\"id\":\"rose\",\"category\":\"rare\",\"weight\":1,\"level\":9}]");
            GameObject planter = new GameObject("Planter");

            // As CultivationState puts each harvested flower into the greenhouse. The rare
            // category holds only a level 9 item, so a level 1 player draws from cash.
            player.Greenhouse.IncrementCount("rose", 1, planter);
            // With a cart size of 2, one harvest leaves the certificate at 1 and pays no reward
            // yet.
            Assert.Equal(1, player.Resources.GetCount("reward_cart_cert"));
            Assert.False(player.Resources.Contains("gems"));
            player.Greenhouse.IncrementCount("rose", 1, planter);

            // The second harvest fills the cart. That resets the certificate to 0 and pays the
            // cash entry's fixed 3 gems, since rwd_min and rwd_max are both 3. The roses
            // themselves stay in the greenhouse.
            Assert.Equal(0, player.Resources.GetCount("reward_cart_cert"));
            Assert.Equal(3, player.Resources.GetCount("gems"));
            Assert.Equal(2, player.Greenhouse.GetCount("rose"));
        }

        [Fact]
        public void AHarvestLootRewardRangeIncludesItsMaximum()
        {
            Player player = CreateHarvestRewards(1,
                "\"categories\":[{\"id\":\"cash\",\"weight\":1}]," +
                "\"entries\":[{\"id\":\"gems\",\"category\":\"cash\",\"weight\":1,\"level\":1,\"rwd_min\":1,\"rwd_max\":2}]");
            GameObject planter = new GameObject("Planter");

            // Each harvest fills the one-harvest cart, which gives 1 or 2 gems: in 40 harvests a 2
            // comes up all but surely.
            for (int i = 0; i < 40; ++i)
            {
                player.Greenhouse.IncrementCount("rose", 1, planter);
                // Takes the rose back out with no planter given, so the greenhouse never holds
                // more than one rose.
                player.Greenhouse.IncrementCount("rose", -1);
            }
            // Forty draws of 1 give 40 gems. Any single 2 lifts the sum to at least 41, and 80 is
            // the case where every draw is 2.
            Assert.InRange(player.Resources.GetCount("gems"), 41, 80);
        }
    }
}
