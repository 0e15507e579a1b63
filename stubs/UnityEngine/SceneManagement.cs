// Stand-in for Unity's UnityEngine.SceneManagement, written for this project's build. Engine
// scenes are not written: the host registers, for each scene name the game loads, a builder that
// creates that scene's root objects. Loading a name runs its builder inside the new scene; an
// unknown name loads an empty scene and says so. The host's own objects live in the first scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        private readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public int handle
        {
            get { return m_Handle; }
        }

        public bool isLoaded
        {
            get { return SceneManager.Data(m_Handle) != null && SceneManager.Data(m_Handle).isLoaded; }
        }

        public bool IsValid()
        {
            return SceneManager.Data(m_Handle) != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return PlayerLoop.GameObjects.Where(g => g.transform.parent == null && g.m_sceneHandle == h).ToArray();
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other).m_Handle == m_Handle;
        }

        public override int GetHashCode()
        {
            return m_Handle;
        }
    }

    public static class SceneManager
    {
        internal sealed class SceneData
        {
            public string name;
            public bool isLoaded;
        }

        internal const int DontDestroyOnLoadHandle = -1;
        internal const int AssetHandle = -2;
        private const int BootHandle = 1;

        private static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        private static readonly Dictionary<int, SceneData> s_scenes = new Dictionary<int, SceneData>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> s_pending = new List<KeyValuePair<string, AsyncOperation>>();
        private static int s_nextHandle;
        private static int s_activeHandle;
        private static int s_loadingHandle;

        static SceneManager()
        {
            Reset();
        }

        /// <summary>The host registers, for a scene name, what creates that scene's root objects.</summary>
        public static void RegisterScene(string sceneName, Action build)
        {
            s_builders[sceneName] = build;
        }

        /// <summary>
        /// What the engine does with a scene file, for the host's builders: makes the scene's objects
        /// from their plain JSON description (the prefab form, one root node) in the scene being
        /// loaded, and wakes them.
        /// </summary>
        public static GameObject BuildSceneObjects(string json)
        {
            GameObject asset = PrefabReader.Read(json);
            GameObject live = Object.Instantiate(asset);
            live.name = asset.name;
            PlayerLoop.DestroyNow(asset);
            return live;
        }

        internal static void Reset()
        {
            s_scenes.Clear();
            s_pending.Clear();
            s_scenes[BootHandle] = new SceneData { name = "Boot", isLoaded = true };
            s_scenes[DontDestroyOnLoadHandle] = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
            s_nextHandle = BootHandle + 1;
            s_activeHandle = BootHandle;
            s_loadingHandle = 0;
        }

        internal static SceneData Data(int handle)
        {
            SceneData data;
            return s_scenes.TryGetValue(handle, out data) ? data : null;
        }

        internal static int CreationSceneHandle
        {
            get { return s_loadingHandle != 0 ? s_loadingHandle : s_activeHandle; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(s_activeHandle);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return false;
            }
            s_activeHandle = scene.handle;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (KeyValuePair<int, SceneData> pair in s_scenes)
            {
                if (pair.Key > 0 && pair.Value.name == name)
                {
                    return new Scene(pair.Key);
                }
            }
            return new Scene(0);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            op.progress = 0.0f;
            string key = (mode == LoadSceneMode.Single ? "S:" : "A:") + sceneName;
            s_pending.Add(new KeyValuePair<string, AsyncOperation>(key, op));
            return op;
        }

        /// <summary>Called by the player loop at the start of a frame: runs the loads asked for before it.</summary>
        internal static void ProcessPending()
        {
            KeyValuePair<string, AsyncOperation>[] pending = s_pending.ToArray();
            s_pending.Clear();
            foreach (KeyValuePair<string, AsyncOperation> pair in pending)
            {
                if (!pair.Value.allowSceneActivation)
                {
                    pair.Value.progress = 0.9f;
                    s_pending.Add(pair);
                    continue;
                }
                Load(pair.Key.Substring(2), pair.Key[0] == 'S' ? LoadSceneMode.Single : LoadSceneMode.Additive);
                pair.Value.Complete();
            }
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (int handle in s_scenes.Keys.Where(k => k > 0 && s_scenes[k].isLoaded).ToArray())
                {
                    Unload(handle);
                }
            }
            int newHandle = s_nextHandle++;
            s_scenes[newHandle] = new SceneData { name = sceneName, isLoaded = false };
            Action build;
            int previous = s_loadingHandle;
            s_loadingHandle = newHandle;
            try
            {
                if (s_builders.TryGetValue(sceneName, out build))
                {
                    build();
                }
                else
                {
                    // Unity does not load a scene missing from the build: it logs an error and
                    // LoadSceneAsync gives null. Here a name with no builder loads an empty scene,
                    // with a warning, and its operation still completes.
                    Debug.LogWarning("Scene '" + sceneName + "' has no objects registered with the stand-in: loaded an empty scene.");
                }
            }
            finally
            {
                s_loadingHandle = previous;
            }
            s_scenes[newHandle].isLoaded = true;
            if (mode == LoadSceneMode.Single || !GetActiveScene().isLoaded)
            {
                s_activeHandle = newHandle;
            }
        }

        private static void Unload(int handle)
        {
            Scene scene = new Scene(handle);
            foreach (GameObject root in scene.GetRootGameObjects())
            {
                Object.DestroyImmediate(root);
            }
            s_scenes.Remove(handle);
            if (s_activeHandle == handle)
            {
                s_activeHandle = s_scenes.Keys.Where(k => k > 0).DefaultIfEmpty(0).Min();
            }
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName)
        {
            Scene scene = GetSceneByName(sceneName);
            if (!scene.IsValid())
            {
                return false;
            }
            Unload(scene.handle);
            return true;
        }
    }
}
