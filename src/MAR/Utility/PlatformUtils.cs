using UnityEngine;

namespace MAR.Utility
{
    /// <summary>
    /// Misc Utility Calls for Platforms
    /// </summary>
    public static class PlatformUtils
    {
        /// <summary>
        /// Returns an persentation platform name of the given run time platform.
        /// </summary>
        /// <returns>platform name if it is supported, if not it returns an empty string.</returns>
        public static string GetPlatformName(RuntimePlatform platform)
        {
            // Names used for presentation and paths. Unsupported platforms give an empty string,
            // which callers must handle.
            RuntimePlatform p = platform;
            switch (p)
            {
                // Mobile
                case RuntimePlatform.Android:
                    // Gives "Android", the enum name, while iOS and Tizen use fixed strings.
                    return RuntimePlatform.Android.ToString();
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.TizenPlayer:
                    return "Tizen";
                default:
                    return "";

            }
        }
    }
}
