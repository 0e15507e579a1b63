// The engine's start, as it would load the game's build: registers each scene the game loads by
// name (the scene files in Scenes/, in the plain JSON prefab form, with the objects and references
// the code reads) and loads build scene 0, "BeldabexMasterScene".
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Boot
    {
        public const string MasterScene = "BeldabexMasterScene";

        /// <summary>Registers each scene file of a folder beside the program under its file's name.</summary>
        public static void RegisterScenes(string folder)
        {
            // The engine loads the game's script assembly before its first scene.
            System.Reflection.Assembly.Load("Beldabex");
            foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, folder), "*.json"))
            {
                string json = File.ReadAllText(file);
                SceneManager.RegisterScene(Path.GetFileNameWithoutExtension(file), () => SceneManager.BuildSceneObjects(json));
            }
        }

        /// <summary>Registers the scene files and asks for the master scene; it loads on the first frame.</summary>
        public static void Start()
        {
            RegisterScenes("Scenes");
            SceneManager.LoadSceneAsync(MasterScene, LoadSceneMode.Single);
        }
    }
}
