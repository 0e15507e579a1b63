/*
 * Typed path lookup for flower resources. GetPath casts the resource type, from Shop (0) through
 * Inventory (5), to the inherited integer slot index and returns that lookup's path for the id.
 */
using UnityEngine;
using Alvotia.Cataloging;


namespace Beldabex
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Beldabex/Catalogs/Flower Path Catalog", fileName = "FlowerPathCatalog")]
    public class FlowerPathCatalog : ResourcePathCatalog
    {
        public enum FlowerResourceType
        {
            Shop = 0,
            Rewards,
            OverWorld,
            Arrangement,
            Foliage,
            Inventory,
        };



        public virtual string GetPath(string id, FlowerResourceType pathIndex)
        {
            string retVal = base.GetPath(id, (int)pathIndex);
            return retVal;
        }

    }
}
