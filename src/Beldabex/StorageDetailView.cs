/*
 * Abstract dialog base for a storage detail screen, holding a confirm label, a subshop view and
 * the item category currently shown; refresh, close and confirm are empty virtual hooks for
 * subclasses.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using Alvotia;
using TMPro;
using Alvotia.ResourceManagement;

using Object = UnityEngine.Object;
using StringBuilder = System.Text.StringBuilder;
namespace Beldabex{
/// <summary>
/// Dialog view.
/// </summary>
public abstract class StorageDetailView : BaseDialog
{
    /// <summary>
    /// Undefined is -1 so no category uses zero by default; the rest count from Flower = 0 up to
    /// Assorted = 3.
    /// </summary>
    public enum InvItemType : int { Undefined = -1, Flower = 0, Tool, MapEntity, Assorted }
    [SerializeField] TextMeshProUGUI m_confirmBtnTxt;
    [SerializeField] protected SubshopView m_subshopView;
    [HideInInspector] public InvItemType m_displayType = InvItemType.Undefined;

    #region MONOBEHAVIOUR
    protected virtual void Start()
    {
        
    }

    #endregion

    #region METHODS (VIRTUAL)

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    public virtual void Refresh(bool refreshIcons = true)
    {

    }

    public virtual void FireCloseEvent()
    {
        
    }

    public virtual void FireConfirmEvent()
    {
       
    }
    #endregion
    
}
}
