/*
 * Counts how many display stands a player owns and how many are free. All three methods repeat one
 * rule: a catalog stand counts when its CostScore is zero or less, or when the player's resources
 * hold a positive count under the stand's ID. A stand is occupied if it holds an arrangement or an
 * arrangement reward in the player's flower shop data. GetDisplayStandInfo also picks the lowest
 * index that nothing occupies.
 */
using System.Collections.Generic;

namespace Beldabex
{
    public static class DisplayStandExtensions
    {
        public static int GetTotalStands (this Player player)
        {
            List<string> rewardIds = new List<string>();
            foreach (KeyValuePair<string, DisplayStandEntry> pair in BeldabexResources.DisplayStandCatalog)
            {
                DisplayStandEntry itemEntry = pair.Value;
                // Free stands count without a lookup; a paid stand with no resource entry for the
                // player stays uncounted.
                bool result = (itemEntry.CostScore <= 0);

                if (result == false)
                {
                    int itemCount = 0;
                    if (player.Resources.TryGetCount(itemEntry.ID, out itemCount))
                    {
                        result = (itemCount > 0);
                    }
                }

                if (result)
                {
                    rewardIds.Add(itemEntry.ID);
                }
            }

            return rewardIds.Count;
        }

        public static int GetAvailableStands (this Player player)
        {
            int standsAvailable = 0;

            List<string> rewardIds = new List<string>();
            foreach (KeyValuePair<string, DisplayStandEntry> pair in BeldabexResources.DisplayStandCatalog)
            {
                DisplayStandEntry itemEntry = pair.Value;
                bool result = (itemEntry.CostScore <= 0);

                if (result == false)
                {
                    int itemCount = 0;
                    if (player.Resources.TryGetCount(itemEntry.ID, out itemCount))
                    {
                        result = (itemCount > 0);
                    }
                }
                
                if (result)
                {
                    rewardIds.Add(itemEntry.ID);
                }
            }
            standsAvailable = rewardIds.Count;

            // Occupied stands are subtracted directly from the owned count; for example, 3 owned
            // stands, one arrangement and one reward give 1.
            return standsAvailable - player.FlowerShopData.arrangementData.Count - player.FlowerShopData.arrangementRewardData.Count;
        }

        public static void GetDisplayStandInfo (this Player player, out int totalStands, out int availableStands, out int nextStandIndex)
        {
            totalStands = 0;
            availableStands = 0;
            // -1 means no stand is free; it is replaced only when availableStands is positive.
            nextStandIndex = -1;

            List<string> rewardIds = new List<string>();
            foreach (KeyValuePair<string, DisplayStandEntry> pair in BeldabexResources.DisplayStandCatalog)
            {
                DisplayStandEntry itemEntry = pair.Value;
                bool result = (itemEntry.CostScore <= 0);

                if (result == false)
                {
                    int itemCount = 0;
                    if (player.Resources.TryGetCount(itemEntry.ID, out itemCount))
                    {
                        result = (itemCount > 0);
                    }
                }

                if (result)
                {
                    rewardIds.Add(itemEntry.ID);
                }
            }
            totalStands = rewardIds.Count;

            availableStands = totalStands - player.FlowerShopData.arrangementData.Count - player.FlowerShopData.arrangementRewardData.Count;
            if (availableStands > 0)
            {
                // Stand indices are taken as 0 to totalStands-1, and each occupied index is struck
                // out. List.Remove drops one match and ignores indices that are not in the list.
                // Example: 4 stands, arrangements on 0 and 2 and a reward on 1 leave [3], so
                // nextStandIndex is 3 and availableStands is 1.
                List<int> indices = new List<int>();
                for (int i = 0; i < totalStands; i++)
                {
                    indices.Add(i);
                }

                for (int i = 0; i < player.FlowerShopData.arrangementData.Count; i++)
                {
                    int arrangementIndex = player.FlowerShopData.arrangementData[i].displayStandIndex;
                    indices.Remove(arrangementIndex);
                }

                for (int i = 0; i < player.FlowerShopData.arrangementRewardData.Count; i++)
                {
                    int arrangementRewardIndex = player.FlowerShopData.arrangementRewardData[i].displayStandIndex;
                    indices.Remove(arrangementRewardIndex);
                }

                nextStandIndex = indices[0];
            }
        }
    }
}
