/*
 * Tutorial action that replaces the flower shop's greenhouse inventory with a scripted fixed-size
 * inventory built from parallel flower and quantity arrays.
 */
using UnityEngine;
using Alvotia.Inventory;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_OverrideArrangementInventory : ITutorialAction
    {
        private readonly string[] m_flowers;
        private readonly int[] m_quantities;

        private GTA_OverrideArrangementInventory() { }

        public GTA_OverrideArrangementInventory(string[] flowers, int[] quantities)
        {
            // Null arrays become empty ones, so a null flower list yields an empty override
            // inventory.
            m_flowers = flowers != null ? flowers : new string[0];
            m_quantities = quantities != null ? quantities : new int[0];
        }

        public void Invoke()
        {
            FlowerShopCtrl flowerShopCtrl = Object.FindObjectOfType<FlowerShopCtrl>();
            if (flowerShopCtrl != null)
            {
                FixedSizeInventory<GreenhouseItemData> inventory = new FixedSizeInventory<GreenhouseItemData>();
                for (int i = 0; i < m_flowers.Length; ++i)
                {
                    // Flowers past the end of the quantity array reuse the last quantity; e.g.
                    // flowers {a, b, c} and quantities {3, 1} give counts 3, 1, 1.
                    int quantityIndex = Mathf.Min(i, m_quantities.Length-1);
                    InventoryEntry<GreenhouseItemData> entry = new InventoryEntry<GreenhouseItemData>();
                    entry.Data = new GreenhouseItemData(m_flowers[i], 5, true);
                    entry.Count = m_quantities[quantityIndex];
                    // The size grows by each entry's count, so the final size is the sum of all
                    // counts: 5 in that example.
                    inventory.SetSize(inventory.Size + m_quantities[quantityIndex]);
                    inventory.AddEntry(entry, false, null);
                }
                flowerShopCtrl.GreenhouseInventoryOverride = inventory;
            }
        }
    }
}
