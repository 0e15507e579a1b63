/*
 * Checks FlowerShopData's guards: which arrangements can become rewards, that a reward id is
 * recorded and removed once, and how uncollected values reject or clamp bad input.
 */
using System;
using Xunit;

namespace Beldabex.Tests
{
    public class GameFlowerShopTests : EngineTest
    {
        /// <summary>
        /// ConvertArrangementDataToReward needs the reward data set here; bare below has none and
        /// throws.
        /// </summary>
        private static ArrangementData Arrangement(string id, int coins, int prestige, int experience)
        {
            ArrangementData arrangement = new ArrangementData();
            arrangement.id = id;
            arrangement.displayStandIndex = 2;
            arrangement.rewardData = new ArrangementRewardData { coins = coins, prestige = prestige, experience = experience };
            return arrangement;
        }

        [Fact]
        public void OnlyArrangementsTheShopHoldsConvertAndARewardIsCollectedOnce()
        {
            FlowerShopData shop = new FlowerShopData();
            ArrangementData held = Arrangement("arr1", 40, 3, 0);
            ArrangementData bare = new ArrangementData { id = "arr2" };
            shop.AddArrangement(held);
            shop.AddArrangement(bare);
            int removed = 0;
            shop.OnArrangementRewardRemoved += r => removed++;

            Assert.Throws<ArgumentNullException>(() => shop.ConvertArrangementDataToReward(null));
            Assert.Throws<NullReferenceException>(() => shop.ConvertArrangementDataToReward(bare));
            // An arrangement the shop never added is refused even with reward data.
            Assert.Throws<Exception>(() => shop.ConvertArrangementDataToReward(Arrangement("stranger", 1, 1, 0)));
            Assert.Equal(2, shop.arrangementData.Count);

            ArrangementRewardData reward = shop.ConvertArrangementDataToReward(held);
            // Converting held already recorded a reward under arr1, so another with that id is
            // refused.
            Assert.False(shop.AddArrangementReward(new ArrangementRewardData { id = "arr1", coins = 99 }));
            shop.RemoveArrangementReward(reward.id);
            // The repeated removal finds nothing and raises no second event.
            shop.RemoveArrangementReward(reward.id);
            Assert.Equal(1, removed);
            // A zero prestige increment throws, but negative experience is clamped to 0 rather
            // than rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => shop.IncrementUncollectedPrestige(0));
            shop.UncollectedExperience = -5;
            Assert.Equal(0, shop.UncollectedExperience);
        }
    }
}
