/*
 * Typed path lookup for map entities: Inventory is slot 0 and OverWorld is slot 1. GetPath returns
 * the inherited integer lookup's path for the given id and slot.
 */
using UnityEngine;
using Alvotia.Cataloging;


namespace Beldabex
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Beldabex/Catalogs/Map Entity Path Catalog", fileName = "MapEntityPathCatalog")]
    public class MapEntityPathCatalog : ResourcePathCatalog
    {
        public enum MapEntityResourceType
        {
            Inventory = 0,
            OverWorld,
        };



        public virtual string GetPath(string id, MapEntityResourceType pathIndex)
        {
            string retVal = base.GetPath(id, (int)pathIndex);
            return retVal;
        }

    }
}
