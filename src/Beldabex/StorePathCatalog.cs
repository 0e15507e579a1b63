using Beldabex;
using Alvotia.Cataloging;
using System;
using System.IO;
using UnityEngine;

namespace Beldabex
{
    /// <summary>
    /// Add to your project by:
    /// right click in Project window:
    /// Create>Beldabex>Catalogs>Store Path Catalog
    /// </summary>
    [Serializable, CreateAssetMenu(menuName = "Beldabex/Catalogs/Store Path Catalog", fileName = "StorePathCatalog")]
    public class StorePathCatalog : ResourcePathCatalog
    {
        //must be identical to the index values in the catalog
        public enum StoreResourceType
        {
            /// <summary>
            /// The numbering must match the path index order stored in the catalog asset;
            /// reordering the members changes which path is returned.
            /// </summary>
            UI = 0,
            Sale,
			BestOption,
        }

        /// <summary>
        /// Typed wrapper over the index-based lookup in ResourcePathCatalog.
        /// </summary>
        public virtual string GetPath(string id, StoreResourceType pathIndex)
        {
            string retString = GetPath(id, (int)pathIndex);
            return retString;
        }
    }
}
