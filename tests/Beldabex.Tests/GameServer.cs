using System;
using System.IO;
using System.Reflection;
using Alvotia.RestfulService;
using MAR;

namespace Beldabex.Tests
{
    /// <summary>
    /// The servers' stand-in, started in this process on the port the tests' proxy setting points
    /// at, with its state in the test's data folder and the game's config data (optionally changed).
    /// </summary>
    internal static class GameServer
    {
        public const int Port = 18580;

        public static V5Server.Server Start(string dataPath, bool newProcess = true)
        {
            if (newProcess)
            {
                ResetProcess();
            }
            return V5Server.Server.Start(Port, Path.Combine(dataPath, "server"), Path.Combine(AppContext.BaseDirectory, "data"), TextWriter.Null);
        }

        /// <summary>The game's statics as a new process has them (the data folder stays).</summary>
        public static void ResetProcess()
        {
            foreach (Type single in new[] { typeof(Jalnodor.Libraries.Magic.Manifest), typeof(Jalnodor.Libraries.Magic.LormeVelAdAPI.LormeVelAdAPI), typeof(Jalnodor.Libraries.Magic.Analytics.AnalyticsAPI) })
            {
                single.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            typeof(MARHub).GetField("m_WasInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            typeof(MARHub).GetField("m_BundleLoader", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(ServiceSession).GetField("m_subscribed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            // Requests left queued by the last run would block the new pump.
            ((System.Collections.Generic.Queue<System.Collections.IEnumerator>)typeof(ServiceSession).GetField("m_requestQueue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            GameManifest.ResetCatalogs();
            typeof(V5RequestQueue).GetField("m_initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            ServiceSession.ServiceConfigs = null;
            ServiceSession.UserID = string.Empty;
            ServiceSession.Nonce = string.Empty;
        }
    }
}
