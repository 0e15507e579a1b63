/*
 * Drives the game through boot, the garden, the league leaderboard, a rival's garden, settings,
 * audio and the back key against a local game server, and then checks league data, leaderboard
 * places and tab switching directly. Each server test boots one or more players through
 * BootToGarden, which resets the player loop and the server process and points persistent data at
 * a folder per name, so booting "me" again reloads what was saved. Unity log messages collect in
 * m_log from construction until disposal, so tests can assert on audio, URL and platform calls the
 * engine logs. EndTheWeek stops and restarts the server, so callers must keep the server it
 * returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Alvotia;
using Alvotia.SceneManagement;
using TMPro;
using UnityEngine;
using Xunit;
using static Beldabex.Tests.Garden;

namespace Beldabex.Tests
{
    /// <summary>
    /// The league, its leaderboard and rewards (J39), a visit to a rival's garden (J40), settings
    /// (J42), music and sound (J43) and the back key (J12), from the start; then the rules they
    /// rest on.
    /// </summary>
    public class MetaTests : EngineTest, IDisposable
    {
        /// <summary>
        /// Scene paths for GameObject.Find; instantiated prefabs carry the "(Clone)" suffix, so the
        /// paths must include it.
        /// </summary>
        private const string Leaderboard = "Canvas/DefaultLayer/PrestigeDlg(Clone)";
        private const string Rewards = "Canvas/DefaultLayer/PrestigeChallengeRewardsDlg(Clone)";
        private const string Settings = "Canvas/DefaultLayer/SettingsDlg(Clone)";
        private const string Generic = "Canvas/DefaultLayer/BeldabexGenericDlgUD(Clone)";
        /// <summary>
        /// The rank cell path carries no row index, so it matches whichever rank cell
        /// GameObject.Find returns first.
        /// </summary>
        private const string Visit = Leaderboard + "/Players/Viewport/Content/PrestigeRankCell(Clone)/Player/Visit/VisitBtn";
        private const string Rock = "OverWorldScene/Map/obstcl_rock(Clone)";

        /// <summary>
        /// Every log message's text in arrival order; tests search all of it, take the last match,
        /// or skip to a saved count to see only later messages.
        /// </summary>
        private readonly List<string> m_log = new List<string>();

        public MetaTests()
        {
            // Subscribing in the constructor means each test, on its own instance, collects only
            // the messages logged from its start.
            Application.logMessageReceived += OnLog;
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            m_log.Add(condition);
        }

        /// <summary>
        /// Explicit implementation, so the plain Dispose() call below cannot reach this method and
        /// runs the inherited test cleanup instead.
        /// </summary>
        void IDisposable.Dispose()
        {
            // Unsubscribe before the base cleanup so no later log message lands in this instance's
            // list.
            Application.logMessageReceived -= OnLog;
            Dispose();
        }

        /// <summary>
        /// Boots a player of its own data folder (a new guest, or the one saved there) with the
        /// tutorials off, until the garden and its HUD are up.
        /// </summary>
        private Player BootToGarden(string who, bool newGuest)
        {
            // Both resets let a second boot within one test start from a clean loop and server
            // process, as a fresh launch would.
            PlayerLoop.Reset();
            GameServer.ResetProcess();
            // Persistent data per name: "rival" and "me" are separate saves, and booting the same
            // name again without a new guest loads its save.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(DataPath, who));
            Host.Boot.Start();
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("SplashScene/DisableTutorials") != null, 3000));
            // The tutorials are switched off before login so the garden comes up without tutorial
            // steps.
            Input.QueueClick("SplashScene/DisableTutorials");
            if (newGuest)
            {
                // Only a new guest presses the guest button; an existing save logs in on its own.
                Input.QueueClick("SplashScene/LoginPanel/GuestButton");
            }
            // The garden counts as up only when the scene is active and both the HUD's prestige
            // button and the rock exist, because later steps tap them.
            Assert.True(PlayerLoop.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.IsSceneActive("OverWorldScene")
                && GameObject.Find("HUDScene/Canvas/Prestige") != null && GameObject.Find(Rock) != null, 3000), "the garden shows");
            // Extra frames let the garden finish settling before the caller acts.
            PlayerLoop.RunFrames(60);
            return PlayerManager.Instance.LocalPlayer;
        }

        /// <summary>A finger's tap on a world object, or on a point of the map, through the main camera.</summary>
        private static void Tap(Func<Vector3> world)
        {
            // The screen point is computed at tap time from the world position, so an object that
            // moved since the call is still hit.
            Host.WorldInput.Tap(() => Camera.main.WorldToScreenPoint(world()));
            PlayerLoop.RunFrames(20);
        }

        private static string Text(string path)
        {
            // A path that is not found yields null from Find, and GetComponent on it throws, so
            // the failure surfaces at the missing path.
            return GameObject.Find(path).GetComponent<TMP_Text>().text;
        }

        /// <summary>Prestige through the debug menu's league field, until the server has the new score.</summary>
        private static void EarnPrestige(Player player, string typed, int expected)
        {
            // The debug menu's league field is the route for prestige here; the back button below
            // commits the typed value.
            Click("DebugCanvas/DebugMenu/Buttons/DebugButton", 2);
            Input.QueueType("DebugCanvas/DebugMenu/Menu/League/Prestige", typed);
            Input.QueueClick("DebugCanvas/DebugMenu/Buttons/BackButton");
            // expected is the player's total on the server's leaderboard, not the amount typed: 5
            // then "4" waits for 9, and "lots" waits for the unchanged total.
            Assert.True(PlayerLoop.RunUntil(() => player.PrestigeLeague.ActiveTournament.Leaderboard.Scores[player.playerID] == expected, 1500), "the score is posted");
        }

        /// <summary>The leaderboard's player rows as "rank name score", top to bottom.</summary>
        private static string[] Rows()
        {
            // Reads one label under a row's Player child; every row must have Rank, Name and Score
            // labels.
            Func<Transform, string, string> text = (row, label) => row.Find("Player/" + label).GetComponent<TMP_Text>().text;
            // Rows whose Player child is inactive are skipped, and rows sort by descending local
            // y, which puts the top row first, e.g. "1. Local Garden 25" before "2. Local Garden
            // 12".
            return UnityEngine.Object.FindObjectsOfType<PrestigeRankView>()
                .Select(r => r.transform)
                .Where(r => r.gameObject.activeInHierarchy && r.Find("Player").gameObject.activeSelf)
                .OrderByDescending(r => r.localPosition.y)
                .Select(r => text(r, "Rank") + " " + text(r, "Name") + " " + text(r, "Score"))
                .ToArray();
        }

        private static void OpenLeaderboard()
        {
            // The prestige button on the HUD opens the leaderboard; the wait is for its player
            // list, not just the dialog.
            Click("HUDScene/Canvas/Prestige", 2);
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Leaderboard + "/Players") != null, 1500), "the leaderboard lists the league");
            // A few frames let the list fill its rows before Rows reads them.
            PlayerLoop.RunFrames(5);
        }

        /// <summary>
        /// The week is over: after the game has saved (a few seconds), the server's running
        /// tournaments end (its state file, with the server stopped).
        /// </summary>
        private V5Server.Server EndTheWeek(V5Server.Server server)
        {
            // Frames for the game to save to the server before its state file is edited.
            PlayerLoop.RunFrames(200);
            // The path is read before Stop, and the file is edited only with the server stopped so
            // the server does not write over the edit.
            string file = server.StateFile;
            server.Stop();
            JsonObject state = JsonNode.Parse(File.ReadAllText(file)).AsObject();
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            foreach (JsonNode t in state["Tournaments"].AsArray())
            {
                // Every tournament ends a minute before now in Unix seconds, so on restart the
                // server finds each one past its end.
                t["End"] = now - 60;
            }
            File.WriteAllText(file, state.ToJsonString());
            // The restarted server is a new object; the caller must replace its reference, or it
            // would dispose the stopped one.
            return GameServer.Start(DataPath, false);
        }

        [Fact]
        public void TheLeagueListsTheServersPlayersAndTheEndedWeekPaysTheBracketRewards()
        {
            // Not in a using block because EndTheWeek replaces the server; the finally disposes
            // whichever server is current.
            V5Server.Server server = GameServer.Start(DataPath);
            try
            {
                // The rival posts 12 first and the local player posts 25, giving a two-player
                // league with a known order.
                Player rival = BootToGarden("rival", true);
                EarnPrestige(rival, "12", 12);
                Player player = BootToGarden("me", true);
                EarnPrestige(player, "25", 25);
                // A mistake: letters in the prestige field add nothing.
                EarnPrestige(player, "lots", 25);

                OpenLeaderboard();
                Assert.Equal("Sprout League", Text(Leaderboard + "/Title"));
                // Both players show the default garden name; ranks follow score, 25 above 12.
                Assert.Equal(new[] { "1. Local Garden 25", "2. Local Garden 12" }, Rows());
                // Gold pays 10 gems and 5 tokens (keys on the row), as league_configs gives them.
                Assert.Equal("10", Text(Leaderboard + "/Players/Viewport/Content/PrestigeRankCell(Clone)/Bracket/Gems"));
                Click(Leaderboard + "/CloseBtn");

                // Ending the week while the player is booted lets the next boot find the ended
                // tournament graded.
                server = EndTheWeek(server);
                player = BootToGarden("me", false);
                // Balances taken right after the reboot, before the rewards are paid, so the
                // checks below see the reward as a difference.
                int gems = player.Resources.GetCount("gems");
                int tokens = player.Resources.GetCount("tokens");
                // Pending reward ids appearing means the ended week was graded for this player.
                Assert.True(PlayerLoop.RunUntil(() => { List<int> ids; player.PrestigeLeague.GetPendingRewardIDs(out ids); return ids.Count > 0; }, 1500), "the ended week is graded");
                // Right after boot the rewards do not show yet; the taps below return the player
                // to roaming the garden.
                Assert.Null(GameObject.Find(Rewards));
                // Back to roaming the garden (a tap on the rock, then on the ground), the rewards show.
                Tap(() => GameObject.Find(Rock).transform.position);
                Tap(() => Vector3.zero);
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(Rewards) != null, 600), "the rewards show");
                Assert.Equal("1.", Text(Rewards + "/Result/Position"));
                Assert.Equal("25", Text(Rewards + "/Result/Score"));
                // The gems and tokens are already added while the dialog shows, before Collect is
                // pressed.
                Assert.Equal(gems + 10, player.Resources.GetCount("gems"));
                Assert.Equal(tokens + 5, player.Resources.GetCount("tokens"));
                Click(Rewards + "/CollectBtn");
                Assert.Null(GameObject.Find(Rewards));
                // The next week is joined.
                Assert.NotEqual("1", player.PrestigeLeague.ActiveTournament.ID);
            }
            finally
            {
                server.Dispose();
            }
        }

        [Fact]
        public void ARivalsGardenIsVisitedFromTheLeaderboardReadOnlyAndHomeReturns()
        {
            using (V5Server.Server server = GameServer.Start(DataPath))
            {
                Player rival = BootToGarden("rival", true);
                EarnPrestige(rival, "12", 12);
                // The rival's garden has a name in its profile (what renaming it saves).
                rival.Settings.SetTag("garden_name", "Rose Court");
                rival.ForceSave();
                Assert.True(PlayerLoop.RunUntil(() => File.ReadAllText(server.StateFile).Contains("Rose Court"), 1500), "the name is saved on the server");
                string rivalID = rival.playerID;
                Player player = BootToGarden("me", true);
                // The local board's first order, kept to show the visit leaves the player's own
                // board unchanged.
                string order = player.OrderBoard.GetOrderData(0).m_title;

                OpenLeaderboard();
                // No prestige yet: no place ("-"), after the ranked rival.
                Assert.Equal(new[] { "1. Rose Court 12", "- Local Garden 0" }, Rows());
                Click(Visit, 2);
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("HUDScene/Canvas/Visitor/HomeBtn") != null, 3000), "the visitor HUD shows");
                PlayerLoop.RunFrames(60);

                // During a visit CurrentPlayer is the visited, non-local player, while the local
                // player object stays as it was.
                Player visited = PlayerManager.Instance.CurrentPlayer;
                Assert.Equal(rivalID, visited.playerID);
                Assert.False(visited.isLocal);
                Assert.Equal("Rose Court", Text("HUDScene/Canvas/Visitor/Garden/Name"));
                // The shop and experience HUD are absent in visitor mode.
                Assert.Null(GameObject.Find("HUDScene/Canvas/Shop"));
                Assert.Null(GameObject.Find("HUDScene/Canvas/Experience"));
                // A mistake: the rival's rock offers no tools, as only the garden's owner may clear it.
                Tap(() => GameObject.Find(Rock).transform.position);
                Assert.Null(GameObject.Find("OverWorldScene/Canvas/ToolShopWidget(Clone)"));
                // The rival's order board, previewed.
                Click("HUDScene/Canvas/Visitor/Garden/OrdersBtn");
                string note = "Canvas/ObjectLayer/Active/OrderBoardDialog(Clone)/Notes/Slot0/OrderNote(Clone)/Root/Details/Title";
                // The order board shows the visited player's first order.
                Assert.Equal(visited.OrderBoard.GetOrderData(0).m_title, Text(note));
                Click("Canvas/ObjectLayer/Active/OrderBoardDialog(Clone)/CloseBtn");

                // Home returns CurrentPlayer to the same local player object, with the visitor HUD
                // gone.
                Click("HUDScene/Canvas/Visitor/HomeBtn", 2);
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("HUDScene/Canvas/Shop") != null, 3000), "home shows");
                Assert.Same(player, PlayerManager.Instance.CurrentPlayer);
                Assert.Null(GameObject.Find("HUDScene/Canvas/Visitor/HomeBtn"));
                Assert.Equal(order, player.OrderBoard.GetOrderData(0).m_title);
            }
        }

        [Fact]
        public void SettingsTurnMusicAndSoundOffForGoodShowTheVersionAndIDAndFacebookAnswersCancelled()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = BootToGarden("me", true);
                Click("HUDScene/Canvas/Settings", 5);
                // The settings page shows the application version and the player's ID with fixed
                // prefixes.
                Assert.Equal("Version: " + Application.version, Text(Settings + "/Settings/Version"));
                Assert.Equal("Player ID: " + player.playerID, Text(Settings + "/Settings/PlayerID"));
                Assert.Equal("Music - On", Text(Settings + "/Settings/MusicBtn/Text"));

                Click(Settings + "/Settings/MusicBtn");
                Click(Settings + "/Settings/SoundBtn");
                Assert.Equal("Music - Off", Text(Settings + "/Settings/MusicBtn/Text"));
                Assert.Equal("Sound - Off", Text(Settings + "/Settings/SoundBtn/Text"));
                // GetBoolean defaults to true here, so false means the setting was saved as off.
                Assert.False(player.Settings.GetBoolean("music", true));
                Assert.False(player.Settings.GetBoolean("sfx", true));
                // The audio settings handler turns the mixer's channels down.
                Assert.Equal("AudioMixer MasterMixer: sfx_volume = -80", m_log.Last(l => l.Contains("_volume")));
                Assert.Contains("AudioMixer MasterMixer: music_volume = -80", m_log);

                // A mistake: Connect, then No; then Connect and Yes: the Facebook stand-in answers cancelled.
                Click(Settings + "/Settings/MoreBtn");
                Click(Settings + "/ExtraOptions/FacebookBtn");
                Assert.Equal("Facebook", Text(Generic + "/Title"));
                Click(Generic + "/YesNo/NoBtn");
                Click(Settings + "/ExtraOptions/FacebookBtn");
                Click(Generic + "/YesNo/YesBtn", 60);
                Assert.Null(GameObject.Find(Generic));
                Assert.Equal("Connect", Text(Settings + "/ExtraOptions/FacebookBtn/Text"));
                Assert.False(Singleton<Alvotia.Social.SocialManager>.Instance.IsLoggedIn);
                Click(Settings + "/CloseBtn");
                Assert.Null(GameObject.Find(Settings));

                // Frames for the settings to save before rebooting the same save, which must show
                // both still off.
                PlayerLoop.RunFrames(200);
                player = BootToGarden("me", false);
                Click("HUDScene/Canvas/Settings", 5);
                Assert.Equal("Music - Off", Text(Settings + "/Settings/MusicBtn/Text"));
                Assert.Equal("Sound - Off", Text(Settings + "/Settings/SoundBtn/Text"));
            }
        }

        [Fact]
        public void MusicStartsWithTheGardenAndATappedBuildingPlaysItsSound()
        {
            using (GameServer.Start(DataPath))
            {
                BootToGarden("me", true);
                // The garden's music starts on the AudioManager's source when the garden boots.
                Assert.Contains("AudioSource.Play: Garden (loop) on AudioManager", m_log);
                Assert.True(GameObject.Find("AudioManager").GetComponent<AudioSource>().isPlaying);
                // Counting tap sounds before and after the tap makes earlier taps in the log
                // irrelevant.
                Func<int> taps = () => m_log.Count(l => l == "AudioSource.PlayOneShot: Tap on AudioManager");
                int before = taps();

                Tap(() => GameObject.Find("OverWorldScene/Map/greenhouse(Clone)").transform.position);

                // Tapping the greenhouse plays exactly one tap sound.
                Assert.Equal(before + 1, taps());
            }
        }

        /// <summary>A garden player on the platform (its back-key dispatcher keeps itself at Start) presses the back key and is asked.</summary>
        private void BackKeyOn(string platform)
        {
            // The platform is set before boot because the back-key dispatcher picks itself at
            // Start.
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", platform);
            BootToGarden("me", true);
            // Escape is the back key; the dialog's title shows the leave question was asked.
            Input.QueueKeys(KeyCode.Escape);
            PlayerLoop.RunFrames(5);
            Assert.Equal("Leaving So Soon?", Text(Generic + "/Title"));
        }

        [Fact]
        public void TheBackKeyAsksBeforeLeavingNoStaysAndYesQuits()
        {
            // A desktop player: the PC dispatcher reads Escape, and Yes quits.
            using (GameServer.Start(DataPath))
            {
                BackKeyOn("WindowsPlayer");
                Click(Generic + "/YesNo/NoBtn");
                Assert.Null(GameObject.Find(Generic));
                // No closes the question without asking to quit.
                Assert.False(PlayerLoop.QuitRequested);

                // Over an open dialog it asks the same; a second press (a mistake) asks nothing more.
                Click("HUDScene/Canvas/Settings", 5);
                // Two presses queued before any frame runs: only one question dialog exists, and
                // it hides the open settings.
                Input.QueueKeys(KeyCode.Escape);
                Input.QueueKeys(KeyCode.Escape);
                PlayerLoop.RunFrames(5);
                Assert.Single(UnityEngine.Object.FindObjectsOfType<BeldabexGenericDialog>());
                Assert.Null(GameObject.Find(Settings));
                Click(Generic + "/YesNo/NoBtn");
                // No brings the settings dialog back.
                Assert.NotNull(GameObject.Find(Settings));
                Click(Settings + "/CloseBtn");

                Input.QueueKeys(KeyCode.Escape);
                PlayerLoop.RunFrames(5);
                Click(Generic + "/YesNo/YesBtn", 5);
                // On desktop, Yes requests a quit from the player loop.
                Assert.True(PlayerLoop.QuitRequested);
            }
        }

        [Fact]
        public void OnAndroidTheBackKeyAsksBeforeLeavingAndYesMovesTheAppToTheBack()
        {
            // The Android dispatcher reads the back key (Escape) on an Android player; Yes asks the
            // activity to move the app to the back, and the game goes on.
            using (GameServer.Start(DataPath))
            {
                BackKeyOn("Android");
                // Log count before Yes, so the checks below see only what Yes caused.
                int from = m_log.Count;
                Click(Generic + "/YesNo/YesBtn", 5);
                // On Android, Yes calls moveTaskToBack on the current activity, with no exception
                // logged, and no quit is requested.
                Assert.Contains("AndroidJavaObject: com.unity3d.player.UnityPlayer.currentActivity.moveTaskToBack(True)", m_log.Skip(from));
                Assert.DoesNotContain(m_log.Skip(from), l => l.Contains("Exception"));
                Assert.False(PlayerLoop.QuitRequested);
            }
        }

        [Fact]
        public void SettingsRateUsPrivacyPolicyAndSupportOpenTheirAddresses()
        {
            using (GameServer.Start(DataPath))
            {
                BootToGarden("me", true);
                Click("HUDScene/Canvas/Settings", 5);
                Click(Settings + "/Settings/MoreBtn");
                Click(Settings + "/ExtraOptions/RateUsBtn");
                // Each settings button's effect is checked by the URL it logs through
                // Application.OpenURL.
                Assert.Contains("Application.OpenURL: http://store.example/apps/details?id=com.example.beldabex", m_log);
                Click(Settings + "/ExtraOptions/BackBtn");
                Click(Settings + "/Settings/AdvancedBtn");
                Click(Settings + "/AdvancedSettings/PrivacyPolicyBtn");
                Assert.Contains("Application.OpenURL: http://www.studio.example/privacy-policy/", m_log);
                Click(Settings + "/AdvancedSettings/SupportBtn");
                // Only the start of the support URL is checked, so anything after the subject is
                // free.
                Assert.Contains(m_log, l => l.StartsWith("Application.OpenURL: mailto:support%40studio.example?subject=Garden%20help"));
            }
        }

        [Fact]
        public void TheLeaderboardShowsTheNewScoreWhenOpenedAgain()
        {
            using (GameServer.Start(DataPath))
            {
                Player player = BootToGarden("me", true);
                EarnPrestige(player, "5", 5);
                OpenLeaderboard();
                Assert.Equal(new[] { "1. Local Garden 5" }, Rows());
                Click(Leaderboard + "/CloseBtn");

                // A second post of 4 raises the total from 5 to 9, and reopening the leaderboard
                // must show the new total.
                EarnPrestige(player, "4", 9);
                OpenLeaderboard();

                Assert.Equal(new[] { "1. Local Garden 9" }, Rows());
            }
        }

        [Fact]
        public void TheLeaderboardsTabButtonsEachShowTheirOwnTab()
        {
            GameObject ranking = new GameObject("PlayerRanking");
            GameObject global = new GameObject("GlobalLeaderboard");
            // Serialized.Set fills the view's private fields and returns the view, so nesting sets
            // both tab objects before use.
            PrestigeProfileView view = Serialized.Set(Serialized.Set(new GameObject("PrestigeDlg").AddComponent<PrestigeProfileView>(), "m_prestigeLeague", ranking), "m_globalLeaderboard", global);

            // Each tab method activates its own page and deactivates the other.
            view.ShowPrestigeLeaguePg();
            Assert.True(ranking.activeSelf);
            Assert.False(global.activeSelf);

            view.ShowGlobalLeaderboardPg();
            Assert.False(ranking.activeSelf);
            Assert.True(global.activeSelf);
        }

        [Fact]
        public void AWeeksResultIsPaidOnce()
        {
            // The league is built with no server or player, so only its own bookkeeping runs.
            PrestigeLeagueData league = new PrestigeLeagueData(null, null);
            List<PrestigeLeagueData.LeagueError> errors = new List<PrestigeLeagueData.LeagueError>();
            league.LeagueErrorEvent += (error, result) => errors.Add(error);
            KeyValuePair<string, int>[] gold = { new KeyValuePair<string, int>("gems", 10) };

            // Two results for week 7: the second raises RewardsAlreadyAdded and leaves the first
            // in place.
            league.AddRewards(7, new LeagueResultData("1", 1, 1, LeagueData.LeagueBracket.Gold, gold, 25));
            league.AddRewards(7, new LeagueResultData("1", 1, 9, LeagueData.LeagueBracket.Bronze, new KeyValuePair<string, int>[0], 1));

            Assert.Equal(new[] { PrestigeLeagueData.LeagueError.RewardsAlreadyAdded }, errors);
            // Claiming week 7 returns the first result, with the same rewards array, and removes
            // it, so a second claim gives null.
            Assert.Same(gold, league.ClaimRewards(7).Rewards);
            Assert.Null(league.ClaimRewards(7));
        }

        [Fact]
        public void TiedScoresShareAPlaceAndNoScoreHasNone()
        {
            // Scores as the server would hold them, with a tie and a zero.
            LeaderboardData board = new LeaderboardData(1);
            board.Scores = new Dictionary<string, int> { { "1001", 30 }, { "1002", 12 }, { "1003", 12 }, { "1004", 0 } };

            // 30 is first, both 12s share second, a score of 0 has no place (-1), and an unknown
            // player also gets -1.
            Assert.Equal(new[] { 1, 2, 2, -1, -1 }, new[] { "1001", "1002", "1003", "1004", "1005" }.Select(board.GetPositionForPlayer));
        }

        [Fact]
        public void PrestigeWithNoTournamentIsRefused()
        {
            // With no active tournament, posting prestige fails at once.
            PrestigeLeagueData league = new PrestigeLeagueData(null, null);
            PrestigeLeagueData.LeagueError error = PrestigeLeagueData.LeagueError.Undefined;
            league.LeagueErrorEvent += (e, r) => error = e;
            TournamentRequestResult result = null;

            // The callback runs before IncrementPrestige returns, so result is set when the
            // asserts run.
            league.IncrementPrestige(5, r => result = r);

            Assert.False(result.m_wasSuccess);
            // The refusal carries code 400 and raises the PostScore error.
            Assert.Equal(400, result.m_code);
            Assert.Equal(PrestigeLeagueData.LeagueError.PostScore, error);
        }
    }
}
