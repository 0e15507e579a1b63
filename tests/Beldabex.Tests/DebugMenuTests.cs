/*
 * Drives the master scene's debug menu in a booted garden by queuing clicks and typing, then
 * running frames and polling for the effects. The effects are checked in the game state, the HUD,
 * the local save and the server's state file. Two helpers read the saved coin count from
 * PlayerPrefs and the player's league score from that state file. Each returns -1 when its value
 * is not there yet, so a RunUntil poll keeps waiting instead of failing. Each fact runs a game
 * server for its own duration and restores the global state it changes in a finally block, so a
 * failed assertion does not leak into later facts.
 */
using System.IO;
using System.Linq;
using Alvotia;
using Alvotia.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Beldabex.Tests
{
    /// <summary>
    /// The debug menu of the master scene, opened in the garden from the start: the player cheats
    /// and the league cheat (J56), and the cinematic menu under it (J57).
    /// </summary>
    public class DebugMenuTests : EngineTest
    {
        /// <summary>
        /// These are full hierarchy paths for GameObject.Find, rooted at the master scene object.
        /// </summary>
        private const string Menu = "BeldabexMasterScene/DebugCanvas/DebugMenu";
        private const string Cinematic = Menu + "/Cinematic";

        /// <summary>The coins in the player's local save (its inventory group, packed).</summary>
        private static int SavedCoins(string playerID)
        {
            // A missing inventory key parses the default "{}", whose data is null.
            SimpleJSON.JSONNode inventory = SimpleJSON.JSON.Parse(PlayerPrefs.GetString(playerID + "_inventory", "{}"));
            if (inventory["data"] == null)
            {
                return -1;
            }
            // The data field holds compressed base64 JSON. Single throws unless there is exactly
            // one coins entry among the resources.
            return SimpleJSON.JSONNode.LoadFromCompressedBase64(inventory["data"])["resources"]["entries"].Childs.Single(e => e["id"].Value == "coins")["count"].AsInt;
        }

        /// <summary>The player's score in the server stand-in's running league, as its state file keeps it.</summary>
        private static int ServerScore(V5Server.Server server, string playerID)
        {
            // The file is read again on every call, so a poll sees each new write.
            using (System.Text.Json.JsonDocument state = System.Text.Json.JsonDocument.Parse(File.ReadAllText(server.StateFile)))
            {
                System.Text.Json.JsonElement score;
                // Only the first tournament is looked at. TryGetProperty yields -1 for a player
                // with no score yet.
                return state.RootElement.GetProperty("Tournaments")[0].GetProperty("Scores").TryGetProperty(playerID, out score) ? score.GetInt32() : -1;
            }
        }

        [Fact]
        public void J56TheDebugMenuAddsCoinsAndALevelSavedAndShownRaisesTheLeagueScoreAndReturnsToLogin()
        {
            using (V5Server.Server server = GameServer.Start(DataPath))
            {
                try
                {
                    Player player = Garden.Boot();
                    // The baselines are read before the cheats, so the checks below are relative
                    // to whatever the boot gave the player.
                    int coins = player.Resources.GetCount("coins");
                    int level = player.Experience.Level;

                    // The queued inputs are applied in order while the 60 frames run. They open
                    // the menu, turn on fast mode, type the prestige 25, open the player panel and
                    // use the two cheats.
                    Input.QueueClick(Menu + "/Buttons/DebugButton");
                    Input.QueueClick(Menu + "/Menu/FastMode");
                    Input.QueueType(Menu + "/Menu/League/Prestige", "25");
                    Input.QueueClick(Menu + "/Menu/PlayerButton");
                    Input.QueueClick(Menu + "/Player/AddCoins");
                    Input.QueueClick(Menu + "/Player/AddLevel");
                    PlayerLoop.RunFrames(60);

                    Assert.True(BeldabexDebug.FastMode);
                    // The cheats add 10 coins and one level.
                    Assert.Equal(coins + 10, player.Resources.GetCount("coins"));
                    Assert.Equal(level + 1, player.Experience.Level);
                    // The HUD's counter counts up to the new value.
                    Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("HUDScene/Canvas/Freemium/Coins/Value").GetComponent<TMPro.TextMeshProUGUI>().text == (coins + 10).ToString(), 300));
                    // Unlike the coin counter, the level label is expected to show the new value
                    // without polling.
                    Assert.Equal((level + 1).ToString(), GameObject.Find("HUDScene/Canvas/Experience/Level").GetComponent<TMPro.TextMeshProUGUI>().text);
                    Assert.Equal("coins: " + (coins + 10), GameObject.Find(Menu + "/Player/Coins").GetComponent<Text>().text);
                    // The save is polled for up to 300 frames rather than checked once.
                    Assert.True(PlayerLoop.RunUntil(() => SavedCoins(player.playerID) == coins + 10, 300), "the coins are saved");
                    // The cheat reads the score from the server (0 after joining) and sets it 25 higher.
                    Assert.True(PlayerLoop.RunUntil(() => ServerScore(server, player.playerID) == 25, 300), "the score is raised on the server");

                    Input.QueueClick(Menu + "/Player/ReturnToLogin");
                    // The return may take up to 1200 frames. Afterwards the garden scene is
                    // inactive, the master scene's debug button is still there, and the player
                    // panel is gone.
                    Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("SplashScene/LoginPanel/GuestButton") != null, 1200), "back at the login");
                    Assert.False(SceneManager.Instance.IsSceneActive("OverWorldScene"));
                    Assert.NotNull(GameObject.Find(Menu + "/Buttons/DebugButton"));
                    Assert.Null(GameObject.Find(Menu + "/Player"));
                }
                finally
                {
                    // FastMode is static, so it is switched back off even when an assertion fails.
                    BeldabexDebug.FastMode = false;
                }
            }
        }

        [Fact]
        public void J57TheCinematicMenuFliesTheCameraThroughTheRecordedPointsAndHidesTheDebugOptions()
        {
            using (GameServer.Start(DataPath))
            {
                try
                {
                    Garden.Boot();
                    Transform cam = Camera.main.transform;
                    // The camera's current x is the position recorded as the first point.
                    float first = cam.position.x;
                    Input.QueueClick(Menu + "/Buttons/DebugButton");
                    Input.QueueClick(Menu + "/Menu/CinematicButton");
                    // Add records the camera's current position as a path point.
                    Input.QueueClick(Cinematic + "/View/Add");
                    // A finger pans the garden to the left, then the second point is recorded.
                    Host.WorldInput.Drag(() => new Vector2(800, 1100), origin => origin + new Vector2(-300, 0), 0);
                    PlayerLoop.RunFrames(120);
                    float second = cam.position.x;
                    // Dragging the finger 300 px to the left moves the camera to a larger x, at
                    // least one unit past the first point.
                    Assert.True(second > first + 1, "the camera moved");
                    Input.QueueClick(Cinematic + "/View/Add");
                    Input.QueueClick(Cinematic + "/View/Play");

                    GameObject view = GameObject.Find(Cinematic + "/View");
                    Assert.True(PlayerLoop.RunUntil(() => !view.activeSelf, 10), "the view hides while the path plays");
                    PlayerLoop.RunFrames(4);
                    // Four frames into playback the camera is strictly between the two points, at
                    // least 0.1 from each, and the menu buttons are hidden.
                    Assert.InRange(cam.position.x, first + 0.1f, second - 0.1f);
                    Assert.Null(GameObject.Find(Menu + "/Buttons"));
                    // When the path ends, the view returns and the camera rests within 0.05 of the
                    // second point, with the back button shown.
                    Assert.True(PlayerLoop.RunUntil(() => view.activeSelf, 60), "the view shows again at the end");
                    Assert.InRange(cam.position.x, second - 0.05f, second + 0.05f);
                    Assert.NotNull(GameObject.Find(Menu + "/Buttons/BackButton"));

                    // Stopped midway (the view shown again first, as Stop is on it), the path plays again.
                    Input.QueueClick(Cinematic + "/View/Play");
                    Assert.True(PlayerLoop.RunUntil(() => !view.activeSelf, 10), "the view hides while the path plays");
                    // Stop is on the view, which Play hides, so ToggleMenu shows the view first.
                    Input.QueueClick(Cinematic + "/ToggleMenu");
                    Input.QueueClick(Cinematic + "/View/Stop");
                    PlayerLoop.RunFrames(3);
                    Assert.True(view.activeSelf, "the view stays shown after a stop");
                    Input.QueueClick(Cinematic + "/View/Play");
                    Assert.True(PlayerLoop.RunUntil(() => !view.activeSelf, 10), "a stopped path plays again");
                    Assert.True(PlayerLoop.RunUntil(() => view.activeSelf, 60), "the view shows again at the end");

                    // Hiding turns its own button clear, closes the menus and hides the shop; again shows the shop.
                    Input.QueueClick(Menu + "/Buttons/HideDebugOptions");
                    PlayerLoop.RunFrames(5);
                    Assert.Null(GameObject.Find(Cinematic));
                    Assert.Null(GameObject.Find("HUDScene/Canvas/Shop"));
                    Assert.Equal(0f, GameObject.Find(Menu + "/Buttons/HideDebugOptions").GetComponent<Image>().color.a);
                    Assert.NotNull(GameObject.Find(Menu + "/Buttons/DebugButton"));
                    Input.QueueClick(Menu + "/Buttons/HideDebugOptions");
                    PlayerLoop.RunFrames(5);
                    Assert.NotNull(GameObject.Find("HUDScene/Canvas/Shop"));
                }
                finally
                {
                    // Shows every toggled object again, so a failure midway does not leave the
                    // shop or the menus hidden for later facts.
                    ToggleObject.ToggleAllOn();
                }
            }
        }
    }
}
