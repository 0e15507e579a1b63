// The first scene, as the engine would load it from the game's scene file: the objects the code
// expects to find when it starts, with their serialized references. Scenes the game loads by
// name are registered with the Unity stand-in here.
using Alvotia.SceneManagement;
using UnityEngine;

namespace Host
{
    public static class Boot
    {
        public const string InitialScene = "SplashScene";

        /// <summary>Creates the first scene's objects; they wake when activated, as Unity's do.</summary>
        public static GameObject CreateFirstScene()
        {
            GameObject root = new GameObject("SceneManager");
            root.SetActive(false);
            SceneManager sceneManager = Serialized.Set(root.AddComponent<SceneManager>(), "m_initialScene", InitialScene);
            Serialized.Set(root.AddComponent<Kickstarter>(), "m_sceneManager", sceneManager);
            root.SetActive(true);
            return root;
        }
    }
}
