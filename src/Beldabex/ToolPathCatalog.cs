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
    /// Create>Beldabex>Catalogs>Tool Path Catalog
    /// </summary>
    [Serializable, CreateAssetMenu(menuName = "Beldabex/Catalogs/Tool Path Catalog" ,fileName = "ToolPathCatalog")]
    public class ToolPathCatalog : ResourcePathCatalog
    {
        //must be identical to the index values in the catalog
        public enum ToolResourceType
        {
            /// <summary>
            /// The numbering must match the path index order in the catalog asset; Inventory is
            /// index 0.
            /// </summary>
            Inventory = 0,
            OverWorld,
            Rewards
        }

        /// <summary>
        /// Typed wrapper that casts the enum to the catalog's int path index.
        /// </summary>
        public virtual string GetPath(string id, ToolResourceType pathIndex)
        {
            string retString = GetPath(id, (int)pathIndex);
            return retString;
        }
    }
}
