/*
 * Builds flower arrangements from a manifest loaded through GameManifest.Load and from saved
 * layouts, then checks the reward, speed-up cost and layout values the game derives for them.
 * Rewards are totalled through ArrangementRewardFactory's chained calls, which start with
 * CreateRewardData and end with GetRewardData. The third test needs no manifest: it saves a layout
 * from flowers added by hand, passes it through JSON text and loads it into another arrangement.
 */
using SimpleJSON;
using Xunit;

namespace Beldabex.Tests
{
    public class GameArrangementTests : EngineTest
    {
        /// <summary>
        /// Two seed flowers with scores 10 and 20, a vase with 30 prep time and a box base with
        /// cost score 50; each test appends its own decor_config.
        /// </summary>
        private const string Catalogs =
            "\"order_configs\":{\"coins\":0.5}," +
            "\"flowershop_config\":{\"arng_reward_mult\":1}," +
            "\"flower_catalog\":[{\"ID\":\"rose\",\"Tag\":\"seed\",\"Score\":10},{\"ID\":\"lily\",\"Tag\":\"seed\",\"Score\":20}]," +
            "\"arrangement_ctlg\":[{\"ID\":\"vase\",\"Tag\":\"arng\",\"PrepTime\":30,\"RewardMultiplier\":2,\"Capacities\":[3,3]}]," +
            "\"decor_base_ctlg\":[{\"ID\":\"box\",\"Tag\":\"dcr_base\",\"CostScore\":50,\"CostType\":\"coins\"}]";

        /// <summary>
        /// Every field is a string, so the load must parse them; pos_y "1.5" becomes the 1.5
        /// checked below.
        /// </summary>
        private static string Flower(string id)
        {
            return "{\"flower_id\":\"" + id + "\",\"pos_x\":\"0\",\"pos_y\":\"1.5\",\"rot\":\"0\",\"scale_x\":\"1\",\"scale_y\":\"1\"}";
        }

        [Fact]
        public void AnArrangementBuiltFromASavedLayoutEarnsTheRewardOfItsFlowersAndBase()
        {
            GameManifest.Load("{" + GameManifest.Economy + "," + Catalogs + "," +
                "\"decor_config\":{\"constants\":{\"max_star_count\":3},\"thresholds\":[{\"total_score_max\":100,\"coin_multiplier\":{\"min\":1,\"max\":2}}]}}");
            ArrangementTypeEntry vase = BeldabexResources.ArrangementTypeCatalog["vase"];
            ArrangementData arrangement = new ArrangementFactory().Create(vase, 2, "plain");

            ArrangementLayoutData layouts = new ArrangementLayoutData();
            new ArrangementLayoutSerializer().LoadArrangementLayouts(JSON.Parse(
                "{\"vase\":{\"layouts\":[{\"index\":\"0\",\"name\":\"Tall\",\"flowers\":[" + Flower("rose") + "," + Flower("lily") + "," + Flower("rose") + "]}]}}"), ref layouts);
            layouts.Load("vase", 0, ref arrangement);
            arrangement.baseId = "box";

            // As EditArrangementFlowerShopState sets up and finishes the arrangement.
            ArrangementRewardFactory rewards = new ArrangementRewardFactory();
            rewards.CreateRewardData(vase).WithBase(arrangement.nonDefaultBaseId).WithGift(arrangement.giftId);
            // FlowerTypeIds yields each type once, with GetFlowerCount giving rose 2 and lily 1;
            // listing rose twice would count its flowers twice and push coins past the asserted
            // 60.
            foreach (string flower in arrangement.FlowerTypeIds)
            {
                rewards.WithFlowers(flower, arrangement.GetFlowerCount(flower));
            }
            // The first argument is bonus coins, as the next test shows with 5.
            arrangement.rewardData = rewards.GetRewardData(0, 0, 0);

            Assert.Equal(3, arrangement.GetFlowerCount());
            Assert.Equal(new UnityEngine.Vector2(0, 1.5f), arrangement.GetFlowerPosition(arrangement.FlowerInstanceIds[1]));
            Assert.Equal(30, vase.PrepTimeScore);
            Assert.Equal(0.5f, arrangement.speedUpCostPerMinute);
            // 30 of prep time at 0.5 coins a minute gives 15.
            Assert.Equal(15, arrangement.GetSpeedUpCost());
            // Per rose 10 coins, 20 xp, 20 prestige, a lily twice that; the base (score 50 of 100)
            // multiplies coins by 1.5.
            Assert.Equal(60, arrangement.rewardData.coins);
            // Two roses and one lily make 40 coins, 80 xp and 80 prestige; 40 × 1.5 gives the 60
            // coins, and only coins are multiplied.
            Assert.Equal(80, arrangement.rewardData.experience);
            Assert.Equal(80, arrangement.rewardData.prestige);
            Assert.Equal(arrangement.id, arrangement.rewardData.id);
            Assert.Equal(2, arrangement.rewardData.displayStandIndex);
        }
    
        [Fact]
        public void ABaseAndAGiftMultiplyTheRewardByTheBracketOfTheirScoreAndRateItInStars()
        {
            // The thresholds list 100 before 50, yet the base at 50 gets the 50 bracket's 1.5, so
            // the bracket follows the score, not the list order.
            GameManifest.Load("{" + GameManifest.Economy + "," + Catalogs + "," +
                "\"decor_gift_ctlg\":[{\"ID\":\"bow\",\"Tag\":\"dcr_gift\",\"CostScore\":150,\"CostType\":\"gems\"}]," +
                "\"decor_config\":{\"constants\":{\"max_star_count\":4},\"thresholds\":[" +
                "{\"total_score_max\":100,\"coin_multiplier\":{\"min\":2,\"max\":3},\"experience_multiplier\":{\"min\":1,\"max\":2}}," +
                "{\"total_score_max\":50,\"coin_multiplier\":{\"min\":1,\"max\":1.5}}]}}");
            DecorConfig decor = BeldabexResources.DecorConfig;

            // Two roses, minus one, plus a lily leave one of each: 10 + 20 = 30 coins.
            ArrangementRewardData reward = new ArrangementRewardFactory()
                .CreateRewardData(BeldabexResources.ArrangementTypeCatalog["vase"])
                .WithBase("box").WithGift("bow").WithFlowers("rose", 2).WithoutFlower("rose").WithFlower("lily")
                .GetRewardData(5, 0, 0);

            // Flowers 30 coins, 60 xp, 60 prestige plus 5 bonus coins; the base (score 50, top of
            // the lower bracket) gives coins x1.5 (53), the gift (150, past the last bracket) coins x3
            // and xp x2.
            Assert.Equal(159, reward.coins);
            // With the 5 bonus coins, 35 × 1.5 = 52.5 rounds to 53 and 53 × 3 = 159; only the
            // gift's bracket has an experience multiplier, so xp doubles while prestige stays 60.
            Assert.Equal(120, reward.experience);
            Assert.Equal(60, reward.prestige);
            // Scores -5 and 50 rate 2 of the 4 stars while 75 and 150 rate 4: a score below range
            // counts as the lowest bracket and one past the last as the highest.
            Assert.Equal(new[] { 2f, 2f, 4f, 4f }, new[] { decor.GetStarCount(-5), decor.GetStarCount(50), decor.GetStarCount(75), decor.GetStarCount(150) });
        }

        [Fact]
        public void ALayoutSavedFromAnArrangementRestoresItsFlowersAfterASaveAndLoad()
        {
            ArrangementData arrangement = new ArrangementData();
            arrangement.AddFlower("rose", new UnityEngine.Vector2(-1.25f, 2.5f), 30f, new UnityEngine.Vector2(0.8f, 0.8f));
            arrangement.AddFlower("lily", new UnityEngine.Vector2(3f, 0f));
            ArrangementLayoutData layouts = new ArrangementLayoutData();
            layouts.Save("vase", 1, arrangement);
            layouts.SetLayoutName("vase", 1, "Spring");
            JSONNode saved = new JSONClass();
            new ArrangementLayoutSerializer().SaveArrangementLayouts(ref saved, layouts);

            ArrangementLayoutData loaded = new ArrangementLayoutData();
            // Going through the JSON text covers what is actually written and parsed back.
            new ArrangementLayoutSerializer().LoadArrangementLayouts(JSON.Parse(saved.ToString()), ref loaded);
            ArrangementData restored = new ArrangementData();
            // This tulip is gone after the load: Load replaces the arrangement's flowers rather
            // than adding to them.
            restored.AddFlower("tulip", UnityEngine.Vector2.zero);
            loaded.Load("vase", 1, ref restored);

            Assert.Equal("Spring", loaded.GetLayout("vase", 1).Name);
            Assert.Null(loaded.GetLayout("vase", 0));
            Assert.Equal(new[] { "rose", "lily" }, restored.FlowerTypeIds);
            ArrangementData.FlowerData rose = restored.GetFlowerData(restored.FlowerInstanceIds[0]);
            Assert.Equal(new UnityEngine.Vector2(-1.25f, 2.5f), rose.position);
            Assert.Equal(30f, rose.rotation);
            Assert.Equal(new UnityEngine.Vector2(0.8f, 0.8f), rose.scale);
            Assert.Equal(UnityEngine.Vector2.one, restored.GetFlowerScale(restored.FlowerInstanceIds[1]));
        }
    }
}
