// Stand-in for Unity's Resources, written for this project's build. It reads the game's
// Resources folder copied beside the program (or the folder named by UNITY_RESOURCES_PATH):
// text files load as TextAsset, a prefab (.prefab, a plain JSON description) as a GameObject
// built the way Unity deserializes one, a ScriptableObject (.asset, JSON of its type and fields)
// as that object, and art or audio (clips, mixers) that isn't there as a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".yaml", ".yml", ".html", ".htm" };

        private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static string Root
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
                return string.IsNullOrEmpty(setting) ? Path.Combine(AppContext.BaseDirectory, "Resources") : setting;
            }
        }

        private static string FindFile(string path, string[] extensions)
        {
            string full = Path.Combine(Root, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string file = Path.GetFileName(full);
            return Directory.GetFiles(dir)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file && (extensions == null || extensions.Contains(Path.GetExtension(f).ToLowerInvariant())));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            string key = Root + ":" + systemTypeInstance.FullName + ":" + path;
            Object cached;
            if (s_loaded.TryGetValue(key, out cached) && Object.IsAlive(cached))
            {
                return cached;
            }
            Object asset = LoadUncached(path, systemTypeInstance);
            if (asset != null)
            {
                s_loaded[key] = asset;
            }
            return asset;
        }

        private static Object LoadUncached(string path, Type type)
        {
            string name = Path.GetFileName(path);
            string prefab = FindFile(path, new[] { ".prefab" });
            if (prefab != null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject go = PrefabReader.Read(File.ReadAllText(prefab));
                return type == typeof(Object) || type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            string asset = FindFile(path, new[] { ".asset" });
            if (asset != null && (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type)))
            {
                ScriptableObject so = PrefabReader.ReadAsset(File.ReadAllText(asset));
                so.name = name;
                return type.IsInstanceOfType(so) ? so : null;
            }
            string text = FindFile(path, TextExtensions);
            if (text != null && (type == typeof(Object) || type == typeof(TextAsset)))
            {
                return new TextAsset(name, File.ReadAllBytes(text));
            }
            // When no file matched, a request for a sprite, texture, audio clip or mixer still
            // gives a blank named object, unlike Unity, which returns null for a path with no
            // asset.
            if (type == typeof(Sprite))
            {
                return Sprite.Placeholder(name);
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                Texture2D texture = new Texture2D(4, 4);
                texture.name = name;
                return texture;
            }
            if (type == typeof(AudioClip))
            {
                AudioClip clip = new AudioClip();
                clip.name = name;
                return clip;
            }
            if (type == typeof(Audio.AudioMixer))
            {
                Audio.AudioMixer mixer = new Audio.AudioMixer();
                mixer.name = name;
                return mixer;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).OfType<T>().ToArray();
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Root, path);
            List<Object> found = new List<Object>();
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string relative = Path.Combine(path, Path.GetFileNameWithoutExtension(file));
                    Object asset = Load(relative, systemTypeInstance);
                    if (asset != null)
                    {
                        found.Add(asset);
                    }
                }
            }
            else
            {
                Object single = Load(path, systemTypeInstance);
                if (single != null)
                {
                    found.Add(single);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Only drops the cached entries for this object, so a later Load reads the file again and
        /// gives a new object, whereas Unity unloads the asset itself from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in s_loaded.Where(p => p.Value == (object)assetToUnload).Select(p => p.Key).ToArray())
            {
                s_loaded.Remove(key);
            }
        }

        /// <summary>
        /// Completes at once and frees nothing, unlike Unity, which unloads unreferenced assets
        /// over the following frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
