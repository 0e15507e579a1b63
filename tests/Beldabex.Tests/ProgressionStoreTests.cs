/*
 * Plays the progression and store flows through the game's UI against a local server, with the
 * Garden helpers booting, restarting, clicking, tapping and reading text, and checks resources,
 * certificates, experience and settings; it then tests the rate-me config, store config parsing,
 * default experience and the wave pool directly. LevelTo is the shared way to gain levels: it adds
 * the exact XP left for each level, confirms each level-up dialog and answers any rate-me prompt,
 * returning how many appeared. Grid reads the item icons and amounts shown in a level-up or
 * sneak-peek dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvotia.Ads;
using Alvotia.Progression.Experience;
using Alvotia.SceneManagement;
using TMPro;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    /// <summary>
    /// Progression and the store from the start: the level-up and what it grants (J33),
    /// the level's sneak peek and the garden's name (J34), a certificate showing what it unlocks
    /// (J35), gems topping up a shortfall (J36), the store (J37), a rewarded ad with none ready
    /// (J38) and the rate-me prompt (J41); then the rules those jobs rest on.
    /// </summary>
    public class ProgressionStoreTests : EngineTest
    {
        /// <summary>
        /// Scene paths for GameObject.Find; dialogs appear under their canvas layers with the
        /// "(Clone)" suffix of an instantiated prefab.
        /// </summary>
        private const string Map = "OverWorldScene/Map/";
        private const string Board = "Canvas/ObjectLayer/Active/OrderBoardDialog(Clone)";
        private const string LevelUp = "Canvas/DefaultLayer/LevelUpDlg(Clone)";
        private const string RateMe = "Canvas/DefaultLayer/RateMeDlg(Clone)";
        private const string Profile = "Canvas/DefaultLayer/ProfileDlg(Clone)";
        private const string Missing = "Canvas/DefaultLayer/MissingResourcesDialog(Clone)";
        private const string Store = "Canvas/StoreFrontLayer/StoreFront(Clone)";
        private const string Generic = "Canvas/DefaultLayer/BeldabexGenericDlgUD(Clone)";

        /// <summary>The amounts the level-up (or sneak-peek) grid shows, by the icon of each item.</summary>
        private static Dictionary<string, string> Grid(string dialog)
        {
            Dictionary<string, string> shown = new Dictionary<string, string>();
            // Every item row in the dialog's scroll content, each holding up to CellCount slots.
            foreach (InvItemView row in GameObject.Find(dialog + "/Items/Viewport/Content").GetComponentsInChildren<InvItemView>())
            {
                for (int i = 0; i < row.CellCount; ++i)
                {
                    Transform root = row.transform.Find("Slot" + i + "/Icon/InventorySelectable(Clone)/UIRoot");
                    // Empty slots have no icon child and are skipped.
                    if (root != null && root.childCount > 0)
                    {
                        // The key is the icon object's name without "(Clone)", and the value is
                        // the slot's amount text; an icon met twice keeps its later amount.
                        shown[root.GetChild(0).name.Replace("(Clone)", "")] = row.transform.Find("Slot" + i + "/Amount").GetComponent<TMP_Text>().text;
                    }
                }
            }
            return shown;
        }

        /// <summary>
        /// XP from the game's own source, a level at a time, until the player reaches the level;
        /// each level-up dialog is confirmed and a rate-me prompt answered. Returns the prompts seen.
        /// </summary>
        private static int LevelTo(Player player, int level, string rateMeAnswer = "NoBtn")
        {
            // Counts rate-me prompts met on the way, so a caller can check how many levels asked.
            int prompts = 0;
            while (player.Experience.Level < level)
            {
                // Rounding the XP left up always reaches the target: 12.5 left adds 13, giving one
                // level per pass.
                player.Experience.IncrementExperience(Mathf.CeilToInt(player.Experience.ExperienceLeft));
                // Each level-up dialog must be confirmed before the next increment, or the next
                // level would wait behind it.
                Garden.Click(LevelUp + "/ConfirmBtn");
                if (GameObject.Find(RateMe) != null)
                {
                    ++prompts;
                    // The answer button name is passed in; the default answers No.
                    Garden.Click(RateMe + "/" + rateMeAnswer);
                }
            }
            return prompts;
        }

        [Fact]
        public void J33OrdersFillTheBarTheLevelUpListsItsGrantsWhichAreHeldAndTheLevelIsKept()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                int gems = player.Resources.GetCount("gems");
                Garden.Tap(Map + "order_board(Clone)");
                Garden.Shows(Board + "/Notes/Slot0/OrderNote(Clone)", "the board shows its orders");

                // Orders are filled from the greenhouse until their XP makes a level.
                for (int orders = 0; player.Experience.Level == 1; ++orders)
                {
                    Assert.True(orders < 6, "a few orders make a level");
                    OrderData order = player.OrderBoard.GetOrderData(0);
                    // An order's XP is random: it is kept within what the next level needs, so level 3 is not made at once.
                    order.m_rewards["xp"] = Math.Min(order.m_rewards["xp"], (int)(player.Experience.ExperienceTarget - player.Experience.Experience));
                    foreach (OrderEntry entry in order.m_entries)
                    {
                        // The greenhouse is given exactly what each entry asks, so the order can
                        // be completed.
                        player.Greenhouse.SetCount(entry.ItemID, entry.ItemCount);
                    }
                    Garden.Click(Board + "/Notes/Slot0/OrderNote(Clone)");
                    Garden.Click(Board + "/Detail/CompleteBtnRoot/CompleteBtn");
                    // A completed order is replaced in slot 0.
                    Assert.NotSame(order, player.OrderBoard.GetOrderData(0));
                }

                Garden.Shows(LevelUp, "the level-up dialog shows");
                Assert.Equal(2, player.Experience.Level);
                Assert.Equal("Congratulations! You've just become a level 2 gardener.", Garden.Text(LevelUp + "/SubTitle"));
                Assert.Equal("+5", Grid(LevelUp)["gems"]);
                Garden.Click(LevelUp + "/ConfirmBtn");

                Assert.Null(GameObject.Find(LevelUp));
                // The level-up's grants are held once it is confirmed: 5 gems and a certificate.
                Assert.Equal(gems + 5, player.Resources.GetCount("gems"));
                Assert.True(player.HasCertificate("vanity_gacha_cert"));
                Assert.Equal("2", Garden.Text("HUDScene/Canvas/Experience/Level"));
                float xp = player.Experience.Experience;

                // After a restart the level and experience are as saved, and the level-2 target is
                // 30.
                player = Garden.Restart();
                Assert.Equal(2, player.Experience.Level);
                Assert.Equal(xp, player.Experience.Experience);
                Assert.Equal(30, player.Experience.ExperienceTarget);
                Assert.Equal("2", Garden.Text("HUDScene/Canvas/Experience/Level"));

                // Two levels made while a dialog is open: once it closes, one level-up shows.
                Garden.Click("HUDScene/Canvas/Experience");
                Garden.Shows(Profile, "the sneak peek shows");
                // Two levels gained while the sneak peek is open; no level-up shows until it
                // closes.
                player.Experience.IncrementExperience(Mathf.CeilToInt(player.Experience.ExperienceLeft));
                player.Experience.IncrementExperience(Mathf.CeilToInt(player.Experience.ExperienceLeft));
                Assert.Null(GameObject.Find(LevelUp));
                Garden.Click(Profile + "/ConfirmBtn");
                Garden.Click(LevelUp + "/ConfirmBtn");
                // A rate-me prompt may follow the level-up, depending on the levels configured.
                if (GameObject.Find(RateMe) != null)
                {
                    Garden.Click(RateMe + "/NoBtn");
                }
                // After one confirm no level-up dialog is left on the stack, so the two levels
                // produced one dialog.
                Assert.False(Alvotia.DialogManager.Instance.DialogOnStack("level_up_dialog"));
            }
        }

        [Fact]
        public void J34TheLevelShowsWhatTheNextLevelBringsAndTheGardenIsRenamedButNotToAFilteredWord()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                Garden.Click("HUDScene/Canvas/Experience");
                Garden.Shows(Profile, "the sneak peek shows");
                // The sneak peek names the next level and lists its grants, here only 5 gems.
                Assert.Equal("Items unlocked at next level: 2", Garden.Text(Profile + "/SubTitle"));
                Assert.Equal(new Dictionary<string, string> { { "gems", "+5" } }, Grid(Profile));

                Garden.Click(Profile + "/Title/RenameBtn");
                Input.QueueType(Profile + "/Title/Input", "Damn Fine Garden");
                // A name with a filtered word brings up the invalid-name dialog instead of saving.
                Garden.Shows(Generic, "the game refuses the name");
                Assert.Equal("Invalid Name", Garden.Text(Generic + "/Title"));
                Garden.Click(Generic + "/Confirm/OkBtn");
                Garden.Shows(Profile, "the sneak peek is back");
                // After the refusal both the title and the saved tag stay empty.
                Assert.Equal(string.Empty, Garden.Text(Profile + "/Title/Text"));
                Assert.Equal(string.Empty, player.Settings.GetTag("garden_name", null));

                Garden.Click(Profile + "/Title/RenameBtn");
                Input.QueueType(Profile + "/Title/Input", "Rose Garden");
                // Frames for the typed name to be applied before reading it back.
                PlayerLoop.RunFrames(10);
                Assert.Equal("Rose Garden", Garden.Text(Profile + "/Title/Text"));
                Assert.Equal("Rose Garden", player.Settings.GetTag("garden_name", null));
                Assert.Null(GameObject.Find(Generic));
            }
        }

        [Fact]
        public void J35TheArrangementOrdersCertificateOfLevelThreeShowsTheBoardsWayToTheStands()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                Garden.Tap(Map + "order_board(Clone)");
                Garden.Shows(Board + "/Notes/Slot0/OrderNote(Clone)", "the board shows its orders");
                // Before level 3 the board has no way to the stands.
                Assert.Null(GameObject.Find(Board + "/StandSpeedUpBtn"));

                // Going from level 1 to 3 meets exactly one rate-me prompt.
                Assert.Equal(1, LevelTo(player, 3));
                Assert.True(player.HasCertificate("arng_order_cert"));
                // The board may have closed during the level-ups, so it is opened again only if
                // gone.
                if (GameObject.Find(Board) == null)
                {
                    Garden.Tap(Map + "order_board(Clone)");
                }
                Garden.Shows(Board + "/StandSpeedUpBtn", "the board shows the way to the stands");
            }
        }

        [Fact]
        public void J36TooFewCoinsAndTooFewGemsOpenTheGemStoreAndTheTopUpGoesThroughOnceGemsAreThere()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                // Incrementing by the difference leaves exactly 2 gems, whatever the starting
                // balance.
                player.Resources.IncrementCount("gems", 2 - player.Resources.GetCount("gems"));
                // Up to three taps on the planter, stopping once the peony shows in the fan
                // widget.
                for (int i = 0; i < 3 && GameObject.Find("FanWidgetSelectable(Clone)/peony(Clone)") == null; ++i)
                {
                    Garden.Tap(Map + "pltr_red(Clone)");
                }
                Garden.Tap("FanWidgetSelectable(Clone)/peony(Clone)");
                Garden.Click("PurchaseRecipeDlg(Clone)/Buttons/PurchaseBtn");
                Garden.Shows(Missing, "the missing coins are priced in gems");
                // 50 coins short, priced at 3 gems, against 2 in the wallet.
                Assert.Equal("50", Garden.Text(Missing + "/Items/MissingElementCell(Clone)/Amount"));
                Assert.Equal("3", Garden.Text(Missing + "/ConfirmBtn/Cost"));
                Assert.Equal("2", Garden.Text(Missing + "/Wallet"));

                // Two gems don't cover three: the gem store opens and nothing is bought.
                Garden.Click(Missing + "/ConfirmBtn");
                Garden.Shows(Store, "the gem store opens");
                Assert.Equal("Gems", Garden.Text(Store + "/Title"));
                Assert.False(player.Greenhouse.Contains("peony") && player.Greenhouse["peony"].Data.IsPurchased);
                Assert.Equal(2, player.Resources.GetCount("gems"));
                Assert.Equal(200, player.Resources.GetCount("coins"));

                // Back from the store with gems, the same top-up goes through.
                Garden.Click(Store + "/CloseBtn");
                Assert.NotNull(GameObject.Find(Missing));
                // With 12 gems the same dialog goes through: 3 gems pay for the 50 coins, leaving
                // 9, and the 200 coins plus 50 pay for the peony, leaving 0.
                player.Resources.IncrementCount("gems", 10);
                Garden.Click(Missing + "/ConfirmBtn");
                Assert.True(player.Greenhouse["peony"].Data.IsPurchased);
                Assert.Equal(9, player.Resources.GetCount("gems"));
                Assert.Equal(0, player.Resources.GetCount("coins"));
            }
        }

        [Fact]
        public void J37TheCoinsCounterOpensItsStoreWhereTheSalePackageComesFirstAndIsBoughtWithGems()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                Garden.Click("HUDScene/Canvas/Freemium/Coins");
                Garden.Shows(Store, "the coin store opens");
                Assert.Equal("Coins", Garden.Text(Store + "/Title"));
                // Packages are listed in this order, the sale package first.
                Assert.Equal(new[] { "Coin Pouch", "Coin Sack" }, GameObject.Find(Store + "/Packages").GetComponentsInChildren<BeldabexStorePackage>().Select(p => p.PackageData.Name));

                // Four gems don't pay for the five-gem package: nothing is bought.
                player.Resources.IncrementCount("gems", -11);
                Garden.Click(Store + "/Packages/StorePackage(Clone)");
                Assert.Equal(200, player.Resources.GetCount("coins"));
                Assert.Equal(4, player.Resources.GetCount("gems"));
                player.Resources.IncrementCount("gems", 11);

                // With 15 gems again, the purchase takes 5, leaving 10, and adds 150 coins to the
                // 200.
                Garden.Click(Store + "/Packages/StorePackage(Clone)");
                Assert.Equal(350, player.Resources.GetCount("coins"));
                Assert.Equal(10, player.Resources.GetCount("gems"));
                Assert.Equal("350", Garden.Text(Store + "/Wallet/Amount"));
                // The HUD counter updates on its own, so it is waited for rather than read at
                // once.
                Assert.True(PlayerLoop.RunUntil(() => Garden.Text("HUDScene/Canvas/Freemium/Coins/Value") == "350", 300), "the counter shows the new coins");
            }
        }

        [Fact]
        public void J38WithNoRewardedAdReadyTheShipmentsAdButtonWaitsAndAnAskedForAdGivesNoTime()
        {
            // The game fills its static ad catalog only while it is empty, as in a new process.
            BeldabexResources.AdCatalog.Clear();
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                // Level 3 grants the decor shop certificate needed to open the shop.
                LevelTo(player, 3);
                Assert.True(player.HasCertificate("decor_shop_cert"));
                Garden.Tap(Map + "flwr_shop");
                // The flower shop is ready only once its scene exists, it shows the display stands
                // and no scene is loading.
                Assert.True(PlayerLoop.RunUntil(() => FlowerShopScene.Instance != null && FlowerShopScene.Instance.FlowerShop.CurrentState is ShowDisplayStandsFlowerShopState && !SceneManager.Instance.IsLoadingScene, 3000), "the flower shop shows");
                Garden.Click("HUDScene/Canvas/Shop/OpenButton");
                Garden.Click("DecorCell(Clone)/Buy");
                DecorShipmentData shipment = player.FlowerShopData.GetDecorShipmentData("box");
                DateTime created = shipment.creationTime;

                // With no ad ready, the shipment's ad button reads "Getting Ad..." and cannot be
                // pressed.
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("DecorCell(Clone)/Shipping/WatchAd/Text") != null && Garden.Text("DecorCell(Clone)/Shipping/WatchAd/Text") == "Getting Ad...", 300), "the ad button waits for an ad");
                Assert.False(GameObject.Find("DecorCell(Clone)/Shipping/WatchAd").GetComponent<UnityEngine.UI.Button>().interactable);
                // Clicking the disabled button must change nothing.
                Garden.Click("DecorCell(Clone)/Shipping/WatchAd");
                Assert.False(AdManager.Instance.IsRewardedVideoAdAvailable());
                string asked = null;
                // Captures the ad API's message so the reason PlayRewardedVideoAd refuses can be
                // checked.
                Application.logMessageReceived += (text, trace, type) => { if (text.StartsWith("LormeVelAdAPITest")) asked = text; };
                Assert.False(AdManager.Instance.PlayRewardedVideoAd());
                Assert.Equal("LormeVelAdAPITest: OnShowVideoAdButtonPressed - Video Ad is not ready yet.", asked);
                PlayerLoop.RunFrames(30);
                // The shipment's creation time and ad view count stay unchanged, so no time was
                // taken off.
                Assert.Equal(created, shipment.creationTime);
                Assert.Equal(0, player.AdTracker.GetViewCount("default_decor_item", shipment.id));
            }
        }

        [Fact]
        public void J41TheRateMePromptComesAtTheConfiguredLevelsLaterAsksAgainAndNoIsKept()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                player.Experience.IncrementExperience(Mathf.CeilToInt(player.Experience.ExperienceLeft));
                Garden.Shows(LevelUp, "the level-up dialog shows");
                Garden.Click(LevelUp + "/ConfirmBtn");
                Garden.Shows(RateMe, "level 2 asks for a rating");
                Garden.Click(RateMe + "/LaterBtn");
                Assert.Null(GameObject.Find(RateMe));
                // GetFlag defaults to -1, so 0 shows that Later was saved; No saves 1 below.
                Assert.Equal(0, player.Settings.GetFlag("rate_me", -1));

                player.Experience.IncrementExperience(Mathf.CeilToInt(player.Experience.ExperienceLeft));
                Garden.Click(LevelUp + "/ConfirmBtn");
                Garden.Shows(RateMe, "later asks again at the next configured level");
                Garden.Click(RateMe + "/NoBtn");
                Assert.Equal(1, player.Settings.GetFlag("rate_me", -1));

                // The answer is kept: level 8 is in the config's loop, and still nothing asks.
                player = Garden.Restart();
                Assert.Equal(1, player.Settings.GetFlag("rate_me", -1));
                // A saved No stops every later prompt: reaching level 8 meets none.
                Assert.Equal(0, LevelTo(player, 8));
            }
        }

        [Fact]
        public void RateMeAsksAtTheListedLevelsThenEveryLoopAboveTheHighestAndNeverAboveWithoutALoop()
        {
            RateMeConfigs looped = new RateMeConfigs();
            // Listed levels 2 and 5, then every 4 above the highest: 9 and 13 within 1 to 14.
            looped.LoadConfigs("{\"prompt\":[2,5],\"prompt_loop\":4}");
            Assert.Equal(new[] { 2, 5, 9, 13 }, Enumerable.Range(1, 14).Where(looped.ShowPrompt));

            RateMeConfigs once = new RateMeConfigs();
            once.LoadConfigs("{\"prompt\":[3]}");
            // Without a loop only the listed level asks.
            Assert.Equal(new[] { 3 }, Enumerable.Range(1, 14).Where(once.ShowPrompt));
        }

        [Fact]
        public void WithoutAManifestANewPlayersExperienceStartsAtLevelOneWithTheDefaultTarget()
        {
            // The test starts with no manifest, as Awake then finds none.
            ExperienceComponent xp = PlayerPrefab.Create(new GameObject("PlayerManager").AddComponent<PlayerManager>().transform).GetComponent<ExperienceComponent>();

            // Load succeeds with no manifest and starts at level 1, 0 XP and a target of 30.
            Assert.True(xp.Load());
            Assert.Equal(1, xp.XpManager.Level);
            Assert.Equal(0f, xp.XpManager.Experience);
            Assert.Equal(30f, xp.XpManager.ExperienceTarget);
        }

        [Fact]
        public void ALevelsGrantsLandEachInItsInventoryAPlanterRaisingItsLimitNotItsCount()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                LevelTo(player, 2);
                // Level-2 values, so level 3's grants show as differences.
                int planters = player.Resources.GetCount("pltr_red");
                int limit = player.Resources.GetMax("pltr_red");
                int coins = player.Resources.GetCount("coins");
                Assert.Null(player.DecorInventory.GetEntry("ribbon"));

                LevelTo(player, 3);
                // A planter grant raises the planter limit by one and leaves the count as it was.
                Assert.Equal(planters, player.Resources.GetCount("pltr_red"));
                Assert.Equal(limit + 1, player.Resources.GetMax("pltr_red"));
                // Level 3 also adds 100 coins, a ribbon decor entry, a stand_3 resource with count
                // 0 and three certificates.
                Assert.Equal(coins + 100, player.Resources.GetCount("coins"));
                Assert.NotNull(player.DecorInventory.GetEntry("ribbon"));
                Assert.True(player.Resources.Contains("stand_3"));
                Assert.Equal(0, player.Resources.GetCount("stand_3"));
                Assert.True(new[] { "arng_order_cert", "decor_shop_cert", "layout_shop_cert" }.All(player.HasCertificate));
            }
        }

        [Fact]
        public void AGardenNameTypedKeepsLettersDigitsHyphensApostrophesAndSingleSpacesOnly()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                Garden.Click("HUDScene/Canvas/Experience");
                Garden.Click(Profile + "/Title/RenameBtn");
                // Leading spaces go, the double space becomes one, and "_", "!" and "." are
                // dropped, while the trailing single space stays: "Anne's RoseGarden No2-b ".
                Input.QueueType(Profile + "/Title/Input", "  Anne's  Rose_Garden! No.2-b ");
                PlayerLoop.RunFrames(10);
                Assert.Equal("Anne's RoseGarden No2-b ", Garden.Text(Profile + "/Title/Text"));
                Assert.Equal("Anne's RoseGarden No2-b ", player.Settings.GetTag("garden_name", null));
            }
        }

        [Fact]
        public void ASaleHoldsUntilItsEndDateAndOnlyASaleProductsLowerPriceOrLargerAmountCountsAsOnSale()
        {
            // Three products: c150 gives more coins for the same gems, c100cheap the same coins
            // for fewer gems.
            string json = "{\"products\":[" +
                "{\"id\":\"c100\",\"name\":\"Pouch\",\"costType\":\"gems\",\"costValue\":5,\"contentType\":\"coins\",\"contentValue\":100}," +
                "{\"id\":\"c150\",\"costType\":\"gems\",\"costValue\":5,\"contentType\":\"coins\",\"contentValue\":150}," +
                "{\"id\":\"c100cheap\",\"costType\":\"gems\",\"costValue\":3,\"contentType\":\"coins\",\"contentValue\":100}]," +
                "\"stores\":[{\"ID\":\"coins\",\"Packages\":[" +
                "{\"ID\":\"more\",\"DefaultPurchaseID\":\"c100\",\"SalePurchaseID\":\"c150\",\"SaleEndDate\":\"2099-12-31T00:00:00\"}," +
                "{\"ID\":\"cheaper\",\"DefaultPurchaseID\":\"c100\",\"SalePurchaseID\":\"c100cheap\",\"SaleEndDate\":\"2099-12-31T00:00:00\"}," +
                "{\"ID\":\"ended\",\"DefaultPurchaseID\":\"c100\",\"SalePurchaseID\":\"c150\",\"SaleEndDate\":\"2000-01-01T00:00:00\"}," +
                "{\"ID\":\"none\",\"DefaultPurchaseID\":\"c100\"}]}]}";
            Alvotia.Store.StoreData data = new StoreDataLoader().CreateConfigFromJson(json);

            Alvotia.Store.StorePackageData more = data.GetStorePackageData("coins", "more");
            // "more" is on sale by quantity only, and its name comes from the default product.
            Assert.True(more.IsOnSale() && more.IsQuantityOnSale() && !more.IsPriceOnSale());
            Assert.Equal("Pouch", more.Name);
            Alvotia.Store.StorePackageData cheaper = data.GetStorePackageData("coins", "cheaper");
            // "cheaper" is on sale by price only.
            Assert.True(cheaper.IsOnSale() && cheaper.IsPriceOnSale() && !cheaper.IsQuantityOnSale());
            Alvotia.Store.StorePackageData ended = data.GetStorePackageData("coins", "ended");
            // A package past its end date counts as on sale in no way.
            Assert.False(ended.IsOnSale() || ended.IsQuantityOnSale() || ended.IsPriceOnSale());
            // A package with no sale product is never on sale.
            Assert.False(data.GetStorePackageData("coins", "none").IsOnSale());
            // The catalogue's end date is the still-running sales' date, not the ended package's.
            Assert.Equal(new DateTime(2099, 12, 31), data.GetCatalogue("coins").GetSaleEndDate());
        }

        [Fact]
        public void WavesKeepCrossingTheSeaOnceThePooledWavesAreUsedAgain()
        {
            using (GameServer.Start(DataPath))
            {
                Garden.Boot();
                // A wave starts every 1.25 s and the pool holds six: after half a minute every
                // wave on the sea is one used before.
                PlayerLoop.RunFrames(1800);
                // A crossing: a wave seen near the start line, then near the target line.
                HashSet<WaveCtrl> started = new HashSet<WaveCtrl>();
                int crossings = 0;
                for (int frame = 0; frame < 1200; ++frame)
                {
                    foreach (WaveCtrl wave in UnityEngine.Object.FindObjectsOfType<WaveCtrl>())
                    {
                        float y = wave.transform.position.y;
                        // A wave seen below -8.5 is marked as started; it counts once, when next
                        // seen above -6.5, because Remove succeeds only for a marked wave.
                        if (y < -8.5f)
                        {
                            started.Add(wave);
                        }
                        else if (y > -6.5f && started.Remove(wave))
                        {
                            ++crossings;
                        }
                    }
                    // One frame at a time so no wave passes a line unseen.
                    PlayerLoop.RunFrames(1);
                }
                // Sixteen start in twenty seconds; all but those still under way cross.
                Assert.True(crossings >= 11, crossings + " waves crossed in twenty seconds");
            }
        }
    }
}
