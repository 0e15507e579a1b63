/*
 * Drives the game's boot against a local game server and checks which scene it lands in, the local
 * player it creates, and how it recovers when identify fails. BootToNextScene starts Host.Boot,
 * clicks the guest login button once it appears if asked, then pumps the player loop until
 * OverWorldScene or FlowerShopScene is active. The returning-player test boots twice under one
 * server, resetting the loop and process between boots. The retry test stops its server once the
 * manifest is in and starts another before answering dialogs.
 */
using System.Linq;
using Alvotia.RestfulService;
using Alvotia.SceneManagement;
using Alvotia.Tutorials;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    public class StartTests : EngineTest
    {
        /// <summary>
        /// Hierarchy path used both to wait for the button and to click it.
        /// </summary>
        private const string GuestButton = "SplashScene/LoginPanel/GuestButton";

        /// <summary>Runs the start until the game has switched to its first scene after the splash.</summary>
        private string BootToNextScene(bool clickGuest)
        {
            Host.Boot.Start();
            if (clickGuest)
            {
                // The click is queued only once the button exists in the hierarchy.
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(GuestButton) != null, 3000), "the login panel shows");
                Input.QueueClick(GuestButton);
            }
            string next = null;
            // The predicate assigns next as a side effect, so the first candidate in array order
            // that is active is returned; SceneManager.Instance is null-checked first because the
            // predicate runs from the start of boot.
            Assert.True(PlayerLoop.RunUntil(() => SceneManager.Instance != null && (next = new[] { "OverWorldScene", "FlowerShopScene" }.FirstOrDefault(SceneManager.Instance.IsSceneActive)) != null, 3000), "the game switches scene");
            return next;
        }

        [Fact]
        public void ANewGuestBootsFromTheMasterSceneIntoTheTutorialScene()
        {
            using (GameServer.Start(DataPath))
            {
                // A fresh guest login lands in FlowerShopScene.
                Assert.Equal("FlowerShopScene", BootToNextScene(true));

                Player player = PlayerManager.Instance.LocalPlayer;
                Assert.Equal(ServiceSession.UserID, player.playerID);
                Assert.True(player.Settings.GetBoolean("v5_init", false));
                Assert.True(player.Resources.GetCount("coins") > 0);
                Assert.True(TutorialManager.IsPlaying);

                // Saved locally, then on the server at the next upload.
                Assert.True(PlayerLoop.RunUntil(() => PlayerPrefs.HasKey(player.playerID + "_profile"), 600));
                StorageGetResult saved = null;
                // Each try queues a StorageGet, gives it 30 frames to answer, and passes once the
                // stored profile mentions a timestamp, for up to 60 tries; the error callback
                // drops failures so a profile not yet uploaded just leads to another try.
                Assert.True(PlayerLoop.RunUntil(() =>
                {
                    ServiceSession.AddRequest<StorageGetResult>(StorageGet.Do(player.playerID, "profile"), r => saved = r, e => { });
                    PlayerLoop.RunFrames(30);
                    return saved != null && saved.storage_data.Contains("timestamp");
                }, 60));
            }
        }

        [Fact]
        public void AReturningPlayerBootsWithoutTheLoginPanel()
        {
            using (GameServer.Start(DataPath))
            {
                BootToNextScene(true);
                string first = PlayerManager.Instance.LocalPlayer.playerID;
                // The server stays up inside the using block while the loop and process state are
                // reset for a second boot.
                PlayerLoop.Reset();
                GameServer.ResetProcess();

                // No guest click this time; the boot must reach the next scene by itself.
                string next = BootToNextScene(false);

                Assert.Equal(first, PlayerManager.Instance.LocalPlayer.playerID);
                Assert.Equal("FlowerShopScene", next);
                Assert.False(GameObject.Find("SplashScene/LoginPanel") != null);
            }
        }

        [Fact]
        public void AFailedIdentifyShowsTheRetryDialogAndTriesAgainOnOk()
        {
            const string IdentifyOk = "Canvas/DefaultLayer/GenericDlg(Clone)/OkBtn";
            const string DownloadOk = "Canvas/DefaultLayer/BeldabexGenericDlgUD(Clone)/Confirm/OkBtn";
            // Held in a variable rather than a using block so it can be stopped partway through
            // boot.
            V5Server.Server server = GameServer.Start(DataPath);
            Host.Boot.Start();
            Assert.True(PlayerLoop.RunUntil(() => Jalnodor.Libraries.Magic.Manifest.Instance != null && Jalnodor.Libraries.Magic.Manifest.Instance.hasManifest, 3000));
            // The servers go away once the manifest is in: identify fails, and so do the resource
            // downloads beside it, each with its dialog (the one pushed last is on the screen).
            server.Stop();
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(IdentifyOk) != null || GameObject.Find(DownloadOk) != null, 3000), "a retry dialog shows");
            // After the dialog shows, an empty UserID confirms identify has not succeeded.
            PlayerLoop.RunFrames(300);
            Assert.Equal(string.Empty, ServiceSession.UserID);

            using (GameServer.Start(DataPath, false))
            {
                // The player answers the dialog on the screen until identify's OK has tried it again.
                Assert.True(PlayerLoop.RunUntil(() =>
                {
                    // Clicks identify's OK when it is shown, otherwise the download dialog's,
                    // working down the stacked dialogs; each round gets 300 frames, up to 5
                    // rounds.
                    Input.QueueClick(GameObject.Find(IdentifyOk) != null ? IdentifyOk : DownloadOk);
                    PlayerLoop.RunFrames(300);
                    return ServiceSession.UserID.Length > 0;
                }, 5), "identify is tried again");
            }
        }
    }
}
