/*
 * Bundles one player's managers behind read-only getters; inventory, statistics and experience
 * managers are built when the Player is made and never reassigned, so their getters never return
 * null.
 */
using UnityEngine;

namespace WELRIVEX
{
    /// <summary>
    /// Groups the player's managers; Achievements stays null, as nothing here assigns it.
    /// </summary>
    public class Player
    {

        private AchievementManager m_achievement;
        /// <summary>
        /// Each Player builds its own instances, and every getter call returns that same object.
        /// </summary>
        private InventoryManager m_inventory = new InventoryManager();
        private StatisticsManager m_statistics = new StatisticsManager();
        private ExperienceManager m_experience = new ExperienceManager();

        public Player()
        {
        }

        
        public InventoryManager Inventory { get { return m_inventory; } }
        public AchievementManager Achievements { get { return m_achievement; } }
        public StatisticsManager Statistics { get { return m_statistics; } }
        public ExperienceManager Experience { get { return m_experience; } }

        public void CreateGuestDefaults(bool resetAll = true)
        {
        }
    }
}
