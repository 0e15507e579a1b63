using System;
using MAR.Catalogs;

namespace MAREngine.Components
{
    /// <summary>Represents a manually loaded resource - allows you to add as many resources as you want</summary>
    [Serializable]
    public class MARResource 
    {
        [UnityEngine.SerializeField]
        private ResourceCatalog m_ResourceCatalog;
        [UnityEngine.SerializeField]
        private string m_Assetname;

        /// <summary>The name of the resource</summary>
        public string assetname { 
            get { return m_Assetname; }
            set { m_Assetname = value; }
        }

        /// <summary>Gets the resource as a Sprite</summary>
        public UnityEngine.Sprite sprite
        {
            // Each read asks the catalog again, so the result follows the active package; a null
            // catalog throws NullReferenceException.
            get { return resourceCatalog.GetResource(m_Assetname); }
        }

        /// <summary>
        /// The catalog that this resource is found in
        /// </summary>
        public ResourceCatalog resourceCatalog {
            get { return m_ResourceCatalog; }
            set { m_ResourceCatalog = value; }
        }
        /// <summary>Implicit cast from MARResource to a Sprite, so its no longer needed to specify getting the Sprite resource from the catalog.</summary>
        public static implicit operator UnityEngine.Sprite(MARResource resource)
        {
            return resource.sprite;
        }
    }
}
