/*
 * Base controller for an inventory meter widget: it loads the widget prefab from a resource path,
 * mounts it hidden under a parent transform, and keeps its view for subclasses. Start caches the
 * local player. CreateWidget then runs the OnCreate, OnShow, UpdateMeterPCT chain, whose base
 * versions do nothing beyond calling each other.
 */
using UnityEngine;using Alvotia.ResourceManagement;
using Alvotia.Audio;using Alvotia;
using TMPro;

namespace Beldabex{
/// <summary>
/// Inventory widget ctrl.
/// </summary>
public class InvWidgetCtrl : MonoBehaviour
{
    /// <summary>
    /// The close delay.
    /// </summary>
    protected const float k_closeDelay = 5f;

    /// <summary>
    /// The debug.
    /// </summary>
    [SerializeField] protected bool m_debug = false;

    /// <summary>
    /// The widget file path.
    /// </summary>
    [SerializeField] protected string m_widgetFilePath = string.Empty;

    /// <summary>
    /// The parent.
    /// </summary>
    [SerializeField, Space(10)]
    protected RectTransform m_parent;

    /// <summary>
    /// The widget view.
    /// </summary>
    protected InvWidgetView m_widgetView;
    
    #region Controller Fields
    protected Player m_player;
    protected float m_timeRemaining;
    protected int m_inventoryItemCount;
    protected int m_expectedItemCount;
    
    #endregion

    
    #region Animation Variables
    [SerializeField] protected float m_needleSlidingSpeed = 1f;
    #endregion

    #region Widget Behaviour
    protected void CreateWidget()
    {
        // The prefab is created through ResourceManager.Inventory from m_widgetFilePath; a null
        // result is logged only when m_debug is on.
        GameObject widgetObject = ResourceManager.Inventory.CreateResourceAtPath(m_widgetFilePath);
        if (widgetObject != null)
        {
            Transform widgetTransform = widgetObject.transform;
    
            widgetTransform.SetParent(m_parent);
            widgetTransform.localPosition = Vector3.zero;
            widgetTransform.localScale = Vector3.one;
    
            // The widget starts inactive, and showing it is left to subclasses.
            widgetObject.SetActive(false);
    
            m_widgetView = widgetObject.GetComponent<GreenhouseWidgetView>();
            if (m_widgetView == null && m_debug)
            {
                Debug.LogError("Inventory Widget prefab does not have a Inventory Widget View component!");
            }
        }
        else if (m_debug)
        {
            Debug.LogError("Inventory Widget prefab was not found!");
        }
        // OnCreate runs even when loading failed, so overrides must handle a null m_widgetView.
        OnCreate();
    }

    #endregion

    #region MonoBehaviours
    // Sets references
    protected virtual void Start()
    {
        // Read in Start, so PlayerManager must have a local player by the time this component
        // starts.
        m_player = Singleton<PlayerManager>.Instance.LocalPlayer;
    }

    protected virtual void Update()
    {
        
    }

    protected virtual void OnDestroy()
    {
        
    }
    #endregion

    #region INVENTORY WIDGET METHODS

    /// <summary>
    /// Updates the meter PCT.
    /// </summary>
    protected virtual void UpdateMeterPCT()
    {

    }

    #endregion

    #region VIRTUAL METHODS
    protected virtual void OnCreate()
    {
        // Creation falls straight through to OnShow, which refreshes the meter.
        OnShow();
    }

    protected virtual void OnShow()
    {
        UpdateMeterPCT();
    }

    protected virtual void OnHide()
    {
    
    }
    #endregion
}
}
