using System;
using UnityEngine;

namespace Beldabex.Tests
{
    /// <summary>The game's Player prefab, as SplashScene and PlayerManager create it.</summary>
    internal static class PlayerPrefab
    {
        /// <summary>
        /// A live copy of the prefab, under <paramref name="parent"/> when one is given. It is read
        /// from the game's Resources folder even where a test has pointed Resources at its own.
        /// </summary>
        public static Player Create(Transform parent = null)
        {
            string resources = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", null);
            try
            {
                return UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Beldabex/Player/Player"), parent).GetComponent<Player>();
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", resources);
            }
        }
    }
}
