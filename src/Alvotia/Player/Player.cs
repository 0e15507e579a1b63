/*
 * Plain data object for one player that holds the player's inventory; the Player property on
 * LocalPlayer creates one lazily and shares it.
 */
using UnityEngine;
using Alvotia.Inventory;

namespace Alvotia.Player
{
    public class Player
    {
        protected InventoryManager m_inventory;
        
        //  ************************************************************************************************************************

        public Player()
        {
            m_inventory = new InventoryManager ();
            // The inventory gets a DataStrategyLocal strategy before the constructor returns, so
            // no caller sees it without one.
            m_inventory.DataStrategy = new WELRIVEX.DataStrategyLocal ();
        }

        //  ************************************************************************************************************************

        /// <summary>
        /// Returns the player's inventory.
        /// </summary>
        /// <value>The inventory.</value>
        public InventoryManager Inventory
        {
            get
            {
                // Returns the InventoryManager made in the constructor; this class never reassigns
                // the field, so every read gives the same instance.
                return m_inventory;
            }
        }

        //  ************************************************************************************************************************

        public void CreateGuestDefaults(bool resetAll = true)
        {
            
        }
        
        //  ************************************************************************************************************************
        //  ************************************************************************************************************************
    }    
}
