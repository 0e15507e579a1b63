// Stand-in for Unity's Application, written for this project's build. The platform, version
// and persistent data path come from settings (environment variables UNITY_PLATFORM,
// UNITY_APP_VERSION and UNITY_PERSISTENT_DATA_PATH), so a host or test points them where it wants.
// internetReachability says whether the HTTP proxy the requests go through (the stand-in's network)
// takes a connection.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        TizenPlayer = 23
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        English = 10,
        Unknown = 42
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string s_persistentDataPath;

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static RuntimePlatform platform
        {
            get { return (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Setting("UNITY_PLATFORM", "LinuxPlayer")); }
        }

        public static bool isEditor
        {
            get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.LinuxEditor; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string version
        {
            get { return Setting("UNITY_APP_VERSION", "1.0.0"); }
        }

        public static string productName
        {
            get { return "Game"; }
        }

        public static string unityVersion
        {
            get { return "5.6.0f3"; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        /// <summary>
        /// The stand-in's network is the HTTP proxy the game's requests go through (http_proxy): the
        /// internet is reachable while the proxy accepts a connection, tried on each read. With no
        /// proxy set, it is always reachable.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get { return ProxyAnswers() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        private static bool ProxyAnswers()
        {
            Uri probe = new Uri("http://reachability.invalid/");
            Uri proxy = System.Net.Http.HttpClient.DefaultProxy.GetProxy(probe);
            if (proxy == null || proxy == probe)
            {
                return true;
            }
            using (System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient())
            {
                try
                {
                    return client.ConnectAsync(proxy.Host, proxy.Port).Wait(500) && client.Connected;
                }
                catch (AggregateException)
                {
                    return false;
                }
            }
        }

        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    s_persistentDataPath = Setting("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "unity-standin-data"));
                    Directory.CreateDirectory(s_persistentDataPath);
                }
                return s_persistentDataPath;
            }
        }

        internal static void ResetPaths()
        {
            s_persistentDataPath = null;
        }

        public static void Quit()
        {
            PlayerLoop.Broadcast("OnApplicationQuit");
            PlayerLoop.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>
        /// Saves the screen as a PNG under persistentDataPath (where the engine puts it on a device);
        /// nothing is drawn here, so the file holds no image.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
        }
    }
}
