/*
 * Level data source for tests: ten levels, 0 to 9, built on first use, each with an experience
 * target of 500 times its level.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alvotia.Progression.Experience
{
    public class TestLevelDataProvider : ILevelDataProvider<LevelData>
    {
        List<LevelData> m_levelData;

        //  ************************************************************************************************************************

        public LevelData GetLevelData(int level)
        {
            if (m_levelData == null)
            {
                m_levelData = new List<LevelData> ();

                for (int i = 0; i < 10; ++i)
                {
                    // Level i needs i * 500, so level 0 has a target of 0 and level 9 a target of
                    // 4500.
                    m_levelData.Add(new LevelData(i, i * 500));
                }
            }

            LevelData currentData = null;
            
            // Levels from 10 up return null, which ExperienceManager reads as the last level
            // having been reached. A negative level reaches the list indexer, which throws
            // ArgumentOutOfRangeException.
            if (level < m_levelData.Count)
            {
                currentData = m_levelData[level];
            }
            
            return currentData;
        }

        //  ------------------------------------------------------------------------------------------------------------------------

        public int GetUnlockLevel(string unlockableID)
        {
            // Returning 0 makes ExperienceManager.IsUnlocked report every ID as unlocked.
            return 0;
        }
        
        public int GetUnlockLevel(string unlockableID, int count)
        {
            return 0;
        }

        //  ************************************************************************************************************************
        //  ************************************************************************************************************************
    }   
}
