using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alvotia.RestfulService;
using Alvotia.SceneManagement;
using Alvotia.Tutorials;
using Nucleus.Hive;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    public class StartTests : EngineTest
    {
        private const string GuestButton = "SplashScene/LoginPanel/GuestButton";

        /// <summary>Runs the start until the game has switched to its first scene after the splash.</summary>
        private string BootToNextScene(bool clickGuest)
        {
            Host.Boot.Start();
            if (clickGuest)
            {
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(GuestButton) != null, 3000), "the login panel shows");
                Input.QueueClick(GuestButton);
            }
            string next = null;
            Assert.True(PlayerLoop.RunUntil(() => SceneManager.Instance != null && (next = new[] { "OverWorldScene", "FlowerShopScene" }.FirstOrDefault(SceneManager.Instance.IsSceneActive)) != null, 3000), "the game switches scene");
            return next;
        }

        [Fact]
        public void ANewGuestBootsFromTheMasterSceneIntoTheTutorialScene()
        {
            using (GameServer.Start(DataPath))
            {
                Assert.Equal("FlowerShopScene", BootToNextScene(true));

                Player player = PlayerManager.Instance.LocalPlayer;
                Assert.Equal(ServiceSession.UserID, player.playerID);
                Assert.True(player.Settings.GetBoolean("v5_init", false));
                Assert.True(player.Resources.GetCount("coins") > 0);
                Assert.True(TutorialManager.IsPlaying);

                // Saved locally, then on the server at the next upload.
                Assert.True(PlayerLoop.RunUntil(() => PlayerPrefs.HasKey(player.playerID + "_profile"), 600));
                StorageGetResult saved = null;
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
                PlayerLoop.Reset();
                GameServer.ResetProcess();

                string next = BootToNextScene(false);

                Assert.Equal(first, PlayerManager.Instance.LocalPlayer.playerID);
                Assert.Equal("FlowerShopScene", next);
                Assert.False(GameObject.Find("SplashScene/LoginPanel") != null);
            }
        }

        [Fact]
        public void AFailedIdentifyShowsTheRetryDialogAndTriesAgainOnOk()
        {
            V5Server.Server server = GameServer.Start(DataPath);
            Host.Boot.Start();
            Assert.True(PlayerLoop.RunUntil(() => Jalnodor.Libraries.Magic.Manifest.Instance != null && Jalnodor.Libraries.Magic.Manifest.Instance.hasManifest, 3000));
            // The servers go away once the manifest is in: identify fails.
            server.Stop();

            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("GenericDlg(Clone)/OkBtn") != null, 3000), "the retry dialog shows");
            Assert.Equal(string.Empty, ServiceSession.UserID);

            using (GameServer.Start(DataPath, false))
            {
                Input.QueueClick("GenericDlg(Clone)/OkBtn");
                Assert.True(PlayerLoop.RunUntil(() => ServiceSession.UserID.Length > 0, 3000), "identify is tried again");
            }
        }

        private abstract class Step : HiveDrone
        {
            public static readonly List<string> Log = new List<string>();
            public System.Type[] dependencies = new System.Type[0];
            public int frames;
            private float m_progress;

            public override float processProgress
            {
                get { return m_progress; }
            }

            public override System.Type[] typeDependencies
            {
                get { return dependencies; }
            }

            public override IEnumerator ProcessNode(bool isRetrying)
            {
                Log.Add(GetType().Name + " start");
                for (int i = 0; i < frames; ++i)
                {
                    m_progress = (float)i / frames;
                    yield return null;
                }
                Log.Add(GetType().Name + " end");
            }
        }

        private sealed class Download : Step
        {
        }

        private sealed class Profile : Step
        {
        }

        [Fact]
        public void HiveManagerRunsANodeAfterItsDependenciesAndReportsTheQueueComplete()
        {
            Step.Log.Clear();
            Step slow = ScriptableObject.CreateInstance<Download>();
            slow.frames = 5;
            Step dependent = ScriptableObject.CreateInstance<Profile>();
            dependent.dependencies = new[] { typeof(Download) };
            dependent.frames = 1;

            GameObject go = new GameObject("Hive");
            go.SetActive(false);
            HiveManager hive = Serialized.Set(go.AddComponent<HiveManager>(), "m_drones", new List<HiveDrone> { dependent, slow });
            bool completeRaised = false;
            float lastProgress = -1.0f;
            hive.onInitializationComplete += () => completeRaised = true;
            hive.onProcessProgressUpdated += p => lastProgress = p;
            go.SetActive(true);

            Assert.True(PlayerLoop.RunUntil(() => hive.queueComplete, 60));

            Assert.True(completeRaised);
            Assert.Equal(1.0f, lastProgress);
            Assert.Equal(new[] { "Download start", "Download end", "Profile start", "Profile end" }, Step.Log);
            Assert.Same(hive, HiveManager.instance);
        }
    }
}
