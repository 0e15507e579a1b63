namespace Alvotia.Progression.Experience
{
    /// <summary>
    /// The level table: each level's data, and the level at which an unlockable (or a count of
    /// it) unlocks.
    /// </summary>
    public interface ILevelDataProvider<LevelDataType>
    {
        LevelDataType GetLevelData(int level);
        int GetUnlockLevel(string unlockableID);
        int GetUnlockLevel(string unlockableID, int count);
    }
}
