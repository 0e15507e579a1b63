// Stand-in for Unity's UnityEngine.Screen and SleepTimeout, written for this project's build.
// The screen size comes from settings (environment variables UNITY_SCREEN_WIDTH and
// UNITY_SCREEN_HEIGHT, default 1080x1920 portrait); the dpi is 0, as Unity answers when it cannot
// tell.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Screen
    {
        private static float Setting(string name, float fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            float parsed;
            return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : fallback;
        }

        public static int width
        {
            get { return (int)Setting("UNITY_SCREEN_WIDTH", 1080); }
        }

        public static int height
        {
            get { return (int)Setting("UNITY_SCREEN_HEIGHT", 1920); }
        }

        public static float dpi
        {
            get { return 0; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
