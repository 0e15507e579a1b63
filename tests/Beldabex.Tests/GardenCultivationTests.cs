/*
 * Drives the garden's planting, speed-up, harvest and obstacle-clearing rules on a booted game,
 * each test inside its own started game server. The helpers turn scene objects into screen points
 * for the world input and then advance the player loop a fixed number of frames, so the game has
 * handled each gesture before the asserts read the scene. TapUntil opens a planter's or obstacle's
 * widget, Cell picks an item out of it, and Drag drops that item onto the target. Where the drag
 * itself is not under test, Dragged builds the drop object and it goes straight to
 * OnEditEntityOnce. Coins, gems, greenhouse counts and experience are read before and after each
 * action to show what it cost or gave.
 */
using System;
using System.Linq;
using Alvotia.RestfulService;
using Alvotia.SceneManagement;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    /// <summary>
    /// Planting, growing and harvesting flowers, and clearing obstacles with tools, from the start
    /// (jobs J16, J17), and the rules they rest on.
    /// </summary>
    public class GardenCultivationTests : EngineTest
    {
        /// <summary>
        /// Full scene paths for GameObject.Find; "(Clone)" is the name Unity gives an instantiated
        /// prefab, so these match objects spawned at run time.
        /// </summary>
        private const string Planter = "OverWorldScene/Map/pltr_red(Clone)";
        private const string Rock = "OverWorldScene/Map/obstcl_rock(Clone)";
        private const string SeedWidget = "OverWorldScene/Canvas/SeedShopWidget(Clone)";
        private const string ToolWidget = "OverWorldScene/Canvas/ToolShopWidget(Clone)";

        private static void Tap(GameObject go)
        {
            // The screen point is read once before the tap, so the lambda always hands back that
            // fixed point.
            Vector2 at = Host.WorldInput.ScreenPoint(go);
            Host.WorldInput.Tap(() => at);
            // Ten frames let the game handle the tap before the caller looks at the scene.
            PlayerLoop.RunFrames(10);
        }

        /// <summary>A finger down on one object, moved over 12 frames onto another and lifted there.</summary>
        private static void Drag(GameObject from, GameObject to)
        {
            Vector2 start = Host.WorldInput.ScreenPoint(from);
            Vector2 end = Host.WorldInput.ScreenPoint(to);
            Host.WorldInput.Drag(() => start, origin => end, 0);
            // Twenty frames outlast the twelve-frame move, so the drop has been handled when Drag
            // returns.
            PlayerLoop.RunFrames(20);
        }

        /// <summary>Taps the object until the widget shows (a tap that only ends the world's navigation gives way to the next).</summary>
        private static GameObject TapUntil(string target, string widget)
        {
            // At most three taps. The check runs before each tap, so a widget that is already open
            // costs none.
            for (int i = 0; i < 3 && GameObject.Find(widget) == null; ++i)
            {
                // The target is looked up again on each try rather than held from before the first
                // tap.
                Tap(GameObject.Find(target));
            }
            GameObject shown = GameObject.Find(widget);
            // If three taps were not enough, the test fails here with a message naming the widget.
            Assert.True(shown != null, widget + " shows");
            return shown;
        }

        /// <summary>The cell of a fan widget whose icon is the item.</summary>
        private static GameObject Cell(GameObject widget, string item)
        {
            // Single throws unless exactly one cell's icon name starts with the item, so a missing
            // or ambiguous item fails the test at this point. Cells without an icon are skipped
            // rather than dereferenced.
            return widget.GetComponentsInChildren<FanWidgetSelectable>().Single(s => s.Icon != null && s.Icon.name.StartsWith(item, StringComparison.Ordinal)).gameObject;
        }

        /// <summary>A dragged item as the widgets make one: the shipped drag-and-destroy object carrying the item's id.</summary>
        private static GameObject Dragged(string id, DragAndDestroyCtrl.Tag tag)
        {
            // The prefab is loaded from Resources and instantiated, giving a fresh object on each
            // call.
            DragAndDestroyCtrl item = UnityEngine.Object.Instantiate(Resources.Load<DragAndDestroyCtrl>("Prefabs/Beldabex/UserInterface/Cultivation/DragAndDestroy"));
            // The id and tag are what the receiving entity reads to tell a seed from a tool.
            item.m_id = id;
            item.ItemTag = tag;
            return item.gameObject;
        }

        [Fact]
        public void ASeedDraggedOntoATappedPlanterGrowsIsSpedUpWithGemsAndIsHarvestedIntoTheGreenhouse()
        {
            // Each test gets its own server from the test data folder, ended when the using block
            // leaves.
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                PlanterCtrl planter = GameObject.Find(Planter).GetComponent<PlanterCtrl>();
                // Baselines taken before any action, so the asserts below can compare against
                // them.
                int coins = player.Resources.GetCount("coins");
                int gems = player.Resources.GetCount("gems");
                int tulips = player.Greenhouse.GetCount("tulip");
                float xp = player.Experience.Experience;

                // The red planter offers the red flowers: the tulip's seed among them.
                GameObject seeds = TapUntil(Planter, SeedWidget);
                Drag(Cell(seeds, "tulip"), planter.gameObject);
                // The drop planted the tulip, and the coin count fell, because a seed is paid for.
                Assert.Equal("tulip", planter.FlowerID);
                Assert.True(player.Resources.GetCount("coins") < coins, "the seed costs coins");
                Assert.False(planter.CanHarvest);

                TapUntil(Planter, "OverWorldScene/Canvas/GrowthWidget(Clone)");
                // Shears over the flower still growing leave it be.
                planter.OnEditEntityOnce("shears", Dragged("shears", DragAndDestroyCtrl.Tag.Tool));
                Assert.Equal("tulip", planter.FlowerID);
                Input.QueueClick("OverWorldScene/Canvas/GrowthWidget(Clone)/Options/Confirm");
                // RunUntil's result is asserted, so a flower that is not harvestable within the
                // limit of 60 fails the test.
                Assert.True(PlayerLoop.RunUntil(() => planter.CanHarvest, 60), "the flower blooms at once");
                // Speeding up a flower planted just now costs exactly one gem.
                Assert.Equal(gems - 1, player.Resources.GetCount("gems"));

                GameObject tools = TapUntil(Planter, ToolWidget);
                Drag(Cell(tools, "shears"), planter.gameObject);
                // Harvesting empties the planter (FlowerID back to empty) and adds one tulip to
                // the greenhouse.
                Assert.Equal(string.Empty, planter.FlowerID);
                Assert.Equal(tulips + 1, player.Greenhouse.GetCount("tulip"));
                Assert.True(player.Experience.Experience > xp, "the harvest gives experience");
                // An absolute count, so this relies on the booted player holding none of this
                // certificate before the harvest.
                Assert.Equal(1, player.Resources.GetCount("reward_cart_cert"));
            }
        }

        [Fact]
        public void AFlowerNearlyGrownIsSpedUpForFewerGemsThanItsWholeGrowth()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                PlanterCtrl planter = GameObject.Find(Planter).GetComponent<PlanterCtrl>();
                // Gems are fixed at 100 so the remainder after paying is known exactly.
                player.Resources.SetCount("gems", 100);
                // An hour's growth with six minutes of it left.
                planter.PlantFlower("peony", ServiceSession.ServerNow.AddMinutes(-54), 60);
                TapUntil(Planter, "OverWorldScene/Canvas/GrowthWidget(Clone)");
                // The price is read from the label the growth widget shows, not computed.
                int cost = int.Parse(Garden.Text("OverWorldScene/Canvas/GrowthWidget(Clone)/Options/Confirm/Cost"));
                // The gem price of the whole 60-minute growth: the decayed score for 60 under
                // "flwrs", converted to gems and rounded up.
                int whole = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", BeldabexResources.GetDecayedScore(60, "flwrs", BeldabexResources.EconomyConverter)));
                Input.QueueClick("OverWorldScene/Canvas/GrowthWidget(Clone)/Options/Confirm");
                Assert.True(PlayerLoop.RunUntil(() => planter.CanHarvest, 60), "the flower blooms at once");

                Assert.True(cost < whole, cost + " gems for six minutes of " + whole + " for the hour");
                // The player is charged exactly the price the widget showed.
                Assert.Equal(100 - cost, player.Resources.GetCount("gems"));
            }
        }

        [Fact]
        public void TheRightToolDraggedOntoATappedObstacleClearsItForExperience()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                GameObject rock = GameObject.Find(Rock);
                float xp = player.Experience.Experience;
                // The booted player starts with exactly one pickaxe.
                Assert.Equal(1, player.Greenhouse.GetCount("pickaxe"));

                GameObject tools = TapUntil(Rock, ToolWidget);
                Drag(Cell(tools, "pickaxe"), rock);
                // Unity's == reports a destroyed object as null, so this waits for the rock to be
                // destroyed.
                Assert.True(PlayerLoop.RunUntil(() => rock == null, 120), "the rock is cleared");

                // Clearing uses up the pickaxe, taking the count from 1 to 0.
                Assert.Equal(0, player.Greenhouse.GetCount("pickaxe"));
                Assert.True(player.Experience.Experience > xp, "clearing gives experience");
                // No obstacle of any kind is left among the map's entities.
                Assert.DoesNotContain(player.Map.MapCtrl.Entities, e => e is MapObstacleCtrl);
            }
        }

        [Fact]
        public void AnObstacleIgnoresAToolThatIsNotItsOwn()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                MapObstacleCtrl rock = GameObject.Find(Rock).GetComponent<MapObstacleCtrl>();
                float xp = player.Experience.Experience;
                // The tool widget is opened first so the obstacle is in the state it has during a
                // real drag.
                TapUntil(Rock, ToolWidget);

                rock.OnEditEntityOnce("shears", Dragged("shears", DragAndDestroyCtrl.Tag.Tool));
                // 120 frames leave the rock as long as the successful clearing had to disappear.
                PlayerLoop.RunFrames(120);

                Assert.True(rock != null, "the rock stays");
                // Neither tool was consumed and no experience was given.
                Assert.Equal(1, player.Greenhouse.GetCount("shears"));
                Assert.Equal(1, player.Greenhouse.GetCount("pickaxe"));
                Assert.Equal(xp, player.Experience.Experience);
            }
        }

        [Fact]
        public void AHarvestIntoAFullGreenhouseIsRefusedWithTheGreenhouseFullDialogWhoseConfirmOpensTheUpgrade()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                PlanterCtrl planter = GameObject.Find(Planter).GetComponent<PlanterCtrl>();
                // Tops the greenhouse up to exactly its size. For example, a size of 11 holding 7
                // items gets 4 tulips.
                player.Greenhouse.IncrementCount("tulip", (int)(player.Greenhouse.Size - player.Greenhouse.ItemCount));
                long items = player.Greenhouse.ItemCount;
                // Planted five minutes ago with a one-minute growth, so the rose is already due.
                planter.PlantFlower("rose", ServiceSession.ServerNow.AddMinutes(-5), 1);
                Assert.True(PlayerLoop.RunUntil(() => planter.CanHarvest, 60));
                bool upgradeOpened = false;
                // The flag records whether confirming the dialog raises the storage-upgrade event.
                Alvotia.EventDispatcher.EventDispatcher.AddListener("Open_Greenhouse_Storage", (name, sender, args) => upgradeOpened = true);

                GameObject tools = TapUntil(Planter, ToolWidget);
                Drag(Cell(tools, "shears"), planter.gameObject);

                // Single also asserts that only one dialog is open.
                Alvotia.GenericDialog full = UnityEngine.Object.FindObjectsOfType<Alvotia.GenericDialog>().Single();
                Assert.Equal("Greenhouse is FULL!", full.Title);
                // The refused harvest leaves the rose planted, the greenhouse count unchanged and
                // no dragged object behind.
                Assert.Equal("rose", planter.FlowerID);
                Assert.Equal(items, player.Greenhouse.ItemCount);
                Assert.Null(UnityEngine.Object.FindObjectOfType<DragAndDestroyCtrl>());
                // The player holds the greenhouse certificate: confirming asks for the upgrade.
                Input.QueueClick(full.name + "/Confirm/OkBtn");
                PlayerLoop.RunFrames(10);
                Assert.True(upgradeOpened);
            }
        }

        [Fact]
        public void AHarvestedFlowerAndTheToolItsRewardCartGivesFlyToTheGreenhouseMeterWhichCountsThemIn()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                PlanterCtrl planter = GameObject.Find(Planter).GetComponent<PlanterCtrl>();
                // Room for two more (7 of 11), the cart one harvest short of its reward, and tools its only loot.
                player.Greenhouse.SetCount("tulip", 0);
                // Brings the certificate to one below its target, so this harvest completes the
                // cart.
                player.Resources.IncrementCount("reward_cart_cert", BeldabexResources.CertificateCatalog["reward_cart_cert"].TargetCount - 1);
                System.Collections.Generic.Dictionary<string, float> loot = null;
                // The loot dictionary starts as null and is filled through the ref argument, then
                // its cash entry is zeroed.
                BeldabexResources.LootCatalog["harvest"].m_categories.GetCopyCategories(ref loot);
                loot["cash"] = 0;
                planter.PlantFlower("rose", ServiceSession.ServerNow.AddMinutes(-5), 1);
                Assert.True(PlayerLoop.RunUntil(() => planter.CanHarvest, 60));
                // What the meter says as each icon lands (the tool, given inside the harvest's own inventory event, first).
                var landed = new System.Collections.Generic.List<string>();
                // Reads the HUD label at the moment it is called, so each handler records the
                // meter as it was when its icon landed.
                Func<string> meter = () => GameObject.Find("HUDScene/Canvas/GreenhouseWidget/GreenhouseWidget(Clone)/Label").GetComponent<TMPro.TMP_Text>().text;
                FlowerRewardAnimCtrl.FlowerRewardEvent flower = (count, origin) => landed.Add("flower, " + meter());
                ToolRewardAnimCtrl.ToolRewardEvent tool = (count, origin) => landed.Add("tool, " + meter());
                // These events are reached through the type name, so the handlers are removed
                // again once both icons have landed.
                FlowerRewardAnimCtrl.FlowerRewardAnimFinished += flower;
                ToolRewardAnimCtrl.ToolRewardAnimFinished += tool;

                GameObject tools = TapUntil(Planter, ToolWidget);
                Drag(Cell(tools, "shears"), planter.gameObject);
                // Both the flower's icon and the tool's icon are spawned in the reward collection.
                Assert.NotNull(GameObject.Find("HUDScene/Canvas/RewardAnims/RewardCollection(Clone)/RewardRoot/rose(Clone)"));
                Assert.NotNull(GameObject.Find("HUDScene/Canvas/RewardAnims/RewardCollection(Clone)/RewardRoot/pickaxe(Clone)"));
                Assert.True(PlayerLoop.RunUntil(() => landed.Count == 2, 120), "both land");
                FlowerRewardAnimCtrl.FlowerRewardAnimFinished -= flower;
                ToolRewardAnimCtrl.ToolRewardAnimFinished -= tool;

                // The tool lands first, at 8 of 11, then the flower, at 9 of 11: the meter counts
                // each item in as it lands, not both at once.
                Assert.Equal(new[] { "tool, Storage: 8 / 11", "flower, Storage: 9 / 11" }, landed);
                // One pickaxe from boot plus the one the cart gave.
                Assert.Equal(2, player.Greenhouse.GetCount("pickaxe"));
            }
        }

        [Fact]
        public void ASeedOfAnotherColourThanThePlantersIsNotPlantedAndCostsNothing()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot();
                PlanterCtrl planter = GameObject.Find(Planter).GetComponent<PlanterCtrl>();
                FlowerEntry rose = BeldabexResources.FlowerCatalogue["rose"];
                // The rose is red, which is the colour of the red planter.
                Assert.Equal(FlowerEntry.FlowerColour.Red, rose.Colour);
                // The violet copies the rose's tag but is blue, so colour is the only reason it
                // can be refused.
                FlowerEntry violet = new FlowerEntry("violet") { Name = "Violet", Tag = rose.Tag, Colour = FlowerEntry.FlowerColour.Blue, GrowthTime = 1 };
                BeldabexResources.FlowerCatalogue.Add(violet.ID, violet);
                int coins = player.Resources.GetCount("coins");
                TapUntil(Planter, SeedWidget);

                // The blue seed is handed straight to the red planter, skipping the drag.
                planter.OnEditEntityOnce("violet", Dragged("violet", DragAndDestroyCtrl.Tag.Flower));

                Assert.Equal(string.Empty, planter.FlowerID);
                Assert.True(planter.CanPlant);
                // Nothing was planted, the planter can still take a seed, and no coins were spent.
                Assert.Equal(coins, player.Resources.GetCount("coins"));
            }
        }
    }
}
