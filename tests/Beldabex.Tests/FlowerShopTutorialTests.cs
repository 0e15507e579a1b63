/*
 * End-to-end tests that boot the game against a local game server, step the player loop frame by
 * frame and drive the UI with queued clicks, touches, drags, twists and pinches, then read scene
 * objects, tutorial state and player resources. Most tests reach the shop through ToFlowerShop:
 * boot with the tutorials off, wait for the garden, grant the level-3 unlocks and switch scenes.
 * Tutorial tests boot with the tutorials on and move the script along with ClickInCutout, which
 * clicks only once the cut-out frame sits over its target. Restart tests reset the player loop and
 * the server process between two boots inside one server session, and every game test ends with
 * Settle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alvotia.SceneManagement;
using Alvotia.Tutorials;
using UnityEngine;
using Xunit;
using static Beldabex.Tests.Garden;

namespace Beldabex.Tests
{
    /// <summary>
    /// The flower shop and the tutorial from the start (jobs J25-J32, J44-J49): the registered
    /// FlowerShopScene with the HUD's shop, the shipped prefabs and tutorial script, driven by
    /// clicks, touches and long presses; then the rules those jobs rest on.
    /// </summary>
    public class FlowerShopTutorialTests : EngineTest
    {
        /// <summary>
        /// Frame cap for every RunUntil; its boolean result is asserted, so a wait that never ends
        /// fails the test instead of hanging it.
        /// </summary>
        private const int Limit = 20000;
        private const string Stands = "FlowerShopScene/Canvas/Stands/Viewport/Content/";
        private const string Editor = "FlowerShopScene/Canvas/Editor/";
        /// <summary>
        /// Screen points of the first and second cells in the shop tray and a drop point inside the
        /// vase; drags go from these cells to offsets of the drop point.
        /// </summary>
        private static readonly Vector2 FirstShopItem = new Vector2(540, 400);
        private static readonly Vector2 SecondShopItem = new Vector2(740, 400);
        private static readonly Vector2 IntoTheVase = new Vector2(440, 1300);

        /// <summary>
        /// Valid only while FlowerShopScene is loaded; outside the shop Instance is null and this
        /// would throw.
        /// </summary>
        private static FlowerShopCtrl Shop
        {
            get { return FlowerShopScene.Instance.FlowerShop; }
        }

        /// <summary>
        /// Waiting for the splash's DisableTutorials button means the splash can take input before
        /// any click is queued.
        /// </summary>
        private static void Boot(bool tutorials, bool newGuest = true)
        {
            Host.Boot.Start();
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("SplashScene/DisableTutorials") != null, Limit));
            // The tutorials are turned off by clicking the splash button; with tutorials true it
            // is left alone and the tutorial runs.
            if (!tutorials)
            {
                Input.QueueClick("SplashScene/DisableTutorials");
            }
            // A restart passes newGuest false so the stored player is loaded instead of a new
            // guest being created.
            if (newGuest)
            {
                Input.QueueClick("SplashScene/LoginPanel/GuestButton");
            }
        }

        /// <summary>
        /// A new guest with the tutorials off, in the garden, given what level 3 unlocks in the flower
        /// shop (the decor shop, saved layouts, the second stand), then in the shop through its building.
        /// </summary>
        private static Player ToFlowerShop()
        {
            Boot(false);
            // The garden counts as ready only when its scene is active, no load is in progress,
            // the HUD exists and the prize machine is on the map.
            Assert.True(PlayerLoop.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.IsSceneActive("OverWorldScene") && !SceneManager.Instance.IsLoadingScene
                && HUDScene.Instance != null && GameObject.Find("OverWorldScene/Map/prize_machine(Clone)") != null, Limit), "the garden shows");
            Player player = PlayerManager.Instance.LocalPlayer;
            // The two certificates unlock the decor shop and the saved layouts.
            player.AddCertificate("decor_shop_cert");
            player.AddCertificate("layout_shop_cert");
            // Adding zero creates the stand_2 entry with a count of 0; buying the second stand
            // later raises it to 1.
            player.Resources.IncrementCount("stand_2", 0);
            EnterFromGarden();
            return player;
        }

        /// <summary>Into the shop as its building in the garden takes the player there.</summary>
        private static void EnterFromGarden()
        {
            // Thirty frames are run in the garden before the switch.
            PlayerLoop.RunFrames(30);
            // Switching with the title loading view reaches the shop the same way its building in
            // the garden does.
            SceneManager.Instance.SwitchScene("FlowerShopScene", Alvotia.ResourceManagement.ResourceManager.Inventory.GetResourceAtPath("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"), true);
            // The shop is ready when its scene instance exists, it shows the display stands and
            // the load has finished.
            Assert.True(PlayerLoop.RunUntil(() => FlowerShopScene.Instance != null && Shop.CurrentState is ShowDisplayStandsFlowerShopState && !SceneManager.Instance.IsLoadingScene, Limit), "the flower shop shows");
        }

        private static void Run(int frames = 60)
        {
            PlayerLoop.RunFrames(frames);
        }

        /// <summary>A click on what the tutorial asks for, once its cut-out has moved over it (as a player waits for it).</summary>
        private static void ClickInCutout(string path)
        {
            // Every frame the target and the tutorial's cut-out frame are looked up; the wait ends
            // once their positions are under 2 units apart.
            Assert.True(PlayerLoop.RunUntil(() =>
            {
                GameObject target = GameObject.Find(path);
                GameObject frame = GameObject.Find("TutorialCanvas/InputCutout/Frame");
                return target != null && frame != null && Vector2.Distance(target.transform.position, frame.transform.position) < 2;
            }, Limit), "the cut-out frames " + path);
            // Ten more frames pass after the cut-out arrives before the click.
            Run(10);
            Click(path);
        }

        /// <summary>A finger down on a point, held, moved to another in twelve steps and lifted (the host's drag).</summary>
        private static void Drag(Vector2 from, Vector2 to, int hold = 20)
        {
            // Start and end points are passed as lambdas; hold is the number of frames the finger
            // stays down before moving.
            Host.WorldInput.Drag(() => from, origin => to, hold);
            // The drag's hold plus 40 frames are run, so the default hold of 20 gives 60 frames
            // for the move and the drop to finish.
            Run(hold + 40);
        }

        private static void OpenEditor()
        {
            // Clicking the first stand's sign opens the type picker, and the first type opens the
            // editor.
            Click(Stands + "Stand(Clone)/Sign");
            Click("FlowerShopScene/Canvas/ArrangementTypes/Type(Clone)");
            // The editor counts as open only when the shop is in the edit state and a flower cell
            // exists in the tray.
            Assert.True(PlayerLoop.RunUntil(() => Shop.CurrentState is EditArrangementFlowerShopState && GameObject.Find("FlowerCell(Clone)") != null, Limit), "the editor opens with the flowers shop");
        }

        /// <summary>
        /// Lets what the test started finish (a scene load, a save) and resets the tutorials as the game
        /// does when it drops its tutorial manager, so the next test starts on a quiet game.
        /// </summary>
        private static void Settle()
        {
            // The first wait also ends when the scene manager is gone, so this works whether or
            // not a scene is loaded.
            PlayerLoop.RunUntil(() => SceneManager.Instance == null || !SceneManager.Instance.IsLoadingScene, Limit);
            Run(300);
            // Dropping the tutorial manager resets the tutorials, so the next test starts without
            // them.
            TutorialManager.DestroyInstance();
        }

        private static ArrangementData Arrangement
        {
            // This is the arrangement held by the shop's arrangement controller, that is, the one
            // in the editor.
            get { return Shop.arrangementCtrl.arrangement; }
        }

        private static string Text(string path)
        {
            // A path that finds nothing makes GameObject.Find return null, and this throws instead
            // of failing an assertion.
            return GameObject.Find(path).GetComponent<TMPro.TMP_Text>().text;
        }

        /// <summary>The text the UI guide's speech bubble shows, typed out in full.</summary>
        private static string Guide()
        {
            // Removing every "<alpha=#00>" tag gives the whole line even while the bubble is still
            // typing it.
            return Text("TutorialCanvas/UIGuide/Bubble/SpeechBubble(Clone)/Bubble/Text").Replace("<alpha=#00>", "");
        }

        [Fact]
        public void J44ANewPlayersTutorialRunsInTheFlowerShopIsSavedAndGoesOnInTheGardenToAdasOrder()
        {
            using (GameServer.Start(DataPath))
            {
                // Booting with the tutorials on makes a new guest start in the flower shop with
                // the first tutorial.
                Boot(true);
                Assert.True(PlayerLoop.RunUntil(() => FlowerShopScene.Instance != null && TutorialManager.Instance.CurrentTutorial == null
                    && GameObject.Find("SpeechBubble(Clone)/Bubble/Text") != null, Limit), "the tutorial starts in the flower shop");
                // 300 frames let the opening line type out; the tap then moves the guide on to the
                // stand.
                Run(300);
                Host.WorldInput.Tap(() => new Vector2(540, 960));
                Run(60);
                ClickInCutout(Stands + "Stand(Clone)/Sign");
                ClickInCutout("FlowerShopScene/Canvas/ArrangementTypes/Type(Clone)");
                Run(60);
                // Only one flower is dragged before Done is tried.
                Drag(FirstShopItem, IntoTheVase);
                // Done after one flower is refused: the cut-out keeps the player to the flower tray.
                Host.WorldInput.Tap(() => GameObject.Find(Editor + "Done").transform.position);
                Run(30);
                Assert.True(Shop.CurrentState is EditArrangementFlowerShopState, "Done waits for three flowers");
                // The second and third flowers go to offsets of the drop point so they do not land
                // on the first one.
                Drag(FirstShopItem, IntoTheVase + new Vector2(100, 0));
                Drag(SecondShopItem, IntoTheVase + new Vector2(50, 100));
                ClickInCutout(Editor + "Done");
                // The tutorial sells the arrangement without waiting for a prep time; the test
                // waits for the reward bag to appear.
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Stands + "Stand(Clone)/Reward/Bag") != null, Limit), "the tutorial sells the arrangement");
                ClickInCutout(Stands + "Stand(Clone)/Reward/Bag");
                Run(300);
                // The closing guide, tapped, hides: its bubble fades out instead of staying drawn with its text.
                Assert.Equal("Great work! Now head out to your garden to grow more flowers.", Guide());
                Host.WorldInput.Tap(() => new Vector2(540, 960));
                Run(60);
                Assert.Equal(0, GameObject.Find("TutorialCanvas/UIGuide/Bubble/SpeechBubble(Clone)").GetComponent<CanvasGroup>().alpha);

                Player player = PlayerManager.Instance.LocalPlayer;
                // Completing the tutorial stores a completion marker and leaves the player with
                // 240 coins.
                Assert.True(player.Resources.Contains("TutorialComplete_FlowerShopPart1"));
                Assert.Equal(240, player.Resources.GetCount("coins"));
                // The wait lasts until the inventory is saved to PlayerPrefs under the player's
                // id, so the restart below finds it.
                Assert.True(PlayerLoop.RunUntil(() => PlayerPrefs.GetString(player.playerID + "_inventory", "").Length > 0, Limit));
                string id = player.playerID;

                // Resetting the loop and the server process, then booting without a guest login,
                // plays a second start of the same player.
                PlayerLoop.Reset();
                GameServer.ResetProcess();
                Boot(true, false);
                Assert.True(PlayerLoop.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.IsSceneActive("OverWorldScene"), Limit), "the next start goes to the garden");
                // The same player id after the restart shows the saved player was loaded, not a
                // new guest.
                Assert.Equal(id, PlayerManager.Instance.LocalPlayer.playerID);

                // GardenPlanting: a rose planted (grown already) and harvested; its closing guide is read before GardenOrders begins.
                player = PlayerManager.Instance.LocalPlayer;
                // The planter must exist and GardenPlanting must be running before the rose is
                // planted.
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Garden.Map + "pltr_red(Clone)") != null && TutorialManager.Instance.GetTutorial("GardenPlanting").IsRunning, Limit), "GardenPlanting starts");
                PlanterCtrl planter = GameObject.Find(Garden.Map + "pltr_red(Clone)").GetComponent<PlanterCtrl>();
                // The rose is planted with a start five minutes before the server's now, so it is
                // already grown.
                planter.PlantFlower("rose", Alvotia.RestfulService.ServiceSession.ServerNow.AddMinutes(-5), 1);
                Run(300);
                // The tap moves the guide on, and the wait that follows ends when the planter can
                // be harvested.
                Host.WorldInput.Tap(() => new Vector2(540, 960));
                Assert.True(PlayerLoop.RunUntil(() => planter.CanHarvest, Limit));
                Run(60);
                planter.HarvestFlower();
                Run(300);
                Assert.Equal("Harvested flowers go to your greenhouse.", Guide());
                // GardenOrders does not start while the planting tutorial's closing line is
                // showing; it starts only after the tap below.
                Assert.False(TutorialManager.Instance.GetTutorial("GardenOrders").IsRunning);
                Host.WorldInput.Tap(() => new Vector2(540, 960));
                Assert.True(PlayerLoop.RunUntil(() => TutorialManager.Instance.GetTutorial("GardenOrders").IsRunning, Limit), "GardenOrders begins after the tap");

                // GardenOrders: Ada's order is on the board's first note and is filled with a rose.
                Run(300);
                Assert.Equal("Customers leave orders on the order board. Tap the board to see them.", Guide());
                const string Board = "Canvas/ObjectLayer/Active/OrderBoardDialog(Clone)";
                // Tapping the order board opens its dialog in the object layer, where the notes
                // sit in numbered slots.
                Garden.Tap(Garden.Map + "order_board(Clone)", 0);
                Garden.Shows(Board + "/Notes/Slot0/OrderNote(Clone)", "the board shows its orders");
                Assert.Equal("Ada", Garden.Text(Board + "/Notes/Slot0/OrderNote(Clone)/Root/Details/Title"));
                // One rose in the greenhouse is enough to fill the order on the first note.
                player.Greenhouse.SetCount("rose", 1);
                Garden.Click(Board + "/Notes/Slot0/OrderNote(Clone)");
                Garden.Click(Board + "/Detail/CompleteBtnRoot/CompleteBtn");
                Assert.True(PlayerLoop.RunUntil(() => player.Resources.Contains("TutorialComplete_GardenOrders"), Limit), "Ada's order completes the tutorial");
                // Settle lets the save and any load finish and drops the tutorial manager.
                Settle();
            }
        }

        [Fact]
        public void J45J46TheTutorialsActionsOverrideTheFlowersAndItsConditionsMoveItOnInTheEditor()
        {
            using (GameServer.Start(DataPath))
            {
                Boot(true);
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("SpeechBubble(Clone)/Bubble/Text") != null, Limit));
                Run(300);
                // The tap after the opening line brings the tutorial to step 1, and each click
                // through the cut-out moves it one step on.
                Host.WorldInput.Tap(() => new Vector2(540, 960));
                Run(60);
                Tutorial tutorial = TutorialManager.Instance.GetTutorial("FlowerShopPart1");
                Assert.Equal(1, tutorial.CurrentStep);
                ClickInCutout(Stands + "Stand(Clone)/Sign");
                Assert.Equal(2, tutorial.CurrentStep);
                ClickInCutout("FlowerShopScene/Canvas/ArrangementTypes/Type(Clone)");
                Run(60);

                // The begin actions put the tutorial's own flowers in the shop: three roses, two tulips.
                Assert.Equal(3, tutorial.CurrentStep);
                // The override is the tutorial's own stock, which replaces the greenhouse in the
                // shop while the tutorial runs.
                Assert.Equal(3, Shop.GreenhouseInventoryOverride.GetCount("rose"));
                // The tray's counts are read in cell order, so the roses' 3 comes before the
                // tulips' 2.
                Assert.Equal(new[] { "3", "2" }, UnityEngine.Object.FindObjectsOfType<FlowerShopItemView>().OrderBy(c => c.index)
                    .Select(c => c.transform.Find("Inventory/Count").GetComponent<TMPro.TMP_Text>().text).ToArray());
                // While this step runs, customize mode on placed flowers is disabled.
                Assert.True(ArrangementViewInputCtrl.CustomizeModeDisabled);

                // Two roses leave the step at 3; the tulip from the second cell is the third
                // flower, and it moves the tutorial to step 4.
                Drag(FirstShopItem, IntoTheVase);
                Drag(FirstShopItem, IntoTheVase + new Vector2(100, 0));
                Assert.Equal(3, tutorial.CurrentStep);
                Drag(SecondShopItem, IntoTheVase + new Vector2(50, 100));
                Assert.Equal(4, tutorial.CurrentStep);
                // Reaching step 4 turns customize mode back on.
                Assert.False(ArrangementViewInputCtrl.CustomizeModeDisabled);
                Settle();
            }
        }

        [Fact]
        public void J47TheGuideSpeaksTheArrowPointsAndTheCutoutLetsOnlyItsTargetThrough()
        {
            using (GameServer.Start(DataPath))
            {
                Boot(true);
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("SpeechBubble(Clone)/Bubble/Text") != null, Limit));
                // The text after ten frames is still typing; after 300 more it must have changed
                // and begin with the full opening.
                Run(10);
                string typing = Text("SpeechBubble(Clone)/Bubble/Text");
                Run(300);
                Assert.StartsWith("Welcome to your flower shop!", Text("SpeechBubble(Clone)/Bubble/Text"));
                Assert.NotEqual(typing, Text("SpeechBubble(Clone)/Bubble/Text"));

                // While the guide waits for a tap, its blocker stops a click on the exit.
                Input.QueueClick("FlowerShopScene/Canvas/ExitButton");
                Run(30);
                // The shop is still showing the stands, so the exit click had no effect.
                Assert.True(FlowerShopScene.Instance != null && Shop.CurrentState is ShowDisplayStandsFlowerShopState);
                Host.WorldInput.Tap(() => new Vector2(540, 960));
                Run(60);
                Assert.Equal("Tap the empty display stand to start an arrangement.", Text("SpeechBubble(Clone)/Bubble/Text").Replace("<alpha=#00>", ""));

                // The arrow stands over the stand's sign, the cut-out frames it and stops the exit.
                GameObject sign = GameObject.Find(Stands + "Stand(Clone)/Sign");
                Transform arrow = GameObject.Find("TutorialCanvas/Arrows/Arrow(Clone)").transform;
                // The arrow shares the sign's x and sits 120 units above it; positions are
                // compared to one decimal place.
                Assert.Equal(sign.transform.position.x, arrow.position.x, 1);
                Assert.Equal(sign.transform.position.y + 120, arrow.position.y, 1);
                // The cut-out frame shares the sign's x as well, so the click it lets through is
                // the sign's.
                Assert.Equal(sign.transform.position.x, GameObject.Find("TutorialCanvas/InputCutout/Frame").transform.position.x, 1);
                Input.QueueClick("FlowerShopScene/Canvas/ExitButton");
                Run(30);
                Assert.True(FlowerShopScene.Instance != null && Shop.CurrentState is ShowDisplayStandsFlowerShopState, "a click beside the cut-out does nothing");
                ClickInCutout(Stands + "Stand(Clone)/Sign");
                Assert.True(Shop.CurrentState is SelectArrangementTypeFlowerShopState, "the click through the cut-out goes on");
                Settle();
            }
        }

        [Fact]
        public void J25TheStandsShowAndTheNextStandIsBoughtWithCoinsOrWithGemsForTheShortfall()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = ToFlowerShop();
                // A new player starts with one stand.
                Assert.Equal(1, Shop.displayStands.Count);
                // The stand's Sign is where the scene puts the template's, on the screen: 300 below its centre.
                Assert.Equal(new Vector2(540, 660), (Vector2)GameObject.Find(Stands + "Stand(Clone)/Sign").transform.position);
                // The unpurchased stand costs 100 coins, which is taken when it is bought.
                Assert.Equal("100", Text(Stands + "Unpurchased/Cost"));
                int coins = player.Resources.GetCount("coins");

                Click(Stands + "Unpurchased");
                Assert.Equal(2, Shop.displayStands.Count);
                Assert.Equal(coins - 100, player.Resources.GetCount("coins"));
                Assert.Equal(1, player.Resources.GetCount("stand_2"));

                // The third stand costs more than the coins left: the shortfall is offered for gems.
                player.Resources.IncrementCount("stand_3", 0);
                // Leaving for the garden and coming back makes the shop show the third stand, now
                // at 300 coins.
                Click("FlowerShopScene/Canvas/ExitButton");
                Assert.True(PlayerLoop.RunUntil(() => SceneManager.Instance.IsSceneActive("OverWorldScene") && !SceneManager.Instance.IsLoadingScene && GameObject.Find("OverWorldScene/Map/prize_machine(Clone)") != null, Limit), "back in the garden");
                EnterFromGarden();
                Assert.Equal("300", Text(Stands + "Unpurchased/Cost"));
                Click(Stands + "Unpurchased");
                // With fewer than 300 coins the purchase opens the missing-resources offer, and no
                // stand is added until it is confirmed.
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("MissingResourcesDialog(Clone)/ConfirmBtn") != null, Limit), "the missing coins are offered for gems");
                Assert.Equal(2, Shop.displayStands.Count);
                int gems = player.Resources.GetCount("gems");
                Click("MissingResourcesDialog(Clone)/ConfirmBtn");
                Assert.Equal(3, Shop.displayStands.Count);
                // Confirming the offer spends all remaining coins and pays the shortfall in gems.
                Assert.Equal(0, player.Resources.GetCount("coins"));
                Assert.True(player.Resources.GetCount("gems") < gems);
                Settle();
            }
        }

        [Fact]
        public void J26AnArrangementIsMadeInTheEditorWithABaseFlowersAMoveATurnAnUndoAndAGift()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = ToFlowerShop();
                // The ribbon, as level 3 leaves it: known in the decor, none in stock.
                player.DecorInventory.IncrementCount("ribbon", 0, null, true, BeldabexResources.DecorGiftCatalog["ribbon"].Tag);
                OpenEditor();
                // Tab1 holds the bases: the first cell dropped near the drop point sets the base
                // to "box".
                Click("Tab1");
                Drag(FirstShopItem, new Vector2(540, 1300));
                Assert.Equal("box", Arrangement.baseId);
                // Tab0 holds the flowers: two roses from the first cell and a tulip from the
                // second make three flowers.
                Click("Tab0");
                Drag(FirstShopItem, IntoTheVase);
                Drag(FirstShopItem, IntoTheVase + new Vector2(200, 0));
                Drag(SecondShopItem, IntoTheVase + new Vector2(100, 100));
                Assert.Equal(3, Arrangement.GetFlowerCount());
                // The first placed flower and its position are kept to check the move, the turn
                // and the undo.
                string first = Arrangement.FlowerInstanceIds[0];
                Vector2 placed = Arrangement.GetFlowerPosition(first);

                // A drag on a flower moves it; a tap picks it and two fingers turn it; undo turns it back.
                Drag(IntoTheVase, IntoTheVase + new Vector2(-50, -50));
                // The moved flower must end up within 10 units of its old position shifted by
                // (-50, -50).
                Assert.True(Vector2.Distance(placed + new Vector2(-50, -50), Arrangement.GetFlowerPosition(first)) < 10, "the flower moves with the finger");
                Host.WorldInput.Tap(() => IntoTheVase + new Vector2(-50, -50));
                Run(60);
                // A twist of 30 turns the picked flower to 30 degrees, and one undo brings it back
                // to 0.
                Host.WorldInput.Twist(() => new Vector2(540, 1310), 30);
                Run(30);
                Assert.Equal(30.0f, Arrangement.GetFlowerRotation(first), 1);
                Click(Editor + "Undo");
                Assert.Equal(0.0f, Arrangement.GetFlowerRotation(first), 1);

                // Back to building (a tap off the flowers), a gift from the gift shop, then Done.
                Host.WorldInput.Tap(() => new Vector2(200, 900));
                Run(60);
                Click("Tab2");
                Run(30);
                // Tab2 is the gift shop; dropping the ribbon sets the arrangement's gift.
                Drag(SecondShopItem, new Vector2(540, 1300));
                Assert.Equal("ribbon", Arrangement.giftId);
                Click(Editor + "Done");
                // The ribbon is known but out of stock, so Done offers it for gems before the
                // arrangement is made.
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("MissingResourcesDialog(Clone)/ConfirmBtn") != null, Limit), "the gift not in stock is offered for gems");
                Click("MissingResourcesDialog(Clone)/ConfirmBtn");
                Assert.True(Shop.CurrentState is ShowDisplayStandsFlowerShopState);
                // Exactly one arrangement is saved, with the box base, the ribbon gift and three
                // flowers.
                ArrangementData made = player.FlowerShopData.arrangementData.Single();
                Assert.Equal(new[] { "box", "ribbon" }, new[] { made.baseId, made.giftId });
                Assert.Equal(3, made.GetFlowerCount());
                Assert.Equal(3, player.Greenhouse.GetCount("rose"));
                Settle();
            }
        }

        [Fact]
        public void J26TheColourFilterPicksAColourAutoFillTakesTheGreenhousesFlowersAndBackAsksToDiscard()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = ToFlowerShop();
                OpenEditor();
                // Returns the names of the flower cells under the shop's Flower subshop each time
                // it is called.
                Func<IEnumerable<string>> listed = () => GameObject.Find("HUDScene/Canvas/Shop/Subshops/Flower").GetComponentsInChildren<FlowerShopItemView>().Select(c => c.Name.text);
                Click("HUDScene/Canvas/Shop/FilterButton");
                // With only yellow picked, the list is empty.
                Click("HUDScene/Canvas/Shop/ColourFilter/Yellow");
                Click("HUDScene/Canvas/Shop/FilterButton");
                Assert.Empty(listed());
                Click("HUDScene/Canvas/Shop/FilterButton");
                // Clicking yellow again turns it off; with red picked instead, the list is Peony,
                // Rose and Tulip.
                Click("HUDScene/Canvas/Shop/ColourFilter/Yellow");
                Click("HUDScene/Canvas/Shop/ColourFilter/Red");
                Click("HUDScene/Canvas/Shop/FilterButton");
                Assert.Equal(new[] { "Peony", "Rose", "Tulip" }, listed().OrderBy(n => n));

                Click("HUDScene/Canvas/Shop/AutoFill");
                Run(180);
                // Auto fill fills the arrangement up to its flower capacity.
                Assert.Equal(Shop.arrangementCtrl.FlowerCapacity, Arrangement.GetFlowerCount());
                // Every flower type used must be rose or tulip.
                Assert.Subset(new HashSet<string> { "rose", "tulip" }, new HashSet<string>(Arrangement.FlowerTypeIds));

                // Back with flowers placed asks to discard; yes returns to the stands.
                Click("HUDScene/Canvas/Shop/BackButton");
                Assert.Equal("Discard Arrangement?", Text("BeldabexGenericDlgUD(Clone)/Title"));
                Click("BeldabexGenericDlgUD(Clone)/YesNo/YesBtn");
                Assert.True(Shop.CurrentState is ShowDisplayStandsFlowerShopState);

                // With no flowers in the greenhouse there is nothing to fill with.
                player.Greenhouse.SetCount("rose", 0);
                player.Greenhouse.SetCount("tulip", 0);
                OpenEditor();
                Click("HUDScene/Canvas/Shop/AutoFill");
                Assert.Equal("No Flowers", Text("BeldabexGenericDlgUD(Clone)/Title"));
                Assert.Equal(0, Arrangement.GetFlowerCount());
                Settle();
            }
        }

        [Fact]
        public void J26AnAutoFillWhoseStartComesAfterTheFlowersShopOpensStaysUsable()
        {
            using (GameServer.Start(DataPath))
            {
                ToFlowerShop();
                OpenEditor();
                // A filler made (Awake) just before the flowers shop opens again, as a colour filter
                // change reopens it, gets its Start in the next frame.
                GameObject autoFill = GameObject.Find("HUDScene/Canvas/Shop/AutoFill");
                // The copy runs Awake at once and Start on a later frame, after the subshop has
                // been turned off and on.
                GameObject made = UnityEngine.Object.Instantiate(autoFill, autoFill.transform.parent);
                FlowerSubshopCtrl flowers = GameObject.Find("HUDScene/Canvas/Shop/Subshops/Flower").GetComponent<FlowerSubshopCtrl>();
                flowers.Deactivate();
                flowers.Activate();
                // Two frames are run so the copy's Start happens after the reopen.
                Run(2);
                // The copy must still be showing and its button clickable.
                Assert.True(made.activeSelf, "the filler shows");
                Assert.True(made.GetComponent<UnityEngine.UI.Button>().interactable);
                Settle();
            }
        }

        [Fact]
        public void J27ADesignIsSavedInASlotRenamedPastTheWordFilterAndUsedAgain()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = ToFlowerShop();
                // A second stand is bought before the editor is opened.
                Click(Stands + "Unpurchased");
                OpenEditor();
                Drag(FirstShopItem, IntoTheVase);
                Drag(SecondShopItem, IntoTheVase + new Vector2(100, 0));
                // Tab4 holds the saved layouts; saving fills the first vase slot under the name
                // "Vase 1".
                Click("Tab4");
                Click("LayoutSlotCell(Clone)/Save");
                Assert.Equal("Vase 1", player.ArrangementLayoutData.GetLayout("vase", 0).Name);

                Click("LayoutSlotCell(Clone)/Rename/Icon");
                // The typed name "stupid" fails the word filter: an "Invalid Name" dialog shows
                // and the old name stays.
                Input.QueueType("LayoutSlotCell(Clone)/TitleInput", "stupid");
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("BeldabexGenericDlgUD(Clone)/Title") != null, Limit));
                Assert.Equal("Invalid Name", Text("BeldabexGenericDlgUD(Clone)/Title"));
                Assert.Equal("Vase 1", player.ArrangementLayoutData.GetLayout("vase", 0).Name);
                Click("BeldabexGenericDlgUD(Clone)/Confirm/OkBtn");
                Click("LayoutSlotCell(Clone)/Rename/Icon");
                // An allowed name is stored in the slot after thirty frames.
                Input.QueueType("LayoutSlotCell(Clone)/TitleInput", "Spring Vase");
                Run(30);
                Assert.Equal("Spring Vase", player.ArrangementLayoutData.GetLayout("vase", 0).Name);
                Click(Editor + "Done");

                // A new arrangement on the stand starts empty; using the saved layout places its
                // rose and tulip.
                Click(Stands + "Stand(Clone)/Sign");
                Click("FlowerShopScene/Canvas/ArrangementTypes/Type(Clone)");
                Run(60);
                Click("Tab4");
                Assert.Equal(0, Arrangement.GetFlowerCount());
                Click("LayoutSlotCell(Clone)/Use");
                Assert.Equal(new[] { "rose", "tulip" }, Arrangement.FlowerTypeIds.OrderBy(f => f).ToArray());

                // Used again over the same flowers and one more, the design takes the extra one out.
                Click("Tab0");
                Drag(FirstShopItem, IntoTheVase + new Vector2(200, 0));
                Assert.Equal(3, Arrangement.GetFlowerCount());
                Click("Tab4");
                Click("LayoutSlotCell(Clone)/Use");
                Assert.Equal(2, Arrangement.GetFlowerCount());
                Settle();
            }
        }

        [Fact]
        public void J28AnArrangementTypesCapacityIsUpgradedForCoinsThenForGems()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = ToFlowerShop();
                OpenEditor();
                // The HUD's counters are hidden in the editor: the shop's scene hides the XP, the editor the coins.
                Assert.True(PlayerLoop.RunUntil(() => HUDScene.Instance.experiencePanel.uiCanvasGroup.alpha == 0 && HUDScene.Instance.freemiumPanel.uiCanvasGroup.alpha == 0, Limit), "the HUD's counters fade out");
                // The vase tray starts at 0 of 5 flowers.
                Assert.Equal("0/5", Text(Editor + "Tray/Capacity"));
                int coins = player.Resources.GetCount("coins");
                Click(Editor + "Tray/Upgrade");
                // The first upgrade raises capacity from 5 to 7 for 50 coins and records one
                // vase_up.
                Assert.Equal("5", Text("UpgradeArrangementDlg(Clone)/Capacity/Current"));
                Assert.Equal("7", Text("UpgradeArrangementDlg(Clone)/Capacity/Upgraded"));
                Assert.Equal("50", Text("UpgradeArrangementDlg(Clone)/PurchaseBtn/Cost"));
                Click("UpgradeArrangementDlg(Clone)/PurchaseBtn");
                Assert.Equal(1, player.Resources.GetCount("vase_up"));
                Assert.Equal(coins - 50, player.Resources.GetCount("coins"));
                Assert.Equal(7, Shop.arrangementCtrl.FlowerCapacity);
                Assert.Equal("0/7", Text(Editor + "Tray/Capacity"));

                // The next tier is priced in gems: too few open the gems' top-up, enough are taken.
                Click(Editor + "Tray/Upgrade");
                // The next tier costs 2 gems.
                Assert.Equal("2", Text("UpgradeArrangementDlg(Clone)/PurchaseBtn/Cost"));
                int gems = player.Resources.GetCount("gems");
                // Adding 1 minus the current gems leaves exactly 1; with 30 gems, for example, 30
                // plus -29 leaves 1.
                player.Resources.IncrementCount("gems", 1 - gems);
                Click("UpgradeArrangementDlg(Clone)/PurchaseBtn");
                // The offer shows a shortfall of 1 gem, the price of 2 less the 1 held.
                Assert.Equal("1", Text("MissingResourcesDialog(Clone)/Items/MissingElementCell(Clone)/Amount"));
                Click("MissingResourcesDialog(Clone)/CloseBtn");
                // Adding gems minus 1 brings the balance back to its old value, 1 plus (gems - 1).
                player.Resources.IncrementCount("gems", gems - 1);
                Click(Editor + "Tray/Upgrade");
                Click("UpgradeArrangementDlg(Clone)/PurchaseBtn");
                // The gem tier takes 2 gems, leaves the coins alone and raises capacity to 10.
                Assert.Equal(gems - 2, player.Resources.GetCount("gems"));
                Assert.Equal(coins - 50, player.Resources.GetCount("coins"));
                Assert.Equal(10, Shop.arrangementCtrl.FlowerCapacity);
                Settle();
            }
        }

        [Fact]
        public void J29AnArrangementCountsDownSellsAndItsRewardIsCollectedOnceSpedUpWithGems()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = ToFlowerShop();
                OpenEditor();
                Drag(FirstShopItem, IntoTheVase);
                Click(Editor + "Done");
                ArrangementData arrangement = player.FlowerShopData.arrangementData.Single();
                ArrangementRewardData reward = arrangement.rewardData;
                // A one-flower arrangement shows one minute left on its stand.
                Assert.Equal("1<size=75%>m</size>", Text(Stands + "Stand(Clone)/Info/Basic/Time"));
                Assert.True(player.FlowerShopData.UncollectedExperience > 0);

                // Its prep time passes (the server's clock, read by the game, follows the real one: the
                // arrangement is dated back instead): it sells and its bag is collected.
                arrangement.creationTime = arrangement.creationTime.AddMinutes(-1.5);
                // Once the shifted creation time is past the prep time the stand shows its reward
                // bag.
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Stands + "Stand(Clone)/Reward/Bag") != null, Limit), "it sells");
                int coins = player.Resources.GetCount("coins");
                int prestige = player.FlowerShopData.UncollectedPrestige;
                Click(Stands + "Stand(Clone)/Reward/Bag");
                // Collecting the bag adds the reward's coins and prestige and empties the list of
                // uncollected rewards.
                Assert.Equal(coins + reward.coins, player.Resources.GetCount("coins"));
                Assert.Equal(prestige + reward.prestige, player.FlowerShopData.UncollectedPrestige);
                Assert.Empty(player.FlowerShopData.arrangementRewardData);

                // The next one is sold at once for gems.
                Run(120);
                OpenEditor();
                Drag(FirstShopItem, IntoTheVase);
                Click(Editor + "Done");
                int gems = player.Resources.GetCount("gems");
                // Clicking the stand's info opens its speed-up panel; sell now finishes the
                // arrangement at once for gems.
                Click(Stands + "Stand(Clone)/Info/Basic");
                Click(Stands + "Stand(Clone)/Info/SpeedUp/SellNow");
                // The sale shows up as one uncollected reward.
                Assert.True(PlayerLoop.RunUntil(() => player.FlowerShopData.arrangementRewardData.Count == 1, Limit), "sold at once");
                Assert.True(player.Resources.GetCount("gems") < gems);
                Settle();
            }
        }

        [Fact]
        public void J50WithTheLeagueAnArrangementsPrestigeFliesToTheHudWhenItsBagIsCollectedAndAgainWhenTheGardenBanksIt()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = ToFlowerShop();
                // The league certificate makes prestige part of the reward animation.
                player.AddCertificate("prestige_league_cert");
                OpenEditor();
                Drag(FirstShopItem, IntoTheVase);
                Click(Editor + "Done");
                Click(Stands + "Stand(Clone)/Info/Basic");
                Click(Stands + "Stand(Clone)/Info/SpeedUp/SellNow");
                // Collecting the bag plays the prestige icon in the HUD's reward animations while
                // the prestige stays uncollected.
                Click(Stands + "Stand(Clone)/Reward/Bag");
                const string Prestige = "HUDScene/Canvas/RewardAnims/RewardCollection(Clone)/RewardRoot/prestige(Clone)";
                Assert.NotNull(GameObject.Find(Prestige));
                int banked = player.FlowerShopData.UncollectedPrestige;
                Assert.True(banked > 0);

                // Back in the garden the prestige is banked: it moves into the prestige resource
                // and the uncollected amount drops to 0.
                Click("FlowerShopScene/Canvas/ExitButton");
                Assert.True(PlayerLoop.RunUntil(() => SceneManager.Instance.IsSceneActive("OverWorldScene") && GameObject.Find(Prestige) != null, Limit), "the garden's collection flies");
                Assert.Equal(banked, player.Resources.GetCount("prestige"));
                Assert.Equal(0, player.FlowerShopData.UncollectedPrestige);
                Settle();
            }
        }

        [Fact]
        public void J30AVaseBoughtInTheDecorShopArrivesAfterItsShippingTimeWithTheArrivalDialog()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = ToFlowerShop();
                Click("HUDScene/Canvas/Shop/OpenButton");
                // The storage label reads the decor inventory's item count over its size.
                string storage = "HUDScene/Canvas/Shop/Subshops/DecorBase/Storage/Meter/Label";
                long held = player.DecorInventory.ItemCount;
                Assert.Equal("STORAGE: " + held + " / " + player.DecorInventory.Size, Text(storage));
                int coins = player.Resources.GetCount("coins");
                // Buying the first decor cell costs 50 coins, raises storage by one and starts a
                // box shipment that has not arrived.
                Click("DecorCell(Clone)/Buy");
                Assert.Equal(coins - 50, player.Resources.GetCount("coins"));
                Assert.Equal("STORAGE: " + (held + 1) + " / " + player.DecorInventory.Size, Text(storage));
                DecorShipmentData shipment = player.FlowerShopData.GetDecorShipmentData("box");
                Assert.False(shipment.arrived);
                // 600 frames are not enough for the shipment to arrive.
                Run(600);
                Assert.False(shipment.arrived);

                // Its shipping time passes (the game reads the server's clock, which follows the real one:
                // the shipment is dated back instead).
                shipment.creationTime = shipment.creationTime.AddMinutes(-1.5);
                // After the creation time is shifted back, the shop's accept button shows one
                // arrived item.
                Assert.True(PlayerLoop.RunUntil(() => Text("FlowerShopScene/Canvas/AcceptShipment/Count") == "+1", Limit), "the shipment arrives");
                // Accepting opens the arrival dialog naming the wooden box and removes the
                // shipment.
                Click("FlowerShopScene/Canvas/AcceptShipment");
                Assert.Equal("Order Arrived", Text("OrderArrivedDlg(Clone)/Title"));
                Assert.Equal("Wooden Box", Text("OrderArrivedDlg(Clone)/Content/OrderArrivedCell(Clone)/Name"));
                Assert.Null(player.FlowerShopData.GetDecorShipmentData("box"));
                Settle();
            }
        }

        [Fact]
        public void J30AShipmentIsSpedUpWithGemsFromItsShopCellAndTheItemIsThereAtOnce()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = ToFlowerShop();
                Click("HUDScene/Canvas/Shop/OpenButton");
                Click("DecorCell(Clone)/Buy");
                // After the purchase the cell shows a count of 1 and has its ad controller set.
                Assert.Equal("1", Text("DecorCell(Clone)/Inventory/Count"));
                Assert.NotNull(GameObject.Find("DecorCell(Clone)").GetComponent<DecorShopItemView>().m_adCtrl);
                int gems = player.Resources.GetCount("gems");
                // The speed-up cost is read before the click, so the gem change can be checked
                // against it.
                int cost = player.FlowerShopData.GetDecorShipmentData("box").GetSpeedUpCost();

                // Speeding up takes exactly that many gems, removes the shipment and raises the
                // cell's count to 2.
                Click("DecorCell(Clone)/Shipping/SpeedUp");
                Assert.True(cost > 0);
                Assert.Equal(gems - cost, player.Resources.GetCount("gems"));
                Assert.Null(player.FlowerShopData.GetDecorShipmentData("box"));
                Assert.Equal("2", Text("DecorCell(Clone)/Inventory/Count"));
                Settle();
            }
        }

        [Fact]
        public void J31AnArrangementLeftByAStoppedProgramIsOfferedAgainAndComesBack()
        {
            using (GameServer.Start(DataPath))
            {
                ToFlowerShop();
                OpenEditor();
                Drag(FirstShopItem, IntoTheVase);
                Drag(SecondShopItem, IntoTheVase + new Vector2(100, 0));
                // 400 frames pass before the quit, so the unfinished arrangement has time to be
                // stored.
                Run(400);
                Application.Quit();
                PlayerLoop.Reset();
                GameServer.ResetProcess();

                // The second start has no tutorials and no new guest, so the same player is loaded
                // and asked to resume.
                Boot(false, false);
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("BeldabexGenericMandatoryDlg(Clone)/Title") != null, Limit), "the resume prompt shows");
                Assert.Equal("Resume Arrangement?", Text("BeldabexGenericMandatoryDlg(Clone)/Title"));
                Click("BeldabexGenericMandatoryDlg(Clone)/YesNo/YesBtn");
                Assert.True(PlayerLoop.RunUntil(() => FlowerShopScene.Instance != null && Shop.CurrentState is EditArrangementFlowerShopState, Limit), "the editor reopens");
                // The reopened editor holds the same rose and tulip.
                Assert.Equal(new[] { "rose", "tulip" }, Arrangement.FlowerTypeIds.OrderBy(f => f).ToArray());
                Settle();
            }
        }

        [Fact]
        public void J32AnArrangementIsPhotographedAndSharedWithNothingPosted()
        {
            using (GameServer.Start(DataPath))
            {
                ToFlowerShop();
                OpenEditor();
                Drag(FirstShopItem, IntoTheVase);
                Click(Editor + "Done");
                // Share writes a screenshot to the persistent data path, which EngineTest points
                // at this test's folder.
                Click(Stands + "Stand(Clone)/Info/Share");
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("ShareImageDialog(Clone)/OtherBtn") != null, Limit), "the share dialog shows");
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "gardenguru_screenshot.png")));
                string shared = null;
                // The handler keeps the last log line starting with "NativeShare", the only trace
                // of the share here.
                Application.logMessageReceived += (text, trace, type) => { if (text.StartsWith("NativeShare")) shared = text; };
                Click("ShareImageDialog(Clone)/OtherBtn");
                // The shared text must contain the quoted title, and the dialog closes after the
                // share.
                Assert.Contains("\"My flower arrangement\"", shared);
                Assert.Null(GameObject.Find("ShareImageDialog(Clone)"));
                Settle();
            }
        }

        [Fact]
        public void J48ASlowLoadShowsATipFromTheTipsContent()
        {
            using (GameServer.Start(DataPath))
            {
                // The load into the garden was slow enough (the content's minimum average): the next
                // load, into the shop, shows a tip from the content on its title view.
                Boot(false);
                Assert.True(PlayerLoop.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.IsSceneActive("OverWorldScene") && !SceneManager.Instance.IsLoadingScene, Limit));
                Run(30);
                // This switch uses the same title loading view as the shop's building.
                SceneManager.Instance.SwitchScene("FlowerShopScene", Alvotia.ResourceManagement.ResourceManager.Inventory.GetResourceAtPath("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"), true);
                string shown = null;
                // Each frame the first text under a TipView is read; the wait ends when a tip
                // shows or the shop has loaded.
                Assert.True(PlayerLoop.RunUntil(() =>
                {
                    TipView view = UnityEngine.Object.FindObjectOfType<TipView>();
                    TMPro.TMP_Text text = view != null ? view.GetComponentsInChildren<TMPro.TMP_Text>().FirstOrDefault() : null;
                    shown = text != null ? text.text : null;
                    return shown != null || FlowerShopScene.Instance != null && !SceneManager.Instance.IsLoadingScene;
                }, Limit));
                SimpleJSON.JSONNode content = SimpleJSON.JSON.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "services", "tips", "tips.json")));
                // The shown tip must be one of the texts in the shipped tips.json; if the load
                // ended without a tip, shown is null and this fails.
                Assert.Contains(shown, content["tips"].Childs.Select(t => (string)t["text"]));
                Settle();
            }
        }

        [Fact]
        public void J49ALongPressOnAFlowersIconShowsItsTooltip()
        {
            using (GameServer.Start(DataPath))
            {
                ToFlowerShop();
                OpenEditor();
                // A touch that begins and stays still for sixty more frames is a long press on the
                // first tray cell.
                Input.QueueTouch(() => FirstShopItem, TouchPhase.Began);
                for (int i = 0; i < 60; ++i)
                {
                    Input.QueueTouch(() => FirstShopItem, TouchPhase.Stationary);
                }
                // 61 frames are run, one for each queued touch.
                Run(61);
                Assert.Equal("Rose", Text("ToolTipRewards(Clone)/Title"));
                // Its coins and experience, each by its icon; no league, no prestige row.
                Assert.NotNull(GameObject.Find("ToolTipRewards(Clone)/Item0/Icon/coins(Clone)"));
                // Row 0 shows 1 coin and row 1 shows 1 experience; no third row exists.
                Assert.Equal("1", Text("ToolTipRewards(Clone)/Item0/Value"));
                Assert.NotNull(GameObject.Find("ToolTipRewards(Clone)/Item1/Icon/xp(Clone)"));
                Assert.Equal("1", Text("ToolTipRewards(Clone)/Item1/Value"));
                Assert.Null(GameObject.Find("ToolTipRewards(Clone)/Item2"));
                // Lifting the finger hides the tooltip within five frames.
                Input.QueueTouch(() => FirstShopItem, TouchPhase.Ended);
                Run(5);
                Assert.Null(GameObject.Find("ToolTipRewards(Clone)/Title"));
                Settle();
            }
        }

        [Fact]
        public void TheShippedTutorialScriptBuildsEveryNamedActionAndCondition()
        {
            // The shipped tutorial script is read from the test output's data folder.
            string script = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "services", "tutorial", "tutorial_v1.json"));

            string errors = string.Empty;
            // The handler collects error logs only while the script loads and is removed right
            // after.
            Application.LogCallback log = (text, trace, type) => { if (type == LogType.Error) errors += text + "\n"; };
            Application.logMessageReceived += log;
            Tutorial[] tutorials = BeldabexTutorialLoader.Get().LoadTutorials(script);
            Application.logMessageReceived -= log;
            // No errors means every action and condition named in the script was built.
            Assert.Equal(string.Empty, errors);
            Assert.Equal("FlowerShopPart1", tutorials[0].Name);
            // The first tutorial must be FlowerShopPart1 with seven steps.
            Assert.Equal(7, tutorials[0].TotalSteps);
        }

        [Fact]
        public void DoneWaitsForAFlowerAClickBeforeIsLost()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = ToFlowerShop();
                OpenEditor();
                // With no flowers placed, Done is not interactable: the click leaves the editor
                // open and saves nothing.
                Click(Editor + "Done");
                Assert.True(Shop.CurrentState is EditArrangementFlowerShopState);
                Assert.Empty(player.FlowerShopData.arrangementData);
                Assert.False(GameObject.Find(Editor + "Done").GetComponent<UnityEngine.UI.Button>().IsInteractable());

                // One flower makes Done interactable, and the click saves a single arrangement.
                Drag(FirstShopItem, IntoTheVase);
                Assert.True(GameObject.Find(Editor + "Done").GetComponent<UnityEngine.UI.Button>().IsInteractable());
                Click(Editor + "Done");
                Assert.True(PlayerLoop.RunUntil(() => Shop.CurrentState is ShowDisplayStandsFlowerShopState, Limit));
                Assert.Single(player.FlowerShopData.arrangementData);
                Settle();
            }
        }

        [Fact]
        public void AMoveAndAPinchAreEachUndoneInOneStep()
        {
            using (GameServer.Start(DataPath))
            {
                ToFlowerShop();
                OpenEditor();
                Drag(FirstShopItem, IntoTheVase);
                string flower = Arrangement.FlowerInstanceIds.Single();
                Vector2 placed = Arrangement.GetFlowerPosition(flower);
                // Moving the flower by (-60, -60) shifts it more than 40 units; one undo puts it
                // back exactly.
                Drag(IntoTheVase, IntoTheVase + new Vector2(-60, -60));
                Assert.True(Vector2.Distance(placed, Arrangement.GetFlowerPosition(flower)) > 40);
                Click(Editor + "Undo");
                Assert.Equal(placed, Arrangement.GetFlowerPosition(flower));

                // Picked with a tap, the flower grows with two fingers spreading; one undo shrinks it back.
                Host.WorldInput.Tap(() => IntoTheVase);
                Run(60);
                Vector2 scale = Arrangement.GetFlowerScale(flower);
                // With the flower picked, a pinch of 1.6 enlarges its height, and one undo
                // restores the whole scale.
                Host.WorldInput.Pinch(() => new Vector2(540, 1310), 1.6f);
                Run(30);
                Assert.True(Arrangement.GetFlowerScale(flower).y > scale.y);
                Click(Editor + "Undo");
                Assert.Equal(scale, Arrangement.GetFlowerScale(flower));
                Settle();
            }
        }

        [Fact]
        public void AStandTooDearTurnedDownInTheGemOfferIsNotBought()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = ToFlowerShop();
                // Adding 50 minus the current coins leaves exactly 50, half the stand's price, so
                // the gem offer opens.
                player.Resources.IncrementCount("coins", 50 - player.Resources.GetCount("coins"));
                Click(Stands + "Unpurchased");
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("MissingResourcesDialog(Clone)/CloseBtn") != null, Limit));
                // Closing the offer buys nothing: one stand, 50 coins and a stand_2 count of 0
                // remain.
                Click("MissingResourcesDialog(Clone)/CloseBtn");
                Assert.Equal(1, Shop.displayStands.Count);
                Assert.Equal(50, player.Resources.GetCount("coins"));
                Assert.Equal(0, player.Resources.GetCount("stand_2"));
                Settle();
            }
        }
    }
}
