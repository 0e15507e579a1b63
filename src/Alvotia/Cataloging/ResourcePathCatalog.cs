/*
 * Maps string IDs to lists of resource paths. Each path is returned prefixed with a shared
 * directory. A lookup finds the first set whose ID matches, takes the path at the requested
 * position, and returns it only when that path is non-empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alvotia.Cataloging
{
    [Serializable]
    [CreateAssetMenuAttribute(menuName = "Beldabex/Catalogs/Resource Path Catalog", fileName = "ResourcePathCatalog")]
    public class ResourcePathCatalog : ScriptableObject
    {
        public enum ResourceType
        {
            Undefined = -1,
            UI,
            World
        }

        /// <summary>
        /// Prepended verbatim, so it must carry its own trailing separator if one is needed.
        /// </summary>
        [SerializeField]
        protected string m_directory = string.Empty;

        [SerializeField]
        protected List<ResourcePathSet> m_resourcePaths = new List<ResourcePathSet>();

        public bool m_allowDebug = true;

        public string Directory
        {
            get { return m_directory; }
        }

        /// <summary>
        /// Linear scan returning the first set with a matching ID; duplicate IDs after it are never
        /// reached, and null means no match.
        /// </summary>
        public virtual ResourcePathSet GetPathSet(string id)
        {
            ResourcePathSet pathSet = null;

            foreach(ResourcePathSet rps  in m_resourcePaths)
            {
                if (rps.m_ID.Equals(id))
                {
                    pathSet = rps;
                    break;
                }
            }

            return pathSet;
        }

        public virtual string GetPath(string id, int pathIndex)
        {
            ResourcePathSet pathSet = GetPathSet(id);
            string path = string.Empty;
            // A missing set or a pathIndex past the end gives an empty path instead of an
            // exception.
            if(pathSet != null && pathSet.m_resourcePaths.Count > pathIndex)
            {
                path = pathSet.m_resourcePaths[pathIndex];
            }

            // An empty path stays empty rather than returning just the directory; e.g. directory
            // "UI/" with path "Button" gives "UI/Button".
            return path != string.Empty ? m_directory + path : string.Empty;
        }
    }

    [Serializable]
    public class ResourcePathSet
    {
        public string m_ID = string.Empty;
        public List<string> m_resourcePaths = new List<string>();
    }
}
