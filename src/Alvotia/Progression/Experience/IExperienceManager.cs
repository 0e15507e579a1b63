/*
 * Contract for tracking a player's experience against a level table read through an
 * ILevelDataProvider. Initialize takes a starting experience and the current level's data, with
 * the next level's data optional. IsUnlocked also hands back, through its out parameter, the level
 * at which the given id unlocks.
 */
using UnityEngine;

namespace Alvotia.Progression.Experience
{
    /// <summary>
    /// Experience and level of a player (ExperienceManager is the implementation).
    /// </summary>
    public interface IExperienceManager<LevelDataType> where LevelDataType : LevelData
    {
        int Level { get; }
        float Experience { get; }
        float ExperienceTarget { get; }
        float ExperienceLeft { get; }
        ILevelDataProvider<LevelDataType> LevelDataProvider { get; set; }
        LevelDataType LevelData { get; }
        LevelDataType NextLevelData { get; }

        bool Initialize(int experience, LevelDataType levelData, LevelDataType nextLevelData = null);
        LevelDataType GetLevelData(int level);
        void IncrementExperience(int experience, GameObject origin = null);
        bool IsUnlocked(string id, out int unlockLevel);
    }
}
