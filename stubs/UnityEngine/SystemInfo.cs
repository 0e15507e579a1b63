// Stand-in for Unity's SystemInfo and StaticBatchingUtility, written for this project's build.
// The device facts are those of the machine this runs on.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return Environment.MachineName; }
        }

        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }

        /// <summary>The machine's memory in megabytes.</summary>
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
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
