using System;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    public class GameFlowerShopTests : EngineTest
    {
        private static ArrangementData Arrangement(string id, int coins, int prestige, int experience)
        {
            ArrangementData arrangement = new ArrangementData();
            arrangement.id = id;
            arrangement.displayStandIndex = 2;
            arrangement.rewardData = new ArrangementRewardData { coins = coins, prestige = prestige, experience = experience };
            return arrangement;
        }

        [Fact]
        public void ASoldArrangementBecomesARewardThatIsCollectedAndSaved()
        {
            PlayerRig rig = new PlayerRig("p3");
            FlowerShopData shop = rig.Player.FlowerShopData;
            ArrangementData arrangement = Arrangement("arr1", 40, 3, 5);

            // FlowerShopCtrl: the finished arrangement goes on a stand and its experience is
            // banked; the timer listener turns it into a reward once sold.
            Assert.True(shop.AddArrangement(arrangement));
            shop.IncrementUncollectedExperience(arrangement.rewardData.experience);
            ArrangementRewardData reward = shop.ConvertArrangementDataToReward(arrangement);
            Assert.Empty(shop.arrangementData);
            Assert.Equal(new[] { reward }, shop.arrangementRewardData);
            Assert.Equal(new[] { "arr1", "2" }, new[] { reward.id, reward.displayStandIndex.ToString() });

            // Collecting it (FlowerShopCtrl.CollectArrangementReward) banks the prestige and takes
            // the reward off its stand.
            shop.IncrementUncollectedPrestige(reward.prestige);
            shop.RemoveArrangementReward(reward.id);

            Assert.Empty(shop.arrangementRewardData);
            Assert.Equal(3, shop.UncollectedPrestige);
            Assert.Equal(5, shop.UncollectedExperience);
            // The shop's changes marked the game-state group, so losing focus saves them.
            PlayerLoop.Broadcast("OnApplicationFocus", false);
            SimpleJSON.JSONNode state = SimpleJSON.JSONNode.LoadFromCompressedBase64(SimpleJSON.JSON.Parse(PlayerPrefs.GetString("p3_state"))["data"]);
            Assert.Equal(new[] { 3, 5 }, new[] { state["flower_shop"]["uncollected_prestige"].AsInt, state["flower_shop"]["uncollected_xp"].AsInt });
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
            Assert.Throws<Exception>(() => shop.ConvertArrangementDataToReward(Arrangement("stranger", 1, 1, 0)));
            Assert.Equal(2, shop.arrangementData.Count);

            ArrangementRewardData reward = shop.ConvertArrangementDataToReward(held);
            Assert.False(shop.AddArrangementReward(new ArrangementRewardData { id = "arr1", coins = 99 }));
            shop.RemoveArrangementReward(reward.id);
            shop.RemoveArrangementReward(reward.id);
            Assert.Equal(1, removed);
            Assert.Throws<ArgumentOutOfRangeException>(() => shop.IncrementUncollectedPrestige(0));
            shop.UncollectedExperience = -5;
            Assert.Equal(0, shop.UncollectedExperience);
        }
    }
}
