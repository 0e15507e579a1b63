using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Alvotia.RestfulService;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    /// <summary>The game's Player prefab, started as a player loaded from the server's copy.</summary>
    internal sealed class PlayerRig
    {
        public readonly Player Player;

        public PlayerRig(string id)
        {
            // As PlayerManager loads a player: once the manifest is there (the experience and map
            // components build their defaults from it), under the PlayerManager (the stats read
            // the local player's tokens through it when saved).
            if (Jalnodor.Libraries.Magic.Manifest.Instance == null)
            {
                new Jalnodor.Libraries.Magic.Manifest().PreInitialize();
            }
            if (PlayerManager.Instance == null)
            {
                new GameObject("PlayerManager").AddComponent<PlayerManager>();
            }
            Player = PlayerPrefab.Create(PlayerManager.Instance.transform);
            // A player loaded from the server's copy (isLocal false) starts no timed save loops and
            // reads no manifest configs; it still saves locally when the app loses focus.
            Player.Initialize(id, false);
        }

        /// <summary>Player.Load as the game calls it; the frames run until it reports.</summary>
        public Exception[] Load(int components)
        {
            Exception[] errors = null;
            Player.Load(components, (success, exceptions) => errors = exceptions);
            Assert.True(PlayerLoop.RunUntil(() => errors != null, 600));
            return errors;
        }
    }

    /// <summary>
    /// The V5 server is not running: its address points at a closed loopback port, so each remote
    /// read fails at once and the local copy (LocalJsonStorageHandler over PlayerPrefs) is the one
    /// loaded. The request pump is static game state, restarted here as a new play session would.
    /// </summary>
    public abstract class OfflineServerTest : EngineTest, IDisposable
    {
        private readonly ServiceData m_previous = ServiceSession.ServiceConfigs;

        protected OfflineServerTest()
        {
            Type session = typeof(ServiceSession);
            session.GetField("m_subscribed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            ((Queue<IEnumerator>)session.GetField("m_requestQueue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            ServiceSession.ServiceConfigs = new ServiceData("http://127.0.0.1:1/", "key", "secret", "build");
        }

        public new void Dispose()
        {
            ServiceSession.ServiceConfigs = m_previous;
            base.Dispose();
        }
    }

    public class GameSaveTests : OfflineServerTest
    {
        [Fact]
        public void SavedInventoryAndSettingsComeBackInAFreshPlayer()
        {
            PlayerRig first = new PlayerRig("p1");
            first.Load((int)Player.PlayerComponent.All);
            first.Player.Resources.SetCount("coins", 250);
            first.Player.Resources.SetCount("gems", 7);
            first.Player.Settings.SetBoolean("music", false);
            first.Player.Settings.SetTag("garden_name", "Rose Hill");
            first.Player.AddCertificate("prestige_league_cert");

            // The app going to the background saves the changed groups locally at once.
            PlayerLoop.Broadcast("OnApplicationPause", true);

            SimpleJSON.JSONNode inventory = SimpleJSON.JSON.Parse(PlayerPrefs.GetString("p1_inventory"));
            Assert.Equal(1, inventory["version"].AsInt);
            string packed = inventory["data"];
            Assert.NotEqual('{', packed[0]);
            Assert.True(SimpleJSON.JSONNode.LoadFromCompressedBase64(packed)["resources"] != null);
            SimpleJSON.JSONNode profile = SimpleJSON.JSON.Parse(PlayerPrefs.GetString("p1_profile"));
            // The profile keeps the flat layout: no envelope, its "version" is the VersionComponent's.
            Assert.True(profile["data"] == null && profile["settings"] != null && profile["version"]["major"] != null);

            UnityEngine.Object.DestroyImmediate(first.Player.gameObject);
            PlayerRig second = new PlayerRig("p1");
            Exception[] errors = second.Load((int)Player.PlayerComponent.All);

            int coins = 0, gems = 0;
            Assert.True(second.Player.Resources.TryGetCount("coins", out coins) && second.Player.Resources.TryGetCount("gems", out gems));
            Assert.Equal(new[] { 250, 7 }, new[] { coins, gems });
            Assert.False(second.Player.Settings.GetBoolean("music", true));
            Assert.Equal("Rose Hill", second.Player.Settings.GetTag("garden_name"));
            Assert.True(second.Player.HasCertificate("prestige_league_cert"));
            Assert.Equal((int)BeldabexResources.BeldabexTag.Certificate, second.Player.Resources.GetItemData("prestige_league_cert").Tag);
            // Every group read its local copy; each one's failed server read is what is reported.
            Assert.Equal(6, errors.Length);
        }

        [Fact]
        public void GroupsStoredInEitherLayoutOrNotAtAllAllLoad()
        {
            // Inventory in the flat Version_1 layout, game state in the Version_2 envelope with
            // its data inline rather than packed; the profile was never stored.
            PlayerPrefs.SetString("p4_inventory", "{\"timestamp\":\"5\",\"resources\":{\"entries\":[{\"id\":\"coins\",\"tag\":\"econ\",\"count\":\"40\",\"min\":\"0\",\"max\":\"2147483647\"}]}}");
            PlayerPrefs.SetString("p4_state", "{\"timestamp\":\"5\",\"version\":\"1\",\"data\":{\"flower_shop\":{\"uncollected_prestige\":\"9\"}}}");
            PlayerRig rig = new PlayerRig("p4");
            int reports = 0;
            Exception[] errors = null;

            Assert.ThrowsAny<Exception>(() => rig.Player.Load(0, (s, e) => reports++));
            rig.Player.Load((int)Player.PlayerComponent.All | 0x40, (s, e) => { reports++; errors = e; });
            PlayerLoop.RunUntil(() => errors != null, 600);
            PlayerLoop.RunFrames(30);

            Assert.Equal(1, reports);
            int coins = 0;
            Assert.True(rig.Player.Resources.TryGetCount("coins", out coins));
            Assert.Equal(40, coins);
            Assert.Equal(9, rig.Player.FlowerShopData.UncollectedPrestige);
            // The mask is clamped to the six groups, and each reports once.
            Assert.Equal(6, errors.Length);
        }
    }
}
