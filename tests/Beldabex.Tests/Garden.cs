using Alvotia.SceneManagement;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    /// <summary>
    /// The garden as the start reaches it, and a player's input on it: the tests of the garden's
    /// jobs boot with the tutorials off (the splash's debug toggle) and tap, click and read the
    /// screen through these.
    /// </summary>
    internal static class Garden
    {
        public const string Map = "OverWorldScene/Map/";

        /// <summary>Boots (a new guest, or the saved player) until the garden, its map and its HUD are up.</summary>
        public static Player Boot(bool newGuest = true)
        {
            Host.Boot.Start();
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("SplashScene/DisableTutorials") != null, 3000));
            Input.QueueClick("SplashScene/DisableTutorials");
            if (newGuest)
            {
                Input.QueueClick("SplashScene/LoginPanel/GuestButton");
            }
            Assert.True(PlayerLoop.RunUntil(() => SceneManager.Instance != null && SceneManager.Instance.IsSceneActive("OverWorldScene") && !SceneManager.Instance.IsLoadingScene
                && HUDScene.Instance != null && GameObject.Find("HUDScene/Canvas/Freemium/Coins/Value") != null && GameObject.Find(Map + "prize_machine(Clone)") != null, 3000), "the garden shows");
            PlayerLoop.RunFrames(30);
            return PlayerManager.Instance.LocalPlayer;
        }

        /// <summary>The same player started again, as a second start of the app finds it.</summary>
        public static Player Restart()
        {
            PlayerLoop.RunFrames(200);
            PlayerLoop.Reset();
            GameServer.ResetProcess();
            return Boot(false);
        }

        /// <summary>A finger's tap on the object once it shows, as the start's --tap-on makes it, and frames for what it sets off.</summary>
        public static void Tap(string path, int frames = 30)
        {
            Host.WorldInput.Tap(path);
            PlayerLoop.RunFrames(frames);
        }

        /// <summary>Runs until the object at the path is on the screen, and two frames more for its Start.</summary>
        public static void Shows(string path, string what)
        {
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(path) != null, 300), what);
            PlayerLoop.RunFrames(2);
        }

        /// <summary>A click on the UI object once it is on the screen, and a few frames for what it sets off.</summary>
        public static void Click(string path, int frames = 10)
        {
            Shows(path, "there is " + path);
            Input.QueueClick(path);
            PlayerLoop.RunFrames(frames);
        }

        public static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<TMPro.TMP_Text>().text;
        }
    }
}
