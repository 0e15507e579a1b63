using System.Collections.Generic;

using UnityEngine;
namespace Beldabex{
/// <summary>
/// Expansion data.
/// </summary>

public abstract class StorageData
{
    /// <summary>
    /// The expansion data structure
    /// </summary>
    protected ExpansionData m_expData = new ExpansionData();

    // Implement any storage data specific fields in derived classes

    #region Back End

    /// <summary>
    /// Loads the expansion data.
    /// </summary>
    protected abstract void LoadExpansionData();

    /// <summary>
    /// Unloads the expansion data.
    /// </summary>
    protected abstract void UnloadExpansionData();

    /// <summary>
    /// Gets the expansion data.
    /// </summary>
    /// <returns>The expansion data.</returns>
    public abstract ExpansionData GetExpansionData();
    #endregion
}

#region Expansion Data structures
/// <summary>
/// Expansion data.
/// </summary>
public class ExpansionData
{
    /// <summary>
    /// Null when no manifest data was found.
    /// </summary>
    public List<ExpansionItemData> ItemData;   // Item requirements and count.
    /// <summary>
    /// Capacity added by one upgrade, taken from the first manifest level.
    /// </summary>
    public int sizeIncrement;                  // Size added by upgrading.
}

/// <summary>
/// Expansion item data.
/// </summary>
public class ExpansionItemData
{
    public string id = string.Empty;    // ID
    public int count;                   // Count required.    
}
#endregion
}
