/*
 * Typed path lookup for arrangements: GetPath casts UI (0), Icon (1) or Upgrade (2) to the
 * inherited integer slot index and returns the base lookup's path.
 */
using UnityEngine;
using Alvotia.Cataloging;


namespace Beldabex
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Beldabex/Catalogs/Arrangement Path Catalog", fileName = "ArrangementPathCatalog")]
    public class ArrangementPathCatalog : ResourcePathCatalog
    {
        public enum ArrangementResourceType
        {
            UI = 0,
            Icon,
            Upgrade,
        };



        public virtual string GetPath(string id, ArrangementResourceType pathIndex)
        {
            string retVal = base.GetPath(id, (int)pathIndex);
            return retVal;
        }

    }
}
