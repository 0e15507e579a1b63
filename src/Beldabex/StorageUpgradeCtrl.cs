/*
 * Abstract controller for a storage upgrade dialog. Show loads the dialog prefab from
 * m_dialogFilePath, pushes it through DialogManager and subscribes to the view's purchase, close,
 * animation and destroy events. It then runs the subclass animation hook and builds the
 * requirement icons. Close and OnDialogDestroyed detach those handlers. Subclasses supply the
 * storage key, the requirement refresh and the animation response, and may use ScaleImage and
 * SavePlayerInventory.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Alvotia;
using Alvotia.ResourceManagement;using Alvotia.Audio;
using Object = UnityEngine.Object;
using Alvotia.Animation;
namespace Beldabex{
/// <summary>
/// Inventory storage expansion ctrl.
/// </summary>
public abstract class StorageUpgradeCtrl : MonoBehaviour
{
    #region Variable Fields
    /// <summary>
    /// The dialog file path.
    /// </summary>
    [SerializeField] protected static string m_dialogFilePath = string.Empty;

    [SerializeField] protected SfxPlayer m_onPurchaseSfx;

    [SerializeField] protected GameObject m_returnBtnBG;

    protected StorageUpgradeView m_dialogView;

    #endregion

    #region Getters/Setters

    /// <summary>
    /// Gets or sets the drag drop ctrl.
    /// </summary>
    /// <value>The drag drop ctrl.</value>
    public DragAndDropCtrl DragAndDropCtrl { get; set; }

    /// <summary>
    /// Gets or sets the origin.
    /// </summary>
    /// <value>The origin.</value>
    public string Origin { get; set; }

    /// <summary>
    /// Gets the storage key.
    /// </summary>
    /// <value>The storage key.</value>
    public abstract string StorageKey { get; }
    #endregion

    protected BeldabexStorageData m_storageData;
    protected Player m_player;
    protected ToolTipText m_toolTip;

    #region Methods
    /// <summary>
    /// Init this instance.
    /// </summary>
    protected virtual void Init()
    {
        // Init runs at the start of every Show, so m_player reflects the current local player each
        // time the dialog opens.
        m_player = Singleton<PlayerManager>.Instance.LocalPlayer;
    }

    /// <summary>
    /// Show this instance.
    /// </summary>
    public virtual void Show()
    {
            Init();
        if (!string.IsNullOrEmpty(m_dialogFilePath))
        {   
            // The dialog name is the last path segment; for example, a path of the form
            // a/b/Upgrade gives Upgrade.
            string[] names = m_dialogFilePath.Split('/');
            string name = names[names.Length - 1];

            // The pushed dialog is cast to StorageUpgradeView; any other type yields null, and
            // then no handlers are attached.
            m_dialogView = Singleton<DialogManager>.Instance.PushDialog(Resources.Load(m_dialogFilePath) as GameObject, name) as StorageUpgradeView;
            if (m_dialogView != null)
            {
                m_dialogView.PurchaseConfirmedEvent += OnDialogConfirm;
                m_dialogView.PurchaseCanceledEvent += OnDialogCancel;
                m_dialogView.PurchaseReturnEvent += OnDialogReturn;
                m_dialogView.DialogCloseEvent += OnDialogClosed;
                m_dialogView.UpgradeAnimationEvent += OnUpgradeAniamtionEvent;
                m_dialogView.DialogDestroyedEvent += OnDialogDestroyed;
                // The animation hook is called once directly with a null dialog before the
                // requirement icons are built, so overrides must accept null.
                OnUpgradeAniamtionEvent(null);
                    UpdateStorageRequirements(true);
    
                }
    
            }
        }
    

    /// <summary>
    /// Close this instance.
    /// </summary>
    public virtual void Close()
    {
        if (m_dialogView != null)
        {
            // Close removes the four purchase and close handlers; the animation and destroy
            // handlers stay attached until OnDialogDestroyed.
            m_dialogView.PurchaseConfirmedEvent -= OnDialogConfirm;
            m_dialogView.PurchaseCanceledEvent -= OnDialogCancel;
            m_dialogView.PurchaseReturnEvent -= OnDialogReturn;
            m_dialogView.DialogCloseEvent -= OnDialogClosed;
        }
    }

    protected abstract void UpdateStorageRequirements(bool createNewIcons = true);

    protected virtual void OnDialogConfirm(IDialog dialog)
    {
        
    }

    protected virtual void OnDialogCancel(IDialog dialog)
    {

    }

    protected virtual void OnDialogReturn(IDialog dialog)
    {
                          
    }

    protected virtual void OnDialogClosed(IDialog dialog)
    {

    }

    protected virtual void OnDialogDestroyed(IDialog dialog)
    {
        // Removes every handler Show added, so a destroyed dialog keeps no references to this
        // controller.
        if (m_dialogView != null)
        {
            m_dialogView.PurchaseConfirmedEvent -= OnDialogConfirm;
            m_dialogView.PurchaseCanceledEvent -= OnDialogCancel;
            m_dialogView.PurchaseReturnEvent -= OnDialogReturn;
            m_dialogView.DialogCloseEvent -= OnDialogClosed;
            m_dialogView.UpgradeAnimationEvent -= OnUpgradeAniamtionEvent;
            m_dialogView.DialogDestroyedEvent -= OnDialogDestroyed;
        }
    }

    protected abstract void OnUpgradeAniamtionEvent(IDialog dialog);

    /// <summary>
    /// Scales the image without distorting.
    /// </summary>
    /// <returns>The image.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="child">Child.</param>
    protected Vector3 ScaleImage(RectTransform parent, RectTransform child)
    {
        // The parent's shorter side divided by the child's longer side keeps the aspect ratio; for
        // example, a 120x90 parent and a 300x150 child give 90/300 = 0.3. A null argument leaves
        // the scale at 1.
        float scale = 1f;

        if(parent != null && child != null)
        {
            Vector2 parentSize = parent.sizeDelta;
            float parentScaler = Mathf.Min(parentSize.x, parentSize.y);

            Vector2 childSize = child.sizeDelta;
            float childScaler = Mathf.Max(childSize.x, childSize.y);

            scale = parentScaler / childScaler; 

        }
        return new Vector3(scale, scale, 1);
    }

    /// <summary>
    /// Saves the player inventory.
    /// </summary>
    protected virtual void SavePlayerInventory()
    {

        // The save happens only when GameDataManager reports that the local player's own map is
        // loaded.
        if(Singleton<GameDataManager>.Instance.m_isLocalPlayerMap)
        {
            Singleton<PlayerManager>.Instance.LocalPlayer.Save();    
        }
    }
    #endregion
}
}
