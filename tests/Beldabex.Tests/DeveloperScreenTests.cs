/*
 * Creates developer screens in the engine host, either directly or after a full boot, and drives
 * them with queued input. It checks their visible text, PlayerPrefs and the Unity log. xUnit makes
 * a new instance for each fact, and its constructor starts copying log messages into m_log, so
 * each fact's log checks only see messages logged while that fact runs. BootThen starts the boot,
 * waits until the host reports it done, then creates the requested screens in order, for screens
 * whose code needs the booted services. The screens started without a boot show that they run on
 * their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Beldabex.Tests
{
    /// <summary>
    /// The developer screens started on their own as the start's --screen starts them (the screen
    /// files in host/Screens/ and the shipped prefabs), after the boot where their code needs it.
    /// </summary>
    public class DeveloperScreenTests : EngineTest, IDisposable
    {
        /// <summary>
        /// Holds only the messages, in arrival order; stack traces and log types are dropped.
        /// </summary>
        private readonly List<string> m_log = new List<string>();

        public DeveloperScreenTests()
        {
            Application.logMessageReceived += OnLog;
        }

        private void OnLog(string message, string stackTrace, LogType type)
        {
            m_log.Add(message);
        }

        /// <summary>
        /// The new keyword hides the base Dispose, but because the class lists IDisposable again,
        /// the interface maps to this method and disposal reaches it. The log handler comes off
        /// before the base cleanup runs.
        /// </summary>
        public new void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        private static string Text(string path)
        {
            // Throws when the path is missing or has no Text, which fails the fact at that point.
            return GameObject.Find(path).GetComponent<Text>().text;
        }

        /// <summary>Boots from the master scene, then starts the screens as --boot does.</summary>
        private static void BootThen(params string[] screens)
        {
            Host.Boot.Start();
            // Waits up to 3000 frames; a timeout fails the fact before any screen is created.
            Assert.True(PlayerLoop.RunUntil(Host.DevScreen.BootDone, 3000), "the boot completes");
            foreach (string screen in screens)
            {
                Host.DevScreen.Create(screen);
            }
        }

        [Fact]
        public void J58ConsoleRunsTypedCommandsTheLogViewerFiltersAndTheFpsShows()
        {
            const string input = "ConsoleLandscapeView(Clone)/MainPanel/Input";
            // The key is set beforehand so the clear command can be seen removing it.
            PlayerPrefs.SetInt("peony", 1);
            Host.DevScreen.Create("ConsoleLandscapeView");
            Host.DevScreen.Create("LogTextUI");
            Host.DevScreen.Create("FPSDisplay");
            // The filter is typed before any command, so the filtered view is checked against all
            // the messages that follow.
            Input.QueueType("LogTextUI/Filter", "echo.rose");
            Input.QueueClick("ConsoleLandscapeView(Clone)/LogButton");
            Input.QueueType(input, "help");
            // There are two spaces between the words. The output below expects [rose, tulip], with
            // no empty argument.
            Input.QueueType(input, "echo.rose  tulip");
            Input.QueueType(input, "clear player prefs");
            PlayerLoop.RunFrames(120);

            string output = Text("ConsoleLandscapeView(Clone)/MainPanel/Output");
            Assert.Contains("<color=white>[rose, tulip]</color>", output);
            Assert.Contains("<color=cyan>Clear Player Prefs</color>", output);
            Assert.EndsWith("<color=white>Cleared playerPrefs.</color>", output);
            Assert.False(PlayerPrefs.HasKey("peony"));
            // Only the line containing echo.rose passes the filter; the help command's lines do
            // not.
            string filtered = Text("LogTextUI/Text");
            Assert.Contains("Log: Input: type \"echo.rose  tulip\" into " + input, filtered);
            Assert.DoesNotContain("help", filtered);
            // A single GUI label is drawn, reading 1000 / 60 ≈ 16.7 ms per frame.
            Assert.Equal("16.7 ms (60 fps)", GUI.Labels.Single());
        }

        [Fact]
        public void J59TheSwitcherStoresAGameVersionAndEnvironmentAndTheTestScreenDownloadsTheManifest()
        {
            using (GameServer.Start(DataPath))
            {
                BootThen("ChangeManifestScreen", "InitializeGame");
                Input.QueueType("ChangeManifestScreen/Version", "2.5.0");
                Input.QueueClick("ChangeManifestScreen/Environment");
                // Dropdown item 1 is Production, stored below as environment 1.
                Input.QueueClick("ChangeManifestScreen/Environment/Dropdown List/Item 1: Production");
                Input.QueueClick("ChangeManifestScreen/SetButton");
                Input.QueueClick("InitializeGame/InvalidateButton");
                Input.QueueClick("InitializeGame/DownloadButton");
                // The fact waits up to 600 frames for the manifest check to log its result and
                // report a change.
                Assert.True(PlayerLoop.RunUntil(() => m_log.Any(l => l.StartsWith("Manifest check completed! Changed: True")), 600));

                Assert.Equal("Beldabex", PlayerPrefs.GetString("gameName"));
                Assert.Equal("2.5.0", PlayerPrefs.GetString("gameVersion"));
                Assert.Equal(1, PlayerPrefs.GetInt("environment"));
                Assert.Equal("YOUR_PROD_TOKEN_IOS", PlayerPrefs.GetString("prodtoken"));
                // The double space after "Timestamp:" is part of the expected label.
                Assert.StartsWith("Timestamp:  ", Text("InitializeGame/Timestamp"));
            }
        }

        [Fact]
        public void J60AdButtonsFindNoAdAndTheNetworkListRemembersAToggle()
        {
            using (GameServer.Start(DataPath))
            {
                BootThen("LormeVelAdAPITest", "AdManager", "AdNetworksList");
                Input.QueueClick("AdManager/ShowAdButton");
                Input.QueueClick("AdManager/ShowVideoAdButton");
                Input.QueueClick("AdNetworksList/Content/Item(Clone)");
                PlayerLoop.RunFrames(5);

                // With no ad loaded, the show button reads "Loading Ad...", the video button is
                // disabled, and both presses log that no ad is ready.
                Assert.Equal("Loading Ad...", Text("LormeVelAdAPITest/ShowAdButton/Text"));
                Assert.False(GameObject.Find("LormeVelAdAPITest/ShowVideoAdButton").GetComponent<Button>().enabled);
                Assert.Contains("LormeVelAdAPITest: AdReady - Ad is not ready yet.", m_log);
                Assert.Contains("LormeVelAdAPITest: OnShowVideoAdButtonPressed - Video Ad is not ready yet.", m_log);
                Assert.Equal("mediabrix", Text("AdNetworksList/Content/Item(Clone)/Label"));
                // The default 1 makes a missing key fail, so 0 shows that the click stored the
                // toggle as off.
                Assert.Equal(0, PlayerPrefs.GetInt("adnetworkenabled-mediabrix", 1));
            }
        }

        [Fact]
        public void J61TestComponentsRunOnTheirOwnAndLogTheirResults()
        {
            // These screens run without a boot.
            foreach (string screen in new[] { "EntityManagementTest", "MapLoadTesting", "TestDraggable", "NameGenDemo", "TweenerTest", "TestDataSource" })
            {
                Host.DevScreen.Create(screen);
            }
            // Key chords are queued in order. The fact expects exactly two AddEntity log lines,
            // one for each of the two identical chords.
            Input.QueueKeys(KeyCode.RightControl, KeyCode.Alpha3);
            Input.QueueKeys(KeyCode.RightControl, KeyCode.Alpha3);
            Input.QueueKeys(KeyCode.LeftControl, KeyCode.Alpha6);
            Input.QueueKeys(KeyCode.F1, KeyCode.Alpha4);
            // Dropped at (924, 960), the draggable is expected to end up as a child of DropTarget.
            Input.QueueDrag("TestDraggable/Draggable", new Vector2(924.0f, 960.0f));
            // The list of 50 scrolled up by 300 px (7.5 cells of 40): its 7 cells now show items 7 to 13.
            Input.QueueDrag("TestDataSource/ScrollView/Viewport", new Vector2(0.0f, 300.0f));
            PlayerLoop.RunFrames(400);

            Assert.Equal(2, m_log.Count(l => l.StartsWith("AddEntity: Adding entity")));
            Assert.Contains("ClearEntities: Entities with tag \"friendly\" were cleared. Entities left:", m_log);
            Assert.Contains(m_log, l => l.StartsWith("{\"version\":1,\"regions\":[{\"owned\":true,\"cells\":[{\"x\":0,\"y\":0}"));
            Assert.NotNull(GameObject.Find("TestDraggable/DropTarget/Draggable"));
            // The name generator shows ten lines once its text is trimmed.
            Assert.Equal(10, GameObject.Find("NameGenDemo").GetComponent<Text>().text.Trim().Split('\n').Length);
            Assert.Equal("Tweener ProgressionRatio = 1", Text("TweenerTest/Ratio"));
            // Only the seven visible cells exist, and their indices are exactly 7 to 13.
            Assert.Equal(Enumerable.Range(7, 7), UnityEngine.Object.FindObjectsOfType<TestItemCell>().Select(c => c.index).OrderBy(i => i));
        }

        [Fact]
        public void J61MapLoadTestingsWalkerFindsItsWayToACellTwoStepsAway()
        {
            Host.DevScreen.Create("MapLoadTesting");
            PlayerLoop.RunFrames(3);
            Map map = GameObject.Find("MapLoadTesting/map").GetComponent<Map>();
            CellCtrl from = map.MapCells().Single(c => c.Data.Coord == new Vector2(0, 0));
            CellCtrl to = map.MapCells().Single(c => c.Data.Coord == new Vector2(2, 0));

            // Cells join their diagonal neighbours: one step to (1, 1), one more to (2, 0).
            List<CellCtrl> path = map.GetComponent<MapPathfinding>().FindPath(from, to);
            // The path leaves out the start cell, so it has two entries and the last one is the
            // target.
            Assert.Equal(2, path.Count);
            Assert.Same(to, path[1]);
        }

        [Fact]
        public void J62LegacyScreensListSeedsBuildAnArrangementAndSaveAndLoadTheMap()
        {
            // The platform variable and the data folder are set up before any screen starts. The
            // map builder's file path is pointed into that folder, ending in a slash.
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxEditor");
            Directory.CreateDirectory(DataPath);
            Host.DevScreen.Create("SeedCatalogueCtrl");
            Host.DevScreen.Create("ArrangementScene");
            Serialized.Set(Host.DevScreen.Create("MapBuilder").GetComponent<MapBuilder>(), "m_filePath", DataPath + "/");
            // The clicks run in queue order: sort the catalogue, add to the map, reset it and load
            // it back. The first cell's rose is then dragged to (540, 960).
            Input.QueueClick("SeedCatalogue/SortByFragrance");
            Input.QueueClick("MapBuilder/Buttons/AddToMap");
            Input.QueueClick("MapBuilder/Buttons/Reset");
            Input.QueueClick("MapBuilder/Buttons/Load");
            Input.QueueDrag("ArrangementScene/FlowerScrollView/Cells/Cell0/Anchor/InventoryRedRose(Clone)", new Vector2(540, 960));
            PlayerLoop.RunFrames(20);

            // Sorted by fragrance, the catalogue reads Lilac, Rose, Lily, Tulip.
            Assert.Equal(new[] { "Lilac", "Rose", "Lily", "Tulip" },
                GameObject.Find("SeedCatalogue/View/Content").GetComponentsInChildren<SeedEntryView>().Select(v => v.m_nameTxt.text));
            Assert.Single(GameObject.Find("ArrangementScene/ArrangementRoot").GetComponentsInChildren<Deprecated.Arrangement>());
            // Nine of the flower cells hold a seed, and Continue stays disabled.
            Assert.Equal(9, GameObject.Find("ArrangementScene/FlowerScrollView/Cells").GetComponentsInChildren<Deprecated.ArrangementFlowerCell>().Count(c => c.SeedData != null));
            Assert.False(GameObject.Find("ArrangementScene/ContinueButton").GetComponent<Button>().interactable);
            // A flower dragged out of its cell onto the arrangement stands in one of its nodes.
            Assert.NotNull(GameObject.Find("ArrangementScene/ArrangementRoot").GetComponentInChildren<Deprecated.ArrangementFlower>().transform.parent.GetComponent<Deprecated.ArrangementNode>());
            // After add, reset and load, map.json holds the bench entry and a bench is back in the
            // map.
            Assert.Contains("\"id\":\"bench\"", File.ReadAllText(Path.Combine(DataPath, "map.json")));
            Assert.NotNull(GameObject.Find("MapBuilder/Map/bench(Clone)"));
        }
    }
}
