/*
 * Checks how order configs turn JSON into per-level flower limits and scores, and that an
 * arrangement order's promised coins and xp match what ArrangementRewardFactory pays. The first
 * two tests build OrderConfigs straight from JSON with OrderConfigsLoader. The last two call
 * GameManifest.Load first, which saves the manifest and clears the static catalogs, and then read
 * configs and catalogs back from BeldabexResources.
 */
using Xunit;

namespace Beldabex.Tests
{
    public class GameOrderTests : EngineTest
    {
        [Fact]
        public void OrderLimitsForALevelComeFromTheHighestThresholdReachedAndInheritWhatItLeavesUnset()
        {
            // Base limits are 2 to 4 flower types with 10 per type; two rows share threshold 5,
            // and the assertions see the one with a min of 3.
            OrderConfigs configs = new OrderConfigsLoader().CreateConfigsFromJson(
                "{\"min_flwr_type\":2,\"max_flwr_type\":4,\"flwr_quan\":10,\"med_configs\":{\"threshold_data\":[" +
                "{\"threshold\":10,\"max_uniq_flwr_types\":6}," +
                "{\"threshold\":5,\"min_uniq_flwr_types\":3,\"max_flwrs_per_type\":5,\"dup_ratio\":0.5}," +
                "{\"threshold\":5,\"min_uniq_flwr_types\":1}]}}");

            // Levels 4, 5 and 12 fall below, on and past the threshold 5 rows; Easy at 12 shows
            // that med_configs rows change only Medium.
            OrderConfigs.OrderTypeConfig below = configs.GetOrderTypeConfigForDifficulty(OrderData.Difficulty.Medium, 4);
            OrderConfigs.OrderTypeConfig at = configs.GetOrderTypeConfigForDifficulty(OrderData.Difficulty.Medium, 5);
            OrderConfigs.OrderTypeConfig above = configs.GetOrderTypeConfigForDifficulty(OrderData.Difficulty.Medium, 12);
            OrderConfigs.OrderTypeConfig easy = configs.GetOrderTypeConfigForDifficulty(OrderData.Difficulty.Easy, 12);

            Assert.Equal(new[] { 2, 4, 10 }, new[] { below.m_minUniqueFlowerTypes, below.m_maxUniqueFlowerTypes, below.m_maxFlowersPerTypes });
            Assert.Equal(new[] { 3, 4, 5 }, new[] { at.m_minUniqueFlowerTypes, at.m_maxUniqueFlowerTypes, at.m_maxFlowersPerTypes });
            // At 12 the threshold 10 row sets only a max of 6, so the min of 3, 5 per type and the
            // 0.5 ratio carry over from the threshold 5 row.
            Assert.Equal(new[] { 3, 6, 5 }, new[] { above.m_minUniqueFlowerTypes, above.m_maxUniqueFlowerTypes, above.m_maxFlowersPerTypes });
            Assert.Equal(0.5f, above.m_duplicateRatio);
            Assert.Equal(new[] { 2, 4, 10 }, new[] { easy.m_minUniqueFlowerTypes, easy.m_maxUniqueFlowerTypes, easy.m_maxFlowersPerTypes });
        }

        [Fact]
        public void OrderScoresForLevelsPastTheConfiguredRowsGrowFromTheLastRow()
        {
            // Each buffers row holds easy, medium and hard multipliers for one level; level 1
            // Medium reads the second row: 100 × 1.6 = 160.
            OrderConfigs configs = new OrderConfigsLoader().CreateConfigsFromJson(
                "{\"base\":100,\"buffers\":[[1,1.5,2],[1.1,1.6,2.2]],\"cycle\":[\"med\",\"hrd\"]}");

            Assert.Equal(160, configs.GetScoreForDifficulty(1, OrderData.Difficulty.Medium));
            // Level 3 lies past both rows. The expected 266 and 133 match 100 × 2.2 and 100 × 1.1,
            // each multiplied by 1.1 twice, with the fraction dropped. Here 1.1 is the step from
            // the first row to the second.
            Assert.Equal(266, configs.GetScoreForDifficulty(3, OrderData.Difficulty.Hard));
            Assert.Equal(133, configs.GetScoreForDifficulty(3, OrderData.Difficulty.Easy));
            // The difficulty cycle moves on with each order.
            Assert.Equal(220, configs.GetScore(1));
            // The first call gave Hard at level 1 (100 × 2.2 = 220) and this one gives Medium, so
            // the cycle landed on "hrd" first and "med" second.
            Assert.Equal(160, configs.GetScore(1));
        }

        [Fact]
        public void AnArrangementMadeForAnArrangementOrderPaysWhatTheOrderPromised()
        {
            // Load makes this JSON the only source of the flowers, vase and ratios that both
            // factories read through BeldabexResources.
            GameManifest.Load("{" + GameManifest.Economy + "," +
                "\"order_configs\":{\"coins\":0.5,\"swing\":0}," +
                "\"flowershop_config\":{\"arng_reward_mult\":0.5}," +
                "\"flower_catalog\":[{\"ID\":\"rose\",\"Tag\":\"seed\",\"Score\":10},{\"ID\":\"lily\",\"Tag\":\"seed\",\"Score\":20}]," +
                "\"arrangement_ctlg\":[{\"ID\":\"vase\",\"Tag\":\"arng\",\"PrepTime\":30,\"RewardMultiplier\":2,\"Capacities\":[3,3]}]}");
            OrderConfigs configs = BeldabexResources.OrderConfigs;

            // As GTA_CreateOrder builds an arrangement order.
            OrderData order = new OrderFactory().CreateOrder().WithTitle("Ada").WithType("vase")
                .WithFlowers(BeldabexResources.FlowerCatalogue["rose"], 2)
                .WithFlowers(BeldabexResources.FlowerCatalogue["lily"], 1)
                .WithRewards(configs.m_coinRatio, configs.m_rewardSwing, BeldabexResources.EconomyConverter, false)
                .WithRewards(-1, -1)
                .GetOrder();

            // As EditArrangementFlowerShopState rewards the arrangement made for it.
            ArrangementRewardFactory rewards = new ArrangementRewardFactory();
            // Holds the same flowers as the order: two roses and one lily.
            rewards.CreateRewardData(BeldabexResources.ArrangementTypeCatalog["vase"]).WithFlowers("rose", 2).WithFlower("lily");
            // Takes the order's coin and xp bonuses as input; the asserts below expect the paid
            // coins and xp to equal the order's.
            ArrangementRewardData paid = rewards.GetRewardData(order.m_rewards["coins_bonus"], order.m_rewards["xp_bonus"], 0);

            // With -1 passed for both scripted amounts, the bonus stays the computed 20, and coins
            // 40 and xp 80 match the economy's 1:2 coins-to-xp rate.
            Assert.Equal(20, order.m_rewards["coins_bonus"]);
            Assert.Equal(40, order.m_rewards["coins"]);
            Assert.Equal(80, order.m_rewards["xp"]);
            Assert.Equal(order.m_rewards["coins"], paid.coins);
            Assert.Equal(order.m_rewards["xp"], paid.experience);
        }

        [Fact]
        public void AnArrangementOrdersGivenBonusIsInTheRewardItShowsAndPays()
        {
            GameManifest.Load("{" + GameManifest.Economy + "," +
                "\"order_configs\":{\"coins\":0.5,\"swing\":0}," +
                "\"flowershop_config\":{\"arng_reward_mult\":0.5}," +
                "\"flower_catalog\":[{\"ID\":\"rose\",\"Tag\":\"seed\",\"Score\":10}]," +
                "\"arrangement_ctlg\":[{\"ID\":\"vase\",\"Tag\":\"arng\",\"PrepTime\":30,\"RewardMultiplier\":2,\"Capacities\":[3,3]}]}");

            // As GTA_CreateOrder builds an arrangement order with scripted coins and xp.
            OrderData order = new OrderFactory().CreateOrder().WithTitle("Ada").WithType("vase")
                .WithFlowers(BeldabexResources.FlowerCatalogue["rose"], 2)
                .WithRewards(BeldabexResources.OrderConfigs.m_coinRatio, BeldabexResources.OrderConfigs.m_rewardSwing, BeldabexResources.EconomyConverter, false)
                .WithRewards(25, 15)
                .GetOrder();
            ArrangementRewardFactory rewards = new ArrangementRewardFactory();
            // Holds the same two roses as the order.
            rewards.CreateRewardData(BeldabexResources.ArrangementTypeCatalog["vase"]).WithFlowers("rose", 2);
            ArrangementRewardData paid = rewards.GetRewardData(order.m_rewards["coins_bonus"], order.m_rewards["xp_bonus"], 0);

            // The scripted 25 replaces the computed bonus, and the order's shown totals must still
            // equal what the arrangement pays.
            Assert.Equal(25, order.m_rewards["coins_bonus"]);
            Assert.Equal(paid.coins, order.m_rewards["coins"]);
            Assert.Equal(paid.experience, order.m_rewards["xp"]);
        }
    }
}
