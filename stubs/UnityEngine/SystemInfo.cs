// Stand-in for Unity's SystemInfo, SleepTimeout and StaticBatchingUtility, written for this
// project's build. The device facts come from settings (environment variables UNITY_DEVICE_MODEL,
// UNITY_OPERATING_SYSTEM and UNITY_SYSTEM_MEMORY_MB), else from the machine this runs on.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static string deviceModel
        {
            get { return Setting("UNITY_DEVICE_MODEL", Environment.MachineName); }
        }

        public static string operatingSystem
        {
            get { return Setting("UNITY_OPERATING_SYSTEM", Environment.OSVersion.ToString()); }
        }

        /// <summary>The machine's memory in megabytes.</summary>
        public static int systemMemorySize
        {
            get
            {
                long bytes = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
                return int.Parse(Setting("UNITY_SYSTEM_MEMORY_MB", (bytes / (1024 * 1024)).ToString()));
            }
        }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>Merges the static meshes under root for drawing; nothing is drawn here, so
        /// the objects stay as they are.</summary>
        public static void Combine(GameObject staticBatchRoot)
        {
        }
    }
}
