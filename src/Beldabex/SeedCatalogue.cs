/*
 * A catalog over seed entries that adds in-place sorting of an entry list by one chosen stat. The
 * comparer passes each pair's greater-than and less-than results to AssessEquality, which yields a
 * comparison value, and then scales that value by the sort order's integer value.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Beldabex
{
    public class SeedCatalogue<EntryType> : WELRIVEX.Catalog<EntryType> 
                                            where EntryType : SeedEntry_Depricated
    {
        /// <summary>
        /// Without a sort order, this overload sorts in descending order.
        /// </summary>
        public static void SortByStat(ref List<EntryType> entries, SeedEntry_Depricated.Stat stat)
        {
            SortByStat(ref entries, stat, SortOrder.Descending);
        }
    
        /// <summary>
        /// Sorts the given list in place, so entries must not be null.
        /// </summary>
        public static void SortByStat(ref List<EntryType> entries, SeedEntry_Depricated.Stat stat, SortOrder sortOrder)
        {
            entries.Sort((EntryType x, EntryType y) =>
            {
                int val = 0;
                switch(stat)
                {
                    case SeedEntry_Depricated.Stat.Fragrance:
                        AssessEquality((x.Fragrance > y.Fragrance), (x.Fragrance < y.Fragrance), out val);
                        break;
                    case SeedEntry_Depricated.Stat.Brilliance:
                        AssessEquality((x.Brilliance > y.Brilliance), (x.Brilliance < y.Brilliance), out val);
                        break;
                    case SeedEntry_Depricated.Stat.Presence:
                        AssessEquality((x.Presence > y.Presence), (x.Presence < y.Presence), out val);
                        break;
                    case SeedEntry_Depricated.Stat.Longevity:
                        AssessEquality((x.Longevity > y.Longevity), (x.Longevity < y.Longevity), out val);
                        break;
                    case SeedEntry_Depricated.Stat.Rarity:
                        AssessEquality((x.Rarity > y.Rarity), (x.Rarity < y.Rarity), out val);
                        break;
                    // An unlisted stat leaves val at 0, so every pair compares equal. List.Sort is
                    // not stable, so entries may still change order.
                    default:
                        break;
                }
                return val * (int)sortOrder;
            });
        }
    }
}
