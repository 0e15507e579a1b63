// A developer screen started on its own, as a developer starts one in the editor: the scene file
// Screens/<name>.json (the plain JSON prefab form, as in Scenes/) when there is one, else the
// Resources prefab of that name (as Unfuddle.InitLandscape instantiates its console), else one
// object with the game's MonoBehaviour of that name.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class DevScreen
    {
        public static GameObject Create(string name)
        {
            // A screen file is also a scene the screen can load by name (DemoScene loads "Demo").
            Boot.RegisterScenes("Screens");
            string file = Path.Combine(AppContext.BaseDirectory, "Screens", name + ".json");
            if (File.Exists(file))
            {
                return SceneManager.BuildSceneObjects(File.ReadAllText(file));
            }
            GameObject prefab = Resources.Load<GameObject>(name);
            if (prefab != null)
            {
                return UnityEngine.Object.Instantiate(prefab);
            }
            Type type = System.Reflection.Assembly.Load("Beldabex").GetTypes().First(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t));
            return new GameObject(name, type);
        }

        /// <summary>The boot is done when the master scene's startup drones have all run (manifest, services, V5, resources).</summary>
        public static bool BootDone()
        {
            Nucleus.Hive.HiveManager hive = UnityEngine.Object.FindObjectOfType<Nucleus.Hive.HiveManager>();
            return hive != null && hive.queueComplete;
        }
    }
}
