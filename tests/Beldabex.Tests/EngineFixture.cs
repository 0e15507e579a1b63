using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Beldabex.Tests
{
    /// <summary>
    /// Each test starts on an empty engine with its own data folder, and without a manifest, as a
    /// new process does (the game keeps the one Manifest in a static).
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath;

        static EngineTest()
        {
            // The game's fixed http:// addresses reach the servers' stand-in as a proxy, as the
            // start's http_proxy setting makes them.
            System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:" + GameServer.Port);
        }

        protected EngineTest()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "beldabex-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
            PlayerLoop.Reset();
            typeof(Jalnodor.Libraries.Magic.Manifest).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            // The platform a test chose (UNITY_PLATFORM) goes back to the default.
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
            if (Directory.Exists(DataPath))
            {
                Directory.Delete(DataPath, true);
            }
        }
    }
}
