/*
 * Loads sprites from Unity Resources by a catalog element's assetPath, either as one Sprite or as
 * every Sprite at that path. In play mode with caching on, results are memoized per catalog and
 * per element hash, so later requests reuse the first loaded object whatever form they ask for.
 * LoadSprite and LoadSpriteAndSubAssets convert between the two forms. ClearCache empties every
 * catalog and UnloadAssetsForCatalog one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MAR.Catalogs;

namespace MAR
{
    public class ResourceLoader
    {
        /// <summary>
        /// Outer key is catalogName.GetHashCode and inner key is element.hash; values are a Sprite,
        /// a Sprite array or null.
        /// </summary>
        private static Dictionary<int, Hashtable> m_CachedAssets = new Dictionary<int, Hashtable>();
        private static object LoadAsset(CatalogElement element, bool shouldLoadSubAssets, bool cacheAsset)
        {
            // Edit mode or cacheAsset false loads directly and stores nothing.
            if(!Application.isPlaying || !cacheAsset)
            {
               if(shouldLoadSubAssets)
                {
                    return Resources.LoadAll<Sprite>(element.assetPath);
                }

                return Resources.Load<Sprite>(element.assetPath);
            }


            int catalogHash = element.catalogName.GetHashCode();
            int hash = element.hash;

            if(!m_CachedAssets.ContainsKey(catalogHash))
            {
                m_CachedAssets.Add(catalogHash, new Hashtable());
            }

            // A stored null also counts as a hit, so a missing asset is not looked up again until
            // the cache is cleared.
            if(m_CachedAssets[catalogHash].ContainsKey(hash))
            {
                return m_CachedAssets[catalogHash][hash];
            }

            object obj = null;
            if (shouldLoadSubAssets)
            {
                obj = Resources.LoadAll<Sprite>(element.assetPath);
            }
            else
            {
                obj = Resources.Load<Sprite>(element.assetPath);
            }

            m_CachedAssets[catalogHash][hash] = obj;

            return obj;
        }

        internal static Sprite LoadSprite(CatalogElement element, bool cacheAsset = true)
        {
            object obj = LoadAsset(element, false, cacheAsset);

            if(obj is Sprite)
            {
                return obj as Sprite;
            }

            if(obj is Sprite[])
            {
				MAR.Logging.MARLogger.LogWarning("Resource Loader", element.name + " was cached as a Sprite Sheet but was requested as a Sprite. It's not a good idea to cross load types.");
                Sprite[] sprites = obj as Sprite[];
                // A cached sheet answers a single-sprite request with its first sprite.
                return sprites[0];
            }

            return null;
        }

        internal static Sprite[] LoadSpriteAndSubAssets(CatalogElement element, bool cacheAsset = true)
        {
            object obj = LoadAsset(element, true, cacheAsset);

            if (obj is Sprite[])
            {
                return obj as Sprite[];
            }

            if (obj is Sprite)
            {
				MAR.Logging.MARLogger.LogWarning("Resource Loader", element.name + " was cached as a Sprite but was requested as a Sprite Sheet. It's not a good idea to cross load types.");
                // A cached single sprite is wrapped in a one-element array.
                return new Sprite[] { obj as Sprite };
            }

            return null;
        }

        public static void ClearCache()
        {
            m_CachedAssets.Clear();
            // Dropping the cache references first lets UnloadUnusedAssets release sprites that
            // nothing else references.
            Resources.UnloadUnusedAssets();
        }

        public static void UnloadAssetsForCatalog(string catalogname)
        {
            int assetHash = catalogname.GetHashCode();

            if (m_CachedAssets.ContainsKey(assetHash))
            {
                // Every sprite, including each one in a sheet, is unloaded before the catalog
                // entry is removed.
                foreach (object asset in m_CachedAssets[assetHash].Values)
                {
                    if (asset is Sprite[])
                    {
                        foreach (Sprite spr in (Sprite[])asset)
                        {
                            Resources.UnloadAsset(spr);
                        }
                    }
                    else if (asset is Sprite)
                    {
                        Resources.UnloadAsset((Sprite)asset);
                    }
                }

                m_CachedAssets.Remove(assetHash);
                //For Sanity - Probably not needed
                System.GC.Collect();
            }
        }
    }
}
