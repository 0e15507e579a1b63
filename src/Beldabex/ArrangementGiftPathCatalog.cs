/*
 * Typed path lookup for arrangement gifts: GetPath casts Icon (0), LockedIcon (1) or Arrangement
 * (2) to the inherited integer slot index and returns that lookup.
 */
using UnityEngine;
using Alvotia.Cataloging;


namespace Beldabex
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Beldabex/Catalogs/Arrangement Gift Path Catalog", fileName = "ArrangementGiftPathCatalog")]
    public class ArrangementGiftPathCatalog : ResourcePathCatalog
    {
        public enum ArrangementGiftResourceType
        {
            Icon = 0,
            LockedIcon,
            Arrangement,
        };



        public virtual string GetPath(string id, ArrangementGiftResourceType pathIndex)
        {
            string retVal = base.GetPath(id, (int)pathIndex);
            return retVal;
        }

    }
}
