/*
 * Looks up resource paths for arrangement bases through the inherited integer-indexed catalog,
 * using a typed enum for the slot index. Two static helpers turn a base size variant into a slot
 * index: one picks the icon slot and the other picks the arrangement slot. They return plain ints
 * that match the enum values, so the result can be cast back to the enum for GetPath.
 */
using UnityEngine;
using Alvotia.Cataloging;


namespace Beldabex
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Beldabex/Catalogs/Arrangement Base Path Catalog", fileName = "ArrangementBasePathCatalog")]
    public class ArrangementBasePathCatalog : ResourcePathCatalog
    {
        /// <summary>
        /// Each member's integer value is the slot index passed to the inherited lookup. Reordering
        /// or inserting a member changes the index of every member after it. Counting from Icon =
        /// 0, IconShortWide is 4 and ArrangementTallWide is 6.
        /// </summary>
        public enum ArrangementBaseResourceType
        {
            Icon = 0,
            LockedIcon,
            IconTallWide,
            IconTallNarrow,
            IconShortWide,
            IconShortNarrow,
            ArrangementTallWide,
            ArrangementTallNarrow,
            ArrangementShortWide,
            ArrangementShortNarrow,
        };



        /// <summary>
        /// Casts the enum to its integer slot and returns whatever the inherited lookup gives for
        /// that id and slot.
        /// </summary>
        public virtual string GetPath(string id, ArrangementBaseResourceType pathIndex)
        {
            string retVal = base.GetPath(id, (int)pathIndex);
            return retVal;
        }


        public static int IconVariantToResourceIndex(ArrangementData.BaseVariantType variant)
        {
            return IconVariantToResourceIndex((int)variant);
        }

        /// <summary>
        /// Only the four named size variants get a sized icon slot. Any other value, including
        /// out-of-range ints, falls back to the generic Icon slot, 0. For example, ShortWide maps
        /// to IconShortWide, which is 4.
        /// </summary>
        public static int IconVariantToResourceIndex(int variant)
        {
            int retVal;
            switch(variant)
            {
                case (int)ArrangementData.BaseVariantType.ShortNarrow:
                    retVal = (int)ArrangementBaseResourceType.IconShortNarrow;
                    break;

                case (int)ArrangementData.BaseVariantType.ShortWide:
                    retVal = (int)ArrangementBaseResourceType.IconShortWide;
                    break;

                case (int)ArrangementData.BaseVariantType.TallNarrow:
                    retVal = (int)ArrangementBaseResourceType.IconTallNarrow;
                    break;

                case (int)ArrangementData.BaseVariantType.TallWide:
                    retVal = (int)ArrangementBaseResourceType.IconTallWide;
                    break;

                default:
                    retVal = (int)ArrangementBaseResourceType.Icon;
                    break;
            }
            return retVal;
        }

        public static int VariantToResourceIndex(ArrangementData.BaseVariantType variant)
        {
            return VariantToResourceIndex((int)variant);
        }

        /// <summary>
        /// This mapping has no TallWide case. TallWide and every unmatched value both reach the
        /// default, ArrangementTallWide, which is 6. So unlike the icon mapping, it never falls
        /// back to a generic slot.
        /// </summary>
        public static int VariantToResourceIndex(int variant)
        {
            int retVal;
            switch(variant)
            {
                case (int)ArrangementData.BaseVariantType.ShortNarrow:
                    retVal = (int)ArrangementBaseResourceType.ArrangementShortNarrow;
                    break;

                case (int)ArrangementData.BaseVariantType.ShortWide:
                    retVal = (int)ArrangementBaseResourceType.ArrangementShortWide;
                    break;

                case (int)ArrangementData.BaseVariantType.TallNarrow:
                    retVal = (int)ArrangementBaseResourceType.ArrangementTallNarrow;
                    break;

                default:
                    retVal = (int)ArrangementBaseResourceType.ArrangementTallWide;
                    break;
            }
            return retVal;
        }
    }
}
