/*
 * Drives the booted game end to end. Most tests start the in-process server on the test's data
 * folder, boot a new guest to the garden, act through screen touches and UI clicks, and check HUD
 * texts and the player's counts. Touches go through Host.WorldInput at screen points that On and
 * Cell work out; clicks go through Garden.Click. Garden.Restart boots the same player again, to
 * check what the save kept. The sums below rest on a new guest's 200 coins and 15 gems, as these
 * asserts imply. The last test starts one HUD control alone on a player that was never loaded.
 */
using System;
using System.Linq;
using Alvotia;
using Alvotia.SceneManagement;
using UnityEngine;
using Xunit;
using static Beldabex.Tests.Garden;

namespace Beldabex.Tests
{
    /// <summary>
    /// The garden's HUD and what it opens, from the start: counters, store and settings (J13), the
    /// camera (J14), decorations (J15), the shop (J18), recipes (J19) and the connection-loss dialog
    /// (J11); then the rules those jobs rest on.
    /// </summary>
    public class GardenHudTests : EngineTest
    {
        private const string Shop = "HUDScene/Canvas/Shop";
        private const string VanityTab = Shop + "/Background/Tab1";
        private const string VanityCells = Shop + "/Subshops/Vanity/View/Scroll/Viewport/Content";
        private const string Bench = "OverWorldScene/Map/bench(Clone)";
        private const string Gnome = "OverWorldScene/Map/gnome_statue(Clone)";
        private const string Planter = "OverWorldScene/Map/pltr_red(Clone)";
        private const string Widget = "EditWidget(Clone)/Options/";

        private static Vector2 On(string path)
        {
            return Host.WorldInput.ScreenPoint(GameObject.Find(path));
        }

        private static Vector2 Cell(float x, float y)
        {
            // Turns map cell (x, y) into a screen point. MapCtrl turns the cartesian cell into its
            // isographic world position, and the main camera projects that onto the screen as the
            // camera stands when this runs.
            return Camera.main.WorldToScreenPoint(MapCtrl.CartesianToIsographicCoord(new Vector2(x, y)));
        }

        /// <summary>The host's drag: a finger down, held a number of frames, moved over 12 frames to where `to` says and lifted there.</summary>
        private static void Touch(Vector2 from, int hold, Func<Vector2> to, int after = 30)
        {
            // The target is a function, so it is worked out during the drag, after any pan the
            // touch has caused. The origin the host passes in is not used.
            Host.WorldInput.Drag(() => from, origin => to(), hold);
            // The frames cover the hold, then 14 more for the 12-frame move and two beyond it,
            // then `after` for whatever the drop starts.
            PlayerLoop.RunFrames(hold + 14 + after);
        }

        /// <summary>Taps the planter until its seed widget shows (a tap that only ends the world's navigation gives way to the next).</summary>
        private static void OpenSeeds()
        {
            for (int i = 0; i < 3 && GameObject.Find("FanWidgetSelectable(Clone)/peony(Clone)") == null; ++i)
            {
                Garden.Tap(Planter);
            }
        }

        private static void LongPress(string path)
        {
            Vector2 at = On(path);
            // Holding still for 90 frames lifts a placed object into editing and shows the edit
            // widget.
            Touch(at, 90, () => at);
        }

        /// <summary>Opens the shop on its decorations tab.</summary>
        private static void OpenDecorations()
        {
            Click(Shop + "/OpenButton");
            Click(VanityTab);
            Assert.Equal("DECORATIONS", GameObject.Find(Shop + "/Title").GetComponent<TMPro.TextMeshProUGUI>().text);
        }

        /// <summary>Drags a decoration out of its shop cell onto the garden and lets go.</summary>
        private static void DragOutOfShop(string item, Vector2 to)
        {
            // The shop cell's transform position is the drag's starting point. A hold of 0 starts
            // the move at once.
            Vector2 cell = GameObject.Find(VanityCells + "/ShopItemCell(Clone)/DropTarget/SelectableRoot/ShopSelectable(Clone)/" + item + "(Clone)").transform.position;
            Touch(cell, 0, () => to);
        }

        private static MapEditableCtrl[] Benches()
        {
            // Every MapEditableCtrl in the scene whose EntityID is bench.
            return UnityEngine.Object.FindObjectsOfType<MapEditableCtrl>().Where(e => e.EntityID == "bench").ToArray();
        }

        [Fact]
        public void TheHudShowsTheSavedPlayersCountersAndOpensTheStoreAndSettings()
        {
            // The server is disposed at the block's end; Restart inside the block keeps its data
            // folder.
            using (GameServer.Start(DataPath))
            {
                Garden.Boot(true);
                // Adds 25 coins before the restart. The HUD shows 225 afterwards, so the count
                // came back from the save.
                PlayerManager.Instance.LocalPlayer.Resources.IncrementCount("coins", 25);
                Player player = Garden.Restart();
                // Frames for the restarted HUD to take up the loaded counts.
                PlayerLoop.RunFrames(90);

                Assert.Equal(player.Resources.GetCount("coins").ToString(), Garden.Text("HUDScene/Canvas/Freemium/Coins/Value"));
                Assert.Equal("225", Garden.Text("HUDScene/Canvas/Freemium/Coins/Value"));
                Assert.Equal(player.Resources.GetCount("gems").ToString(), Garden.Text("HUDScene/Canvas/Freemium/Gems/Value"));
                Assert.Equal(player.Resources.GetCount("keys").ToString(), Garden.Text("HUDScene/Canvas/Keys/Value"));
                Assert.Equal(player.Experience.Level.ToString(), Garden.Text("HUDScene/Canvas/Experience/Level"));
                // A new player at the start of a level: 0 of the 30 experience points the level
                // needs.
                Assert.Equal("0 / 30", Garden.Text("HUDScene/Canvas/Experience/Xp"));

                Click("HUDScene/Canvas/Settings");
                Assert.Equal("Music - On", Garden.Text("SettingsDlg(Clone)/Settings/MusicBtn/Text"));
                Click("SettingsDlg(Clone)/Settings/MusicBtn");
                Assert.Equal("Music - Off", Garden.Text("SettingsDlg(Clone)/Settings/MusicBtn/Text"));
                // The toggle writes through to the player's settings, not just to the label.
                Assert.False(player.Settings.GetBoolean("music", true));
                Click("SettingsDlg(Clone)/CloseBtn");

                // A tap on the gems opens their store; a real-money package fails unpaid, and the
                // game says so.
                Click("HUDScene/Canvas/Freemium/Gems");
                Assert.Equal("Gems", Garden.Text("StoreFront(Clone)/Title"));
                Click("StoreFront(Clone)/Packages/StorePackage(Clone)");
                Assert.Equal("Connection Error", Garden.Text("Canvas/DefaultLayer/BeldabexGenericDlgUD(Clone)/SubTitle"));
                // The failed package leaves the 15 gems as they were.
                Assert.Equal(15, player.Resources.GetCount("gems"));
            }
        }

        [Fact]
        public void ADragPansAndAPinchZoomsTheCameraWithinTheConfiguredBounds()
        {
            using (GameServer.Start(DataPath))
            {
                Garden.Boot(true);
                Transform camera = Camera.main.transform;
                // The camera starts centred on the world origin.
                Assert.Equal(Vector2.zero, (Vector2)camera.position);

                // The finger goes right and down over open ground: the garden follows it, so the
                // camera goes left and up.
                Touch(new Vector2(100, 1700), 0, () => new Vector2(200, 1625), 180);
                Assert.True(camera.position.x < -0.5f && camera.position.y > 0.5f, "the camera pans: " + camera.position);

                // A long drag stops where the view's edge meets the world bounds (bounds_0 of the
                // config: x -10..10, y -8..8; the view is 5 high and 5 * 1080 / 1920 wide).
                Touch(new Vector2(100, 1700), 0, () => new Vector2(1000, 200), 300);
                // The clamp traced: x = -10 + 2.8125 = -7.1875 and y = 8 - 5 = 3, each compared to
                // two decimal places.
                Assert.Equal(-10.0f + 5.0f * 1080 / 1920, camera.position.x, 2);
                Assert.Equal(8.0f - 5.0f, camera.position.y, 2);

                // Two fingers spreading zoom in, closing zoom out, each no further than the config's
                // minZoom 3 and maxZoom 9 once the fingers lift.
                Host.WorldInput.Pinch(() => new Vector2(540, 960), 2);
                PlayerLoop.RunFrames(120);
                // A factor of 2 spreads the fingers and 0.3 closes them. The zoom sets the
                // orthographic size, where smaller is closer, so zooming in ends at 3 and zooming
                // out at 9.
                Assert.Equal(3.0f, Camera.main.orthographicSize, 2);
                Host.WorldInput.Pinch(() => new Vector2(540, 960), 0.3f);
                PlayerLoop.RunFrames(120);
                Assert.Equal(9.0f, Camera.main.orthographicSize, 2);
            }
        }

        [Fact]
        public void DecorationsAreMovedBoughtAndStoredAndTheMapIsKept()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot(true);

                // Lifted onto the statue's cells: blocked (its footprint shows red), so confirm does
                // nothing and cancel puts it back.
                MapEditableCtrl bench = GameObject.Find(Bench).GetComponent<MapEditableCtrl>();
                Vector3 home = bench.transform.position;
                // After a 90-frame hold the bench is lifted, then dragged onto cell (7, 1), which
                // the statue covers.
                Touch(On(Bench), 90, () => Cell(7, 1));
                Assert.True(bench.IsEditingMap && bench.IsBlocked);
                Assert.Contains(bench.GetComponentsInChildren<FootprintCellView>(), v => !v.IsOpen);
                // Confirm is disabled while the bench is blocked, and clicking it leaves the bench
                // still in editing.
                Assert.False(GameObject.Find(Widget + "Confirm").GetComponent<UnityEngine.UI.Button>().interactable);
                Click(Widget + "Confirm");
                Assert.True(bench.IsEditingMap);
                Click(Widget + "Cancel");
                // Cancel puts the bench back where it stood.
                Assert.Equal((Vector2)home, (Vector2)bench.transform.position);

                // Lifted onto a free cell and confirmed.
                Touch(On(Bench), 90, () => Cell(-16, -8));
                Click(Widget + "Confirm");
                Assert.False(bench.IsEditingMap);
                // The bench dropped on cell (-16, -8) settles at world position (-2, -3), which
                // the restart below must keep.
                Assert.Equal(new Vector2(-2, -3), (Vector2)bench.transform.position);

                // One bought from the shop: coins taken, experience given.
                OpenDecorations();
                DragOutOfShop("bench", new Vector2(800, 1500));
                Click(Widget + "Confirm");
                Assert.Equal(2, Benches().Length);
                // 200 coins less the bench's price leaves 170, so a bench costs 30.
                Assert.Equal(170, player.Resources.GetCount("coins"));
                Assert.True(player.Experience.Experience > 0);
                // Where the bought bench stands, kept for the check after the restart.
                Vector2 bought = Benches().Single(b => b != bench).transform.position;

                // The statue goes into storage.
                LongPress(Gnome);
                Click(Widget + "Storage");
                Assert.True(GameObject.Find(Gnome) == null);
                // Storing the statue leaves one gnome_statue held, read through GetMin.
                Assert.Equal(1, player.Resources.GetMin("gnome_statue"));

                Garden.Restart();
                // Both sides are sorted by x, so the order FindObjectsOfType returns does not
                // matter.
                Assert.Equal(new[] { new Vector2(-2, -3), bought }.OrderBy(v => v.x), Benches().Select(b => (Vector2)b.transform.position).OrderBy(v => v.x));
                // The stored statue stays off the map after the restart.
                Assert.True(GameObject.Find(Gnome) == null);
            }
        }

        [Fact]
        public void APlanterFromThePlantersTabIsConfirmedBoughtAndSavedAndAPlacedOneMoves()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot(true);
                // Thirty frames let the shop open. It opens on the planters tab, so the red
                // planter's cell is there to drag.
                Click(Shop + "/OpenButton", 30);
                Vector2 cell = GameObject.Find(Shop + "/Subshops/Cultivation/View/Scroll/Viewport/Content/ShopItemCell(Clone)/DropTarget/SelectableRoot/ShopSelectable(Clone)/pltr_red(Clone)").transform.position;
                Touch(cell, 0, () => new Vector2(800, 1500));
                Click(Widget + "Confirm");
                // 200 coins less 20 for the planter.
                Assert.Equal(180, player.Resources.GetCount("coins"));

                // The first planter is lifted onto a free cell and confirmed there.
                PlanterCtrl first = GameObject.Find(Planter).GetComponent<PlanterCtrl>();
                Touch(On(Planter), 90, () => Cell(-6, -2));
                Click(Widget + "Confirm");
                // Find picks one of the two red planters; the one it picked now stands at world
                // position (-1, -1).
                Assert.Equal(new Vector2(-1, -1), (Vector2)first.transform.position);

                Garden.Restart();
                // The restart brings back both planters, with the moved one still at (-1, -1).
                Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<PlanterCtrl>().Length);
                Assert.Contains(UnityEngine.Object.FindObjectsOfType<PlanterCtrl>(), p => (Vector2)p.transform.position == new Vector2(-1, -1));
            }
        }

        [Fact]
        public void TheShopOpensItsTabsSwitchAndANewItemsBadgeIsCleared()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot(true);
                // A decoration the player never had goes into storage: it is new in the shop.
                LongPress(Gnome);
                Click(Widget + "Storage");
                Assert.True(player.ItemAquisitionData.ContainsNewItem(ItemAquisitionData.NewItemLocation.VanityShop));

                Click(Shop + "/OpenButton");
                Assert.Equal("PLANTERS", Garden.Text(Shop + "/Title"));
                // Before the decorations tab is opened, badges show on both the shop button and
                // that tab.
                Assert.True(GameObject.Find(Shop + "/OpenButton/Toast") != null, "the shop button shows the badge");
                Assert.True(GameObject.Find(VanityTab + "/Toast") != null, "the decorations tab shows the badge");

                Click(VanityTab);
                Assert.Equal("DECORATIONS", Garden.Text(Shop + "/Title"));
                MapEntityShopItemView gnome = GameObject.Find(VanityCells).GetComponentsInChildren<MapEntityShopItemView>().Single(c => c.Name.text == "Gnome Statue");
                // Opening the tab shows the item's own new label and its stored count. It also
                // clears the new-item flag and the shop button's badge.
                Assert.True(gnome.m_toastLabel.activeSelf, "the item shows as new once");
                Assert.Equal("STORED: 1", gnome.m_storedCount.text);
                Assert.False(player.ItemAquisitionData.ContainsNewItem(ItemAquisitionData.NewItemLocation.VanityShop));
                Assert.True(GameObject.Find(Shop + "/OpenButton/Toast") == null, "the shop's badge is cleared");

                Click(Shop + "/Background/Tab0");
                Assert.Equal("PLANTERS", Garden.Text(Shop + "/Title"));
                // Back on the planters tab, the decorations tab's badge is gone too.
                Assert.True(GameObject.Find(Shop + "/Background/Tab1/Toast") == null, "the tab's badge is cleared");

                // It stays cleared at the next start.
                Garden.Restart();
                Click(Shop + "/OpenButton");
                Assert.True(GameObject.Find(Shop + "/Background/Tab1/Toast") == null && GameObject.Find(Shop + "/OpenButton/Toast") == null);
            }
        }

        [Fact]
        public void ARecipeIsBoughtIntoTheGreenhouseForItsCoins()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot(true);
                // 100 added to 200 gives the wallet's 300. The peony recipe costs 250, which
                // leaves 50.
                player.Resources.IncrementCount("coins", 100);
                Assert.False(player.Greenhouse.Contains("peony"));

                // OpenSeeds taps the planter again until the seed fan shows the peony.
                OpenSeeds();
                Garden.Tap("FanWidgetSelectable(Clone)/peony(Clone)");
                Assert.Equal("250", Garden.Text("PurchaseRecipeDlg(Clone)/Buttons/PurchaseBtn/Cost"));
                Assert.Equal("300", Garden.Text("PurchaseRecipeDlg(Clone)/Wallet/Amount"));
                Click("PurchaseRecipeDlg(Clone)/Buttons/PurchaseBtn");

                Assert.Equal(50, player.Resources.GetCount("coins"));
                Assert.True(player.Greenhouse["peony"].Data.IsPurchased);
                // With enough coins, no missing-resources dialog opens.
                Assert.True(GameObject.Find("MissingResourcesDialog(Clone)") == null);
            }
        }

        [Fact]
        public void PlayGoesOnAfterTheConnectionIsLostAndBack()
        {
            // Not in a using block: the test stops this server itself, then starts another on the
            // same data folder.
            V5Server.Server server = GameServer.Start(DataPath);
            Player player = Garden.Boot(true);
            const string Ok = "BeldabexGenericDlgUD(Clone)/Confirm/OkBtn";

            // The servers go away; the next remote save finds no connection.
            server.Stop();
            // Marking the inventory as changed gives the forced save something to send to the
            // stopped server.
            player.MarkComponentDirty(Player.PlayerComponent.Inventory);
            player.ForceSave();
            // Allows up to 1200 frames for the failed remote save to bring up the dialog.
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Ok) != null, 1200), "the connection-lost dialog shows");
            Assert.Equal("Internet Connection Lost", Garden.Text("BeldabexGenericDlgUD(Clone)/SubTitle"));

            // OK while still offline: the same message again.
            Click(Ok, 10);
            Assert.True(GameObject.Find(Ok) != null, "the dialog shows again");

            // With newProcess false the game's statics are left as they are, so the running
            // session and its waiting save carry on against the new server.
            using (V5Server.Server again = GameServer.Start(DataPath, false))
            {
                // Back online and OK: the save that waited goes through to the servers.
                bool saved = false;
                player.SaveCompletedEvent += p => saved = true;
                // The state file's write time before the retry; a later time afterwards shows the
                // servers stored the save.
                DateTime before = System.IO.File.GetLastWriteTimeUtc(again.StateFile);
                Click(Ok, 10);
                Assert.True(PlayerLoop.RunUntil(() => saved, 6000), "the save goes on");
                Assert.True(GameObject.Find(Ok) == null);
                Assert.True(System.IO.File.GetLastWriteTimeUtc(again.StateFile) > before, "the servers have it");
            }
        }

        [Fact]
        public void ADecorationBoughtWithTooFewCoinsOpensTheTopUpAndCancellingTakesItBack()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot(true);
                // Takes the player down to 10 coins. The bench's 30 leaves 20 missing, the amount
                // the top-up dialog shows.
                player.Resources.IncrementCount("coins", -190);
                OpenDecorations();
                DragOutOfShop("bench", new Vector2(800, 1500));
                Click(Widget + "Confirm");

                Assert.Equal("20", Garden.Text("MissingResourcesDialog(Clone)/Items/MissingElementCell(Clone)/Amount"));
                Click("MissingResourcesDialog(Clone)/CloseBtn");
                Click(Widget + "Cancel");
                // Closing the dialog and cancelling leaves one bench, and neither coins nor gems
                // are charged.
                Assert.Single(Benches());
                Assert.Equal(10, player.Resources.GetCount("coins"));
                Assert.Equal(15, player.Resources.GetCount("gems"));
            }
        }

        [Fact]
        public void ADecorationTakenOutOfStorageIsPlacedFree()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = Garden.Boot(true);
                LongPress(Gnome);
                Click(Widget + "Storage");
                Assert.True(GameObject.Find(Gnome) == null);

                // The statue (5 gems new) comes back out of storage.
                OpenDecorations();
                // The drop point is world position (1.5, 1) projected to the screen.
                DragOutOfShop("gnome_statue", Camera.main.WorldToScreenPoint(new Vector2(1.5f, 1)));
                Click(Widget + "Confirm");
                Assert.True(GameObject.Find(Gnome) != null);
                // The gems stay at 15 and GetMin goes back to 0: the stored statue is placed, not
                // bought.
                Assert.Equal(15, player.Resources.GetCount("gems"));
                Assert.Equal(0, player.Resources.GetMin("gnome_statue"));
            }
        }

        [Fact]
        public void TheXpCounterStartsWithoutErrorBeforeThePlayersExperienceIsLoaded()
        {
            // The local player is made but never loaded, so its experience is not loaded when the
            // control starts.
            PlayerManager players = new GameObject("PlayerManager").AddComponent<PlayerManager>();
            players.LocalPlayer = PlayerPrefab.Create(players.transform);
            string error = null;
            // Catches exceptions whose stack trace passes through PlayerXpCtrl.
            Application.LogCallback log = (text, trace, type) => { if (type == LogType.Exception && trace.Contains("PlayerXpCtrl")) error = text; };
            Application.logMessageReceived += log;
            new GameObject("Experience").AddComponent<PlayerXpCtrl>();
            // One frame runs the new control's start.
            PlayerLoop.RunFrame();
            // Unsubscribed before the assert, so the handler does not outlive this test.
            Application.logMessageReceived -= log;

            Assert.Null(error);
        }
    }
}
