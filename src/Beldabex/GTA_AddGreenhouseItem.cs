/*
 * Tutorial action that makes sure the local player's greenhouse has an entry for an item id,
 * creating one with the given tag and purchased flag when it is absent, then adds the requested
 * count. The three-argument constructor marks the item as purchased.
 */
using Alvotia;
using Alvotia.Inventory;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_AddGreenhouseItem : ITutorialAction
    {
        private readonly string m_id;
        private readonly string m_tag;
        private readonly bool m_purchased;
        private readonly int m_count;

        private GTA_AddGreenhouseItem() { }

        public GTA_AddGreenhouseItem(string id, string tag, int count)
        {
            m_id = id;
            m_tag = tag;
            m_purchased = true;
            m_count = count;
        }

        public GTA_AddGreenhouseItem(string id, string tag, bool purchased, int count)
        {
            m_id = id;
            m_tag = tag;
            m_purchased = purchased;
            m_count = count;
        }

        public void Invoke()
        {
            if (Singleton<PlayerManager>.Instance.LocalPlayer != null)
            {
                Player player = Singleton<PlayerManager>.Instance.LocalPlayer;
                int tagAsInt = (int)BeldabexResources.StringToTag(m_tag);

                InventoryEntry<GreenhouseItemData> itemEntry = player.Greenhouse[m_id];
                // A new entry starts at count 0 with bounds 0 to int.MaxValue; an existing entry
                // keeps its data, so the tag and purchased flag are then ignored.
                if (itemEntry == null)
                {
                    GreenhouseItemData data = new GreenhouseItemData(m_id, tagAsInt, m_purchased);
                    itemEntry = new InventoryEntry<GreenhouseItemData>(data, 0, 0, int.MaxValue);
                    player.Greenhouse.AddEntry(itemEntry, true, null);
                }

                // A count of zero or less only makes sure the entry exists.
                if (m_count > 0)
                {
                    Singleton<PlayerManager>.Instance.LocalPlayer.Greenhouse.IncrementCountAndClamp(m_id, m_count, null, true, tagAsInt);
                }
            }
        }
    }
}
