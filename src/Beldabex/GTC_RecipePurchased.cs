/*
 * Tutorial condition that is true when the local player's greenhouse has an entry for the recipe
 * id and that entry's data is marked purchased. There is no invert option.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_RecipePurchased : ITutorialCondition
    {
        private readonly string m_recipeId;

        private GTC_RecipePurchased()
        {}
        
        public GTC_RecipePurchased(string recipeId)
        {
            m_recipeId = recipeId;
        }

        public bool Evaluate()
        {
            if(Singleton<PlayerManager>.Instance == null)
            {
                return false;
            }
            
            if(Singleton<PlayerManager>.Instance.LocalPlayer == null)
            {
                return false;
            }

            Alvotia.Inventory.InventoryEntry<GreenhouseItemData> entry = Singleton<PlayerManager>.Instance.LocalPlayer.Greenhouse.GetEntry(m_recipeId);
            // An id with no greenhouse entry counts as not purchased, as do a missing manager or
            // missing local player.
            if(entry == null)
            {
                return false;
            }
            return entry.Data.IsPurchased;
        }
    }
}
