/*
 * Tutorial action that raises a resource's capacity and then its count in the local player's
 * resources. A positive max either extends the existing entry's Max or creates a fresh entry
 * capped at that max. A positive count is then added to the entry.
 */
using Alvotia;
using Alvotia.Inventory;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_AddResource : ITutorialAction
    {
        private readonly string m_id;
        private readonly string m_tag;
        private readonly int m_max;
        private readonly int m_count;

        private GTA_AddResource() { }

        public GTA_AddResource(string id, string tag, int count, int max)
        {
            m_id = id;
            m_tag = tag;
            m_max = max;
            m_count = count;
        }

        public void Invoke()
        {
            if (Singleton<PlayerManager>.Instance.LocalPlayer != null)
            {
                Player player = Singleton<PlayerManager>.Instance.LocalPlayer;
                int tagAsInt = (int)BeldabexResources.StringToTag(m_tag);

                if (m_max > 0)
                {
                    InventoryEntry<ItemData> itemEntry = player.Resources[m_id];
                    if (itemEntry != null)
                    {
                        //Need to change max
                        itemEntry = new InventoryEntry<ItemData>(itemEntry.Data, itemEntry.Count, itemEntry.Min, itemEntry.Max + m_max);
                        // The entry is rebuilt with Max plus m_max and added back through the same
                        // call used for new entries; e.g. Max 10 and m_max 5 give Max 15, with
                        // Count and Min unchanged.
                        player.Resources.AddEntry(itemEntry, true, null);
                    }
                    else
                    {
                        //Resource not found
                        //Create a new one
                        ItemData data = new ItemData(m_id, tagAsInt);
                        itemEntry = new InventoryEntry<ItemData>(data, 0, 0, m_max);
                        player.Resources.AddEntry(itemEntry, true, null);
                    }
                }

                // Runs after the max adjustment, so the count is added to the updated entry; zero
                // or less adds nothing.
                if (m_count > 0)
                {
                    Singleton<PlayerManager>.Instance.LocalPlayer.Resources.IncrementCountAndClamp(m_id, m_count, null, true, tagAsInt);
                }
            }
        }
    }
}
