/*
 * Boots the real game against a local GameServer and walks the garden's buildings as a player
 * would: a building on the map is tapped, its dialogs are found by their scene paths and clicked,
 * and the Player's resources, greenhouse and order board are checked before and after. Each test
 * starts its own server, which resets the process's statics, and boots a fresh guest through
 * Garden. Some tests also set player data directly, or change catalogue configs, to reach a state
 * that is hard to reach by play. Two tests restart the game to check what survives a save and a
 * new start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvotia.SceneManagement;
using TMPro;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    /// <summary>
    /// The garden's buildings from the start: the greenhouse, the decor storage, the order board,
    /// the prize machine and the flower shop (jobs J20 to J24), each tapped on the map and worked
    /// through its dialogs, and the rules those jobs rest on.
    /// </summary>
    public class GardenBuildingTests : EngineTest
    {
        /// <summary>
        /// Paths for GameObject.Find. "(Clone)" is the name Unity gives an instantiated prefab, and
        /// dialogs sit under different canvas layers, so each path must match its layer.
        /// </summary>
        private const string Map = "OverWorldScene/Map/";
        private const string Greenhouse = "Canvas/DefaultLayer/GreenHouseDialog(Clone)";
        private const string GreenhouseUpgrade = "Canvas/DefaultLayer/GreenhouseUpgradeDlg(Clone)";
        private const string DecorStorage = "Canvas/DefaultLayer/DecorStorageDialog(Clone)";
        private const string DecorUpgrade = "Canvas/DefaultLayer/DecorStorageUpgradeDlg(Clone)";
        private const string Missing = "Canvas/DefaultLayer/MissingResourcesDialog(Clone)";
        private const string Board = "Canvas/ObjectLayer/Active/OrderBoardDialog(Clone)";
        private const string Machine = "Canvas/DefaultLayer/VanityGachaDlg(Clone)";

        [Fact]
        public void TheGreenhouseSellsAnItemForCoinsAndItsUpgradeTopsUpTheMissingMaterialsWithGems()
        {
            // Disposing the server at the end of the block stops it before the next test starts
            // its own on the same port.
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                int coins = player.Resources.GetCount("coins");
                int gems = player.Resources.GetCount("gems");
                int roses = player.Greenhouse.GetCount("rose");
                long size = player.Greenhouse.Size;

                // No frames are run after the tap; Shows then waits for the dialog's content
                // instead.
                Garden.Tap(Map + "greenhouse(Clone)", 0);
                // The fullest stock comes first: the roses.
                string rose = Greenhouse + "/Items/Viewport/Content/InvItemRow(Clone)/Slot0/Icon/InventorySelectable(Clone)";
                Garden.Shows(rose + "/UIRoot/rose(Clone)", "the greenhouse lists its flowers");
                // Slot 0's amount label must match the rose count read before the dialog opened.
                Assert.Equal(roses.ToString(), Garden.Text(Greenhouse + "/Items/Viewport/Content/InvItemRow(Clone)/Slot0/Amount"));
                Garden.Tap(rose, 0);
                Garden.Shows(Greenhouse + "/WidgetRoot/SellInvBtn(Clone)", "the sell button shows");
                // The price is read from the button before selling, so it can be checked against
                // the coins gained.
                int price = int.Parse(Garden.Text(Greenhouse + "/WidgetRoot/SellInvBtn(Clone)/Items/Value"));
                Garden.Click(Greenhouse + "/WidgetRoot/SellInvBtn(Clone)");

                Assert.Equal(roses - 1, player.Greenhouse.GetCount("rose"));
                Assert.True(price > 0);
                Assert.Equal(coins + price, player.Resources.GetCount("coins"));

                // No glass, screws or beams: confirming the upgrade shows what is missing, priced in gems.
                Garden.Click(Greenhouse + "/UpgradeBtn");
                Garden.Shows(GreenhouseUpgrade, "the upgrade dialog shows");
                Garden.Click(GreenhouseUpgrade + "/ConfirmBtn");
                Garden.Shows(Missing, "the missing materials show");
                // The missing-materials dialog is only a prompt: the size is unchanged until it is
                // confirmed.
                Assert.Equal(size, player.Greenhouse.Size);
                int cost = int.Parse(Garden.Text(Missing + "/ConfirmBtn/Cost"));
                Garden.Click(Missing + "/ConfirmBtn");

                // Confirming buys the missing glass, screws and beams with gems and adds 10 to the
                // capacity, for exactly the gem cost shown.
                Assert.Equal(size + 10, player.Greenhouse.Size);
                Assert.Equal(gems - cost, player.Resources.GetCount("gems"));
                // The bought materials are spent on the upgrade, so none is left in the
                // greenhouse.
                Assert.Equal(0, player.Greenhouse.GetCount("glass"));
                Garden.Click(GreenhouseUpgrade + "/ReturnBtn");
                // The capacity label updates after the dialog returns, so the test waits up to 120
                // for it to end in the new size.
                Assert.True(PlayerLoop.RunUntil(() => Garden.Text(Greenhouse + "/Capacity/Text").EndsWith("/" + (size + 10)), 120));
            }
        }

        [Fact]
        public void ALongPressOnAGreenhouseFlowerShowsWhatItsSeedCostsOwnedAgainstNeededAndHidesTheUnusedRows()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                Garden.Tap(Map + "greenhouse(Clone)", 0);
                string rose = Greenhouse + "/Items/Viewport/Content/InvItemRow(Clone)/Slot0/Icon/InventorySelectable(Clone)";
                Garden.Shows(rose + "/UIRoot/rose(Clone)", "the greenhouse lists its flowers");

                // The second argument makes this a long press rather than a tap; the tooltip needs
                // the 70 frames after it to appear.
                Host.WorldInput.Tap(rose, true);
                PlayerLoop.RunFrames(70);
                Assert.Equal("Rose", Garden.Text("ToolTipResource(Clone)/Title"));
                Assert.NotNull(GameObject.Find("ToolTipResource(Clone)/Item0/Icon/coins(Clone)"));
                // The amount is a color tag, the coins held, " /", and the rose's cultivation cost
                // from the flower catalogue.
                Assert.Equal("<color=#664D1AFF>" + player.Resources.GetCount("coins") + " /" + BeldabexResources.FlowerCatalogue["rose"].CultivationCost, Garden.Text("ToolTipResource(Clone)/Item0/Amount"));
                // A seed priced in coins only uses the first cost row; rows 1 and 2 are not shown.
                Assert.Null(GameObject.Find("ToolTipResource(Clone)/Item1"));
                Assert.Null(GameObject.Find("ToolTipResource(Clone)/Item2"));
                // After 30 more frames the tooltip has gone.
                PlayerLoop.RunFrames(30);
                Assert.Null(GameObject.Find("ToolTipResource(Clone)/Title"));
            }
        }

        [Fact]
        public void TheGreenhousesPlantersOnTheMapFillAsItsFlowersAreStored()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                // Counts the Transforms named "Plant" under the greenhouse's planters on the map.
                Func<int> planted = () => GameObject.Find(Map + "greenhouse(Clone)/Planters").GetComponentsInChildren<Transform>().Count(t => t.name == "Plant");
                // 10 of 11: three of its four planters.
                Assert.Equal(3, planted());
                // One more flower stored fills the fourth planter.
                player.Greenhouse.IncrementCount("tulip", 1);
                Assert.Equal(4, planted());
                foreach (string id in new[] { "rose", "tulip", "shears", "pickaxe" })
                {
                    // Setting all four of these counts to zero leaves every planter empty.
                    player.Greenhouse.SetCount(id, 0);
                }
                Assert.Equal(0, planted());
            }
        }

        [Fact]
        public void TheDecorStorageOpensAndItsUpgradeRaisesItsCapacity()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                long size = player.DecorInventory.Size;

                Garden.Tap(Map + "decor_storage(Clone)", 0);
                Garden.Shows(DecorStorage + "/Items/Viewport/Content/InvItemRow(Clone)", "the decor storage lists its items");
                // This label is a UnityEngine.UI.Text, not TMP_Text, so Garden.Text cannot read
                // it.
                Assert.Equal("Storage: " + player.DecorInventory.ItemCount + "/" + size, GameObject.Find(DecorStorage + "/Capacity/Text").GetComponent<UnityEngine.UI.Text>().text);

                Garden.Click(DecorStorage + "/UpgradeBtn");
                Garden.Shows(DecorUpgrade, "the upgrade dialog shows");
                Garden.Click(DecorUpgrade + "/ConfirmBtn");
                Garden.Shows(Missing, "the missing nails, boards and bricks show");
                Garden.Click(Missing + "/ConfirmBtn");

                // Confirming buys the missing nails, boards and bricks and adds 5 to the capacity.
                Assert.Equal(size + 5, player.DecorInventory.Size);
                // After this one upgrade, the player's "decor" resource count reads 1.
                Assert.Equal(1, player.Resources.GetCount("decor"));
                // The upgrade dialog is shown again with the new size, so the test waits until its
                // capacity label ends in it.
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(DecorUpgrade) != null && Garden.Text(DecorUpgrade + "/Capacity/Text").EndsWith("/" + (size + 5)), 120));
            }
        }

        [Fact]
        public void TheDecorStorageUpgradeBuysOnlyTheNailsTheGreenhouseLacks()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                // One of the two nails is in the greenhouse, where the upgrade takes them from.
                player.Greenhouse.IncrementCount("nails", 1);

                Garden.Tap(Map + "decor_storage(Clone)", 0);
                Garden.Click(DecorStorage + "/UpgradeBtn");
                Garden.Shows(DecorUpgrade, "the upgrade dialog shows");
                Garden.Click(DecorUpgrade + "/ConfirmBtn");
                Garden.Shows(Missing, "the missing nails, boards and bricks show");
                Garden.Click(Missing + "/ConfirmBtn");

                // The upgrade went through and took the one greenhouse nail, with only the other
                // nail bought.
                Assert.Equal(1, player.Resources.GetCount("decor"));
                Assert.Equal(0, player.Greenhouse.GetCount("nails"));
            }
        }

        [Fact]
        public void AnOrderIsCompletedWithGreenhouseFlowersAnotherTrashedAndRefreshed()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                Garden.Tap(Map + "order_board(Clone)", 0);
                // Waiting for the fourth slot's note means the board has laid out all its notes
                // before slot 0 is read.
                Garden.Shows(Board + "/Notes/Slot3/OrderNote(Clone)", "the board shows its orders");
                OrderData order = player.OrderBoard.GetOrderData(0);
                // The note in slot 0 shows the title of the board's order 0.
                Assert.Equal(order.m_title, Garden.Text(Board + "/Notes/Slot0/OrderNote(Clone)/Root/Details/Title"));

                // Without its flowers the order can't be completed: the game offers them for gems.
                foreach (OrderEntry entry in order.m_entries)
                {
                    // Zeroing every entry's flower makes the order impossible to complete from the
                    // greenhouse.
                    player.Greenhouse.SetCount(entry.ItemID, 0);
                }
                Garden.Click(Board + "/Notes/Slot0/OrderNote(Clone)");
                Garden.Click(Board + "/Detail/CompleteBtnRoot/CompleteBtn");
                Garden.Shows(Missing, "the missing flowers show");
                Garden.Click(Missing + "/CloseBtn");
                // Closing the prompt leaves the same order in slot 0.
                Assert.Same(order, player.OrderBoard.GetOrderData(0));

                // With them in the greenhouse it completes: its flowers go, its coins and XP come.
                foreach (OrderEntry entry in order.m_entries)
                {
                    // Exactly the needed counts, so after completion each count should be back at
                    // zero.
                    player.Greenhouse.SetCount(entry.ItemID, entry.ItemCount);
                }
                int coins = player.Resources.GetCount("coins");
                int level = player.Experience.Level;
                float xp = player.Experience.Experience;
                Garden.Click(Board + "/Detail/CompleteBtnRoot/CompleteBtn");

                // A completed order is replaced in its slot by a new OrderData.
                Assert.NotSame(order, player.OrderBoard.GetOrderData(0));
                Assert.All(order.m_entries, e => Assert.Equal(0, player.Greenhouse.GetCount(e.ItemID)));
                Assert.Equal(coins + order.GetCoinReward(), player.Resources.GetCount("coins"));
                // Either the XP was added exactly, or the reward raised the level, which is then
                // enough.
                Assert.True(player.Experience.Level > level || player.Experience.Experience == xp + order.GetXPReward());

                // Another is trashed: its slot waits out the cooldown, or is refreshed for gems.
                OrderData trashed = player.OrderBoard.GetOrderData(1);
                Garden.Click(Board + "/Notes/Slot1/OrderNote(Clone)");
                Garden.Click(Board + "/Detail/TrashBtnRoot/TrashBtn");
                // The trashed order stays in its slot, flagged, while the cooldown runs.
                Assert.True(trashed.m_isTrashed);
                Assert.Equal("This order isn't available. \n Wait or speed up!", Garden.Text(Board + "/Detail/Cooldown"));
                int gems = player.Resources.GetCount("gems");
                // The refresh price is read from the button before clicking, to check the gems
                // spent.
                int price = int.Parse(Garden.Text(Board + "/Detail/Refresh/RefreshBtn/Cost"));
                Garden.Click(Board + "/Detail/Refresh/RefreshBtn");

                Assert.Equal(gems - price, player.Resources.GetCount("gems"));
                OrderData fresh = player.OrderBoard.GetOrderData(1);
                // Refreshing puts a new, untrashed order in slot 1, and its note shows the new
                // title.
                Assert.NotSame(trashed, fresh);
                Assert.False(fresh.m_isTrashed);
                Assert.Equal(fresh.m_title, Garden.Text(Board + "/Notes/Slot1/OrderNote(Clone)/Root/Details/Title"));
            }
        }

        [Fact]
        public void ThePrizeMachineSellsAPackageForTokensAndGrantsItsPrize()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                int tokens = player.Resources.GetCount("tokens");
                int gems = player.Resources.GetCount("gems");
                // Records the count of every map entity before the draw, with 0 for entries not
                // held, so any decoration won can be found afterwards.
                Dictionary<string, int> held = BeldabexResources.MapEntityCatalog.Keys.ToDictionary(id => id, id => player.Resources.Contains(id) ? player.Resources.GetCount(id) : 0);

                Garden.Tap(Map + "prize_machine(Clone)", 0);
                Garden.Shows(Machine + "/Dialog/Items/Item2", "the machine shows its packages");
                Assert.Equal(tokens.ToString(), Garden.Text(Machine + "/Dialog/Wallet"));
                // The three packages in order, read from their title labels.
                Assert.Equal(new[] { "Seedling", "Sprout", "Blossom" }, Enumerable.Range(0, 3).Select(i => Garden.Text(Machine + "/Dialog/Items/Item" + i + "/Title")));

                // Twenty tokens are more than the player holds: the game offers the rest for gems.
                Garden.Click(Machine + "/Dialog/Items/Item2/PurchaseBtn");
                Garden.Shows(Missing, "the missing tokens show");
                Garden.Click(Missing + "/CloseBtn");
                // Closing the offer spends nothing.
                Assert.Equal(tokens, player.Resources.GetCount("tokens"));

                // Package 0 is cheap enough to buy with the tokens held, and costs exactly its
                // shown price.
                int price = int.Parse(Garden.Text(Machine + "/Dialog/Items/Item0/PurchaseBtn/Price"));
                Garden.Click(Machine + "/Dialog/Items/Item0/PurchaseBtn");
                Assert.Equal(tokens - price, player.Resources.GetCount("tokens"));
                // The veil comes up and the prize is revealed; closing the reveal grants it.
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Machine + "/RewardRoot") != null && GameObject.Find(Machine + "/Dialog") == null, 300), "the prize is revealed");
                Garden.Click(Machine + "/CloseBtn");
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Machine + "/Dialog") != null, 300));

                // A prize is either a decoration count above its snapshot or exactly package 0's
                // gem count from the spring theme; the XOR requires exactly one of the two.
                bool gotDecoration = held.Any(h => player.Resources.Contains(h.Key) && player.Resources.GetCount(h.Key) > h.Value);
                bool gotGems = player.Resources.GetCount("gems") == gems + BeldabexResources.GachaConfigs.m_themes["spring"].gemCount[0];
                Assert.True(gotDecoration ^ gotGems, "one prize is granted");
            }
        }

        [Fact]
        public void TheFlowerShopSaysClosedWhileLockedAndOtherwiseSwitchesToItsScene()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();

                // Without its certificate the shop is locked.
                player.Resources.RemoveEntry("flower_shop_cert");
                Garden.Tap(Map + "flwr_shop", 0);
                Garden.Shows(Map + "flwr_shop/OnTapMessagePrefab(Clone)/Prompt/Text", "the shop's message shows");
                Assert.Equal("Closed", Garden.Text(Map + "flwr_shop/OnTapMessagePrefab(Clone)/Prompt/Text"));
                // Even after 30 frames, the scene has not switched.
                PlayerLoop.RunFrames(30);
                Assert.False(SceneManager.Instance.IsSceneActive("FlowerShopScene"));

                // With the certificate, the same tap loads the flower shop scene, waiting up to
                // 3000.
                player.Resources.IncrementCount("flower_shop_cert", 1);
                Garden.Tap(Map + "flwr_shop", 0);
                Assert.True(PlayerLoop.RunUntil(() => SceneManager.Instance.IsSceneActive("FlowerShopScene"), 3000), "the game switches to the flower shop");
            }
        }

        [Fact]
        public void J24ARewardWaitingWhenTheGardenOpensShowsABagBesideTheFlowerShopWhoseTapCollectsItsCoins()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                Assert.Null(GameObject.Find(Map + "RewardBag"));
                Assert.Null(GameObject.Find(Map + "Package"));
                // An arrangement sold and not collected from its stand: its reward waits for the garden.
                player.FlowerShopData.AddArrangementReward(new ArrangementRewardData { id = "sold", coins = 40 });
                // Marking the game state dirty puts the new reward into what is saved for the
                // restart.
                player.MarkComponentDirty(Player.PlayerComponent.GameState);

                // Restart runs frames, resets the loop and the statics, and boots the saved player
                // instead of a new guest.
                player = Garden.Restart();
                Garden.Shows(Map + "RewardBag", "the bag shows");
                int coins = player.Resources.GetCount("coins");
                // The 200 frames after the tap give the bag's collection time to finish.
                Garden.Tap(Map + "RewardBag", 200);
                // Collecting adds the reward's 40 coins, empties the pending rewards and removes
                // the bag.
                Assert.Equal(coins + 40, player.Resources.GetCount("coins"));
                Assert.Empty(player.FlowerShopData.arrangementRewardData);
                Assert.Null(GameObject.Find(Map + "RewardBag"));
            }
        }

        [Fact]
        public void AnUpgradePaidWithHeldMaterialsSpendsThemAndTheNextUpgradeCostsOneMoreOfEach()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                foreach (string material in new[] { "glass", "screws", "beams" })
                {
                    // Two of each material meets the first upgrade's requirement of two each.
                    player.Greenhouse.SetCount(material, 2);
                }
                int gems = player.Resources.GetCount("gems");
                long size = player.Greenhouse.Size;

                Garden.Tap(Map + "greenhouse(Clone)", 0);
                Garden.Click(Greenhouse + "/UpgradeBtn");
                Garden.Shows(GreenhouseUpgrade, "the upgrade dialog shows");
                // Each requirement row shows held against needed as "2/2".
                Assert.All(GameObject.Find(GreenhouseUpgrade + "/Requirements").GetComponentsInChildren<TextMeshProUGUI>(), t => Assert.Equal("2/2", t.text));
                Garden.Click(GreenhouseUpgrade + "/ConfirmBtn");

                Assert.Null(GameObject.Find(Missing));
                Assert.Equal(size + 10, player.Greenhouse.Size);
                // Materials held in full mean no missing-resources prompt and no gems spent.
                Assert.Equal(gems, player.Resources.GetCount("gems"));
                // All three materials are spent down to zero.
                Assert.Equal(new[] { 0, 0, 0 }, new[] { "glass", "screws", "beams" }.Select(player.Greenhouse.GetCount));
                // After this one upgrade, the player's "grnhouse" resource count reads 1.
                Assert.Equal(1, player.Resources.GetCount("grnhouse"));
                // The next upgrade needs 3 of each; the 0 held is shown inside a color tag.
                Assert.All(GameObject.Find(GreenhouseUpgrade + "/Requirements").GetComponentsInChildren<TextMeshProUGUI>(), t => Assert.Equal("<color=#F0265AFF>0</color>/3", t.text));
            }
        }

        [Fact]
        public void TooFewTokensAreToppedUpWithGemsAndThePackageIsStillBought()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                int gems = player.Resources.GetCount("gems");
                Garden.Tap(Map + "prize_machine(Clone)", 0);
                Garden.Shows(Machine + "/Dialog/Items/Item2", "the machine shows its packages");

                Garden.Click(Machine + "/Dialog/Items/Item2/PurchaseBtn");
                Garden.Shows(Missing, "the missing tokens show");
                // The cell shows that 10 tokens are missing from the price of package 2.
                Assert.Equal("10", Garden.Text(Missing + "/Items/MissingElementCell(Clone)/Amount"));
                int cost = int.Parse(Garden.Text(Missing + "/ConfirmBtn/Cost"));
                // Confirming buys the shortfall with gems and still buys the package.
                Garden.Click(Missing + "/ConfirmBtn");

                Assert.Equal(gems - cost, player.Resources.GetCount("gems"));
                // The held tokens all go into the package, leaving none.
                Assert.Equal(0, player.Resources.GetCount("tokens"));
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Machine + "/RewardRoot") != null, 300), "the prize is revealed");
            }
        }

        [Fact]
        public void ADecorationWonThatThePlayerAlreadyHoldsIsAddedToItAndMarkedNew()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                // Only the plain decorations can come out: of those the player holds an entry for the bench.
                Dictionary<int, float> weights = BeldabexResources.GachaConfigs.m_themes["spring"].weightedItems;
                weights.Clear();
                weights[(int)VanityGachaConfigs.WeightedTypes.Basic] = 1.0f;
                // The bench must already be held so the test can show a win being added to an
                // existing entry.
                Assert.True(player.Resources.Contains("bench"));
                int benches = player.Resources.GetCount("bench");

                Garden.Tap(Map + "prize_machine(Clone)", 0);
                Garden.Click(Machine + "/Dialog/Items/Item0/PurchaseBtn");
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Machine + "/RewardRoot/bench(Clone)") != null, 300), "the bench is revealed");
                Garden.Click(Machine + "/CloseBtn");
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Machine + "/Dialog") != null, 300));

                Assert.True(player.Resources.GetCount("bench") > benches);
                // The min recorded for the bench equals the number just won.
                Assert.Equal(player.Resources.GetCount("bench") - benches, player.Resources.GetMin("bench"));
                // The won item is listed as new for the player.
                Assert.True(player.ItemAquisitionData.NewItemData.ContainsKey("bench"));

                // With no coin decoration left to win, a plain prize is the package's gems.
                foreach (string id in BeldabexResources.MapEntityCatalog.Values.Where(e => e.CostType == "coins").Select(e => e.ID).ToArray())
                {
                    player.Resources.RemoveEntry(id);
                }
                // Twenty tokens more pay for a second draw of package 0.
                player.Resources.IncrementCount("tokens", 20);
                int tokens = player.Resources.GetCount("tokens");
                int gems = player.Resources.GetCount("gems");
                Garden.Click(Machine + "/CloseBtn");
                // The dialog must be fully gone before the machine is tapped again to reopen it.
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Machine) == null, 300));
                Garden.Tap(Map + "prize_machine(Clone)", 0);
                Garden.Click(Machine + "/Dialog/Items/Item0/PurchaseBtn");
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Machine + "/RewardRoot/gems(Clone)") != null && GameObject.Find(Machine + "/Dialog") == null, 300), "the gems are revealed");
                Garden.Click(Machine + "/CloseBtn");
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Machine + "/Dialog") != null, 300));
                // The second draw costs package 0's spring-theme token cost, and the prize is its
                // gem count.
                Assert.Equal(tokens - BeldabexResources.GachaConfigs.m_themes["spring"].cost[0], player.Resources.GetCount("tokens"));
                Assert.Equal(gems + BeldabexResources.GachaConfigs.m_themes["spring"].gemCount[0], player.Resources.GetCount("gems"));
            }
        }

        [Fact]
        public void ATrashedOrderIsReplacedOnceItsCooldownHasPassed()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                Garden.Tap(Map + "order_board(Clone)", 0);
                Garden.Click(Board + "/Notes/Slot2/OrderNote(Clone)");
                Garden.Click(Board + "/Detail/TrashBtnRoot/TrashBtn");
                // The order is read after trashing, so it is the flagged one in slot 2.
                OrderData trashed = player.OrderBoard.GetOrderData(2);
                Assert.True(trashed.m_isTrashed);
                PlayerLoop.RunFrames(30);
                // 30 frames are well short of the cooldown, so slot 2 still holds the trashed
                // order.
                Assert.Same(trashed, player.OrderBoard.GetOrderData(2));

                // Moving the trash time back by the full cooldown in minutes makes it expire now.
                trashed.m_timeTrashed = Alvotia.RestfulService.ServiceSession.ServerNow.AddMinutes(-BeldabexResources.OrderConfigs.m_trashCooldown);
                // Two frames are enough for the board to notice and replace the order.
                PlayerLoop.RunFrames(2);

                OrderData fresh = player.OrderBoard.GetOrderData(2);
                Assert.NotSame(trashed, fresh);
                Assert.False(fresh.m_isTrashed);
                // The new order takes the index of the slot it fills.
                Assert.Equal(2, fresh.m_index);
            }
        }

        [Fact]
        public void XpAndPrestigeBankedInTheFlowerShopAreCollectedInTheGardenAndPrestigeOnlyWithTheLeague()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                // Banks 12 XP and 4 prestige as if earned in the flower shop, then marks the state
                // dirty so it is saved.
                player.FlowerShopData.UncollectedExperience = 12;
                player.FlowerShopData.UncollectedPrestige = 4;
                player.MarkComponentDirty(Player.PlayerComponent.GameState);
                // Sends the focus-lost message that a backgrounded app gets, before the process is
                // reset below.
                PlayerLoop.Broadcast("OnApplicationFocus", false);
                string id = player.playerID;

                // The player comes back: the garden collects what was banked.
                PlayerLoop.Reset();
                GameServer.ResetProcess();
                // Boots without clicking the guest button, so the saved player logs back in. It
                // waits only for the map, not the HUD, to catch the banked XP before it is
                // collected.
                Host.Boot.Start();
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("SplashScene/DisableTutorials") != null, 3000));
                Input.QueueClick("SplashScene/DisableTutorials");
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Map + "prize_machine(Clone)") != null, 3000), "the garden shows");
                player = PlayerManager.Instance.LocalPlayer;
                Assert.Equal(id, player.playerID);
                // The banked XP survived the restart and has not yet been collected at this point.
                Assert.Equal(12, player.FlowerShopData.UncollectedExperience);
                float xp = player.Experience.Experience;

                // The garden collects the XP after a few frames, adding exactly 12.
                Assert.True(PlayerLoop.RunUntil(() => player.FlowerShopData.UncollectedExperience == 0, 300), "the XP is collected");
                Assert.Equal(xp + 12, player.Experience.Experience);
                // Without the prestige league certificate, the banked prestige is cleared to 0 and
                // no prestige resource is granted.
                Assert.False(player.HasCertificate("prestige_league_cert"));
                Assert.Equal(0, player.FlowerShopData.UncollectedPrestige);
                Assert.Equal(0, player.Resources.Contains("prestige") ? player.Resources.GetCount("prestige") : 0);
            }
        }
    }
}
