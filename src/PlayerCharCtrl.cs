/*
 * Base for UI controllers that take the PlayerManager's current player on Start and cache its
 * experience manager and resource inventory for subclasses.
 */
using UnityEngine;
using Beldabex;
using Alvotia;

public class PlayerCharCtrl : MonoBehaviour
{
    // Data source
    protected Player m_player = null;
    protected Alvotia.Progression.Experience.ExperienceManager<BeldabexLevelData> m_experience = null;
    protected Alvotia.Inventory.Inventory<Alvotia.Inventory.ItemData> m_resource = null;

    /// <summary>
    /// Use to retrieve player source
    /// </summary>
    protected virtual void Start()
    {
        // The player is read once at Start, so a later change of current player is not picked up.
        m_player = PlayerManager.Instance.CurrentPlayer;
        m_experience = m_player.Experience;
        m_resource = m_player.Resources;
    }

    protected virtual void OnDestroy()
    {
        
    }
    


}
