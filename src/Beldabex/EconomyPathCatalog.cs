/*
 * Typed path lookup for economy resources. Its only slot, UI, is index 0, and GetPath returns what
 * the inherited integer lookup gives for the id and that index.
 */
using UnityEngine;
using Alvotia.Cataloging;


namespace Beldabex
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Beldabex/Catalogs/Economy Path Catalog", fileName = "EconomyPathCatalog")]
    public class EconomyPathCatalog : ResourcePathCatalog
    {
        public enum EconomyResourceType
        {
            UI = 0
        };



        public virtual string GetPath(string id, EconomyResourceType pathIndex)
        {
            string retVal = base.GetPath(id, (int)pathIndex);
            return retVal;
        }

    }
}
