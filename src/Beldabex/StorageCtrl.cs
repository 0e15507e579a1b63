/*
 * Abstract base for a storage building's controller: it hooks the map entity's edit start and
 * finish events to the abstract selection handlers, and in Start it builds the BeldabexStorageData
 * for m_storageKey.
 */
using UnityEngine;
namespace Beldabex{
/// <summary>
/// Storage controller
/// </summary>
public abstract class StorageCtrl : DataSource
{
    [SerializeField] protected string m_storageKey = "grnhouse";
    [SerializeField] protected MapEntityCtrl m_mapEntity;
    protected BeldabexStorageData m_storageData;
    protected StorageUpgradeCtrl m_upgradeCtrl;

    #region Monobehaviours

    public virtual void Start()
    {
        if (m_mapEntity != null)
        {
            m_mapEntity.EditEntityStartedEvent += OnStorageSelected;
            m_mapEntity.EditEntityFinishedEvent += OnStorageDeselected;
        }

        // Created after the event hookup. Construction reads the local player and loads manifest
        // values at once, so PlayerManager must have a local player by Start.
        m_storageData = new BeldabexStorageData(m_storageKey);
    }



    public virtual void OnDestroy()
    {
      
    }
    #endregion

    #region DataSource
    public override void CellAtIndex(InfiniteScrollCell cell, int index)
    {
        
    }

    /// <summary>
    /// Entity events
    /// </summary>
    /// <param name="entity"></param>

    public abstract void OnStorageSelected(MapEntityCtrl entity);
    public abstract void OnStorageDeselected(MapEntityCtrl entity);

    protected virtual void OnStorageUpgradePurchased(Alvotia.IDialog dialog)
    {
        
    }
    #endregion
}
}
