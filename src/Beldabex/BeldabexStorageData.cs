using System.Collections.Generic;

using TinyJSON;

using UnityEngine;


namespace Beldabex{
/// <summary>
/// Beldabex storage data.
/// </summary>
public class BeldabexStorageData : StorageData
{
    #region JSON Keys
    /// <summary>
    /// Manifest key holding the list of upgrade levels; each level may carry an "addstorage" size
    /// and an "items" array.
    /// </summary>
    private const string k_unlockLevels = "unlockLevels";

    private const string k_addStorage = "addstorage";
    private const string k_items = "items";
    private const string k_id = "id";
    private const string k_count = "count";
    private const string k_increment = "increment";
    #endregion

    #region Data Fields
    // Input Fields for create ExpansionData structure.
    private int m_resourceIncrementCount;
    private int m_minResourceCost;

    protected string m_json = string.Empty;
    private string m_resourceKey = string.Empty; 
    
    /// <summary>
    /// Resolved when the object is constructed, so the player manager must already have a local
    /// player before any BeldabexStorageData is created.
    /// </summary>
    private Player m_player = Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="BeldabexStorageData"/> class.
    /// </summary>
    /// <param name="key">Key.</param>
    public BeldabexStorageData(string key)
    {
        m_resourceKey = key;
        LoadExpansionData();    
    }

    #region StorageData (Abstract methods that must be overridden)
    /// <summary>
    /// Loads the expansion data.
    /// </summary>
    protected override void LoadExpansionData()
    {

        if (Jalnodor.Libraries.Magic.Manifest.Instance != null)
        {
            // Only the subtree under m_resourceKey is dumped back to JSON text so SimpleJSON can
            // walk it; with no manifest instance m_json stays empty and nothing is loaded.
            m_json = JSON.Dump(Jalnodor.Libraries.Magic.Manifest.Instance.GetValue<Dictionary<string, object>>(null, new string[] { m_resourceKey }));
        }

        // An empty string means no manifest data, which leaves m_expData as the base class default
        // with a null ItemData list.
        if (m_json != string.Empty)
        {
            SimpleJSON.JSONNode rootNode = SimpleJSON.JSON.Parse(m_json);

            // Fill the expansion data structure with specifications form the manifest.
            if (rootNode != null)
            {
                SimpleJSON.JSONNode manifestData = rootNode[k_unlockLevels];

                ExpansionData storageData = new ExpansionData();
                storageData.ItemData = new List<ExpansionItemData>();

                // NOTE : Client specifications dictate that the initial add storage value should be the same for all storage increments.
                storageData.sizeIncrement = manifestData[0][k_addStorage].AsInt;    

                for (int i = 0; i < manifestData.Count; i++)
                {
                    SimpleJSON.JSONArray itemArray = manifestData[i][k_items].AsArray;                    
                    if (itemArray != null)
                    {
                        for (int j = 0; j < itemArray.Count; j++)
                        {
                            ExpansionItemData itemData = new ExpansionItemData();

                            // Set item ID requirements
                            itemData.id = itemArray[j][k_id];
                                                  
                            // Parse out count and increment to tabulate count requirement given player's inventory details.
                            int playerCount = m_player.Resources.Contains(m_resourceKey) ? m_player.Resources[m_resourceKey].Count : 0;
                            // These two fields are overwritten for every item, so after loading
                            // they hold only the last item's values; UpdateRequiredResources
                            // reuses them for all items.
                            m_resourceIncrementCount = itemArray[j][k_increment].AsInt;
                            m_minResourceCost = itemArray[j][k_count].AsInt;
                            // Cost grows linearly with upgrades owned, e.g. count 10, increment 5
                            // and 2 owned gives 10 + 5*2 = 20.
                            itemData.count = m_minResourceCost + (m_resourceIncrementCount * playerCount);                 

                            storageData.ItemData.Add(itemData);
                        }
                    }
                    // Items from every level are added to the same list, and the assignment
                    // repeats each pass, so the final result is one flat list.
                    m_expData = storageData;
                }
            }       
        }       
    }

    /// <summary>
    /// Unloads the expansion data.
    /// </summary>
    protected override void UnloadExpansionData()
    {
        
    }   
    #endregion

    /// <summary>
    /// Updates the required resources to acquire an upgrade sequence. 
    /// </summary>
    public void UpdateRequiredResources()
    {
        // Recomputes costs after a purchase using the cached count and increment, so every item
        // ends up with the same required count.
        int playerCount = m_player.Resources.Contains(m_resourceKey) ? m_player.Resources[m_resourceKey].Count : 0;

        // Throws if loading never ran past the empty-json check, because ItemData is then null.
        int itemCount = m_expData.ItemData.Count;
        for (int i = 0; i < itemCount; i++)
        {            
            m_expData.ItemData[i].count = m_minResourceCost + (m_resourceIncrementCount * playerCount);
        }
    }

    #region DataSource
    /// <summary>
    /// Gets the expansion data.
    /// </summary>
    /// <returns>The expansion data.</returns>
    public override ExpansionData GetExpansionData()
    {
        return m_expData;
    }
    #endregion
}
}
