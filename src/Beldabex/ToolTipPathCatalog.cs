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
    /// Create>Beldabex>Catalogs>ToolTip Path Catalog
    /// </summary>
    [Serializable, CreateAssetMenu(menuName = "Beldabex/Catalogs/ToolTip Path Catalog", fileName = "ToolTipPathCatalog")]
    public class ToolTipPathCatalog : ResourcePathCatalog
    {
        //must be identical to the index values in the catalog
        public enum ToolTipResourceType
        {
            /// <summary>
            /// Index 0 is the only path slot that this enum exposes.
            /// </summary>
            UI = 0,
        }

        /// <summary>
        /// Typed wrapper that casts the enum to the catalog's int path index.
        /// </summary>
        public virtual string GetPath(string id, ToolTipResourceType pathIndex)
        {
            string retString = GetPath(id, (int)pathIndex);
            return retString;
        }
    }
}
