/*
 * Dialog view for upgrading storage: it relays button presses, dialog show and close, and animator
 * events to subscribers as IDialog events. It also lays out one requirement cell per item id in
 * rows of ElementsPerRow. GiveNewUI creates or reuses a cell keyed by id and places it in the
 * first row with room, adding rows from a prefab as needed. SetCapacityMeter fills the storage
 * label, slides the meter across its range and states the capacity after the next upgrade, taken
 * from BeldabexStorageData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alvotia;
      using Object = UnityEngine.Object;
      using Alvotia.Animation;

namespace Beldabex{

/// <summary>
/// Beldabex Storage upgrade view to show the amount of Items that are allowed for the chosen upgrade package.
/// </summary>
public class StorageUpgradeView : BaseDialog
{
    protected ToolTipText m_toolTip;

    #region PUBLIC EVENTS
    public event System.Action<IDialog> DialogShownEvent;
    public event System.Action<IDialog> PurchaseConfirmedEvent;
    public event System.Action<IDialog> PurchaseCanceledEvent;
    public event System.Action<IDialog> PurchaseReturnEvent;
    public event System.Action<IDialog> DialogCloseEvent;
    public event System.Action<IDialog> UpgradeAnimationEvent;
    #endregion

    [SerializeField, Header("Generic Storage Upgrade View")]
    protected Transform

        m_root;
    [SerializeField]
    protected GameObject m_cellPrefab;
    [SerializeField]
    private Transform m_childRootPrefab;
    [SerializeField]
    protected RectTransform m_range;
    [SerializeField]
    protected RectTransform m_meter;
    [SerializeField]
    protected TextMeshProUGUI m_capacityText;
    [SerializeField]
    protected TextMeshProUGUI m_description;
    [SerializeField]
    protected Transform m_purchaseBtn;


    #region Animation Vars
    protected const string k_upgradeAnimationName = "Upgrade";
    [SerializeField]
    private AnimationEventDispatcher m_eventDispatcher;
    [SerializeField]
    private Animator m_upgradeAnimator;
    /// <summary>
    /// Set when the upgrade animation is requested while the object is inactive, so OnEnable can
    /// trigger it later.
    /// </summary>
    private bool m_playOnAwake;
    #endregion

    // BeldabexStorageUpgrade Generic structures.

    protected Dictionary<string, GameObject> m_cells = new Dictionary<string, GameObject>();
    /// <summary>
    /// Row containers created by GiveNewUI, in creation order; each row holds up to ElementsPerRow
    /// cells.
    /// </summary>
    protected List<RectTransform> m_childRoot = new List<RectTransform>();

    #region Dialog Strings
    protected const string k_storageLabel = "Storage: ";
    protected const string k_description = "Upgrade storage to ";
    #endregion

    #region Getters/Setters
    [SerializeField]
    private int m_elementsPerRow = 5;

    /// <summary>
    /// Gets or sets the elements per row.
    /// </summary>
    /// <value>The elements per row.</value>
    public int ElementsPerRow
    {
        get { return m_elementsPerRow; }
        set { m_elementsPerRow = value; }
    }

    /// <summary>
    /// Gets the purchase button.
    /// </summary>
    /// <value>The purchase button.</value>
    public Transform PurchaseBtn
    {
        get { return m_purchaseBtn; }
    }

    #endregion

    #region MonoBehaviours
    protected override void Awake()
    {
        base.Awake();

        if (m_eventDispatcher != null)
        {
            // Animator events are routed to OnUpgradeAnimationEvent, which re-raises them as
            // UpgradeAnimationEvent for the controller.
            m_eventDispatcher.CustomAnimationEvent += OnUpgradeAnimationEvent;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Picks up an animation request that arrived while the dialog was inactive.
        if (m_playOnAwake && m_upgradeAnimator != null)
        {
            m_upgradeAnimator.SetTrigger(k_upgradeAnimationName);
        }
    }
    #endregion

    #region BaseDialog Event Dispatchers
    protected void FireViewShownEvent()
    {
        if (DialogShownEvent != null)
        {
            DialogShownEvent(this);
        }
    }

    #endregion



    #region Button Event Dispathers

    protected void FirePurchaseConfirmedEvent()
    {
        if (PurchaseConfirmedEvent != null)
        {
            PurchaseConfirmedEvent(this);
        }
    }

    /// <summary>
    /// Returns whether any subscriber received the event.
    /// </summary>
    protected bool FirePurchaseCanceledEvent()
    {
        if (PurchaseCanceledEvent != null)
        {
            PurchaseCanceledEvent(this);
            return true;
        }
        return false;
    }

    protected bool FirePurchaseReturnEvent()
    {
        if (PurchaseReturnEvent != null)
        {
            PurchaseReturnEvent(this);
            return true;
        }
        return false;

    }

    protected void FireDialogCloseEvent()
    {
        if (DialogCloseEvent != null)
        {
            DialogCloseEvent(this);
        }
    }

    protected void FireUpGradeAnimationEvent()
    {
        if(UpgradeAnimationEvent != null)
        {
            UpgradeAnimationEvent(this);
        }
    }

    public void OnConfirmPressed()
    {
        FirePurchaseConfirmedEvent();
    }

    public void OnCancelPressed()
    {
        // The dialog closes through CloseAll whether or not anything handled the cancel.
        FirePurchaseCanceledEvent();
        CloseAll();
    }

    public void OnReturnPressed()
    {
        // Return closes only this dialog through Close, unlike cancel.
        FirePurchaseReturnEvent();
        Close();
    }
    #endregion

    #region Virtual Methods
    protected virtual void OnChildRowAdded()
    {

    }

    protected virtual void OnUpgradeAnimationEvent(string id)
    {
        FireUpGradeAnimationEvent();
    }
    #endregion

    #region public methods
    public virtual void PlayUpgradeAnimation()
    {
        // An inactive object defers the trigger to OnEnable by setting m_playOnAwake.
        if (!gameObject.activeSelf)
        {
            m_playOnAwake = true;
        }
        else if (m_upgradeAnimator != null)
        {
            m_upgradeAnimator.SetTrigger(k_upgradeAnimationName);
        }
    }
    #endregion

    #region BaseDialog Overrides
    public override void Show(DialogResultMethod resultCallback)
    {
        base.Show(resultCallback);
        // Subscribers hear the shown event only after the base dialog has shown.
        FireViewShownEvent();
    }

    /// <summary>
    /// Close the specified forceClose.
    /// </summary>
    /// <param name="forceClose">If set to <c>true</c> force close.</param>
    public override void Close(bool forceClose)
    {
        base.Close(forceClose);
        // Subscribers are notified after the base close has run.
        FireDialogCloseEvent();
    }
    #endregion

    #region Child Dialog Row Methods
    /// <summary>
    /// Gives the new user interface.
    /// </summary>
    /// <param name="uiElement">User interface element.</param>
    /// <param name="id">Identifier.</param>
    /// <param name="owned">Owned.</param>
    /// <param name="required">Required.</param>
    public void GiveNewUI(RectTransform uiElement, string id, int owned, int required)
    {
        string text = string.Empty;
        // A shortfall wraps the owned number in a colour tag; for example, owned 3 and required 5
        // show a tinted 3 followed by /5, while 5 of 5 shows a plain 5/5.
        if (owned < required)
        {
            text = "<color=#F0265AFF>" + owned + "</color>" + "/" + required;  
        }
        else
        {
            text = owned + "/" + required;

        }

        GiveNewUI(uiElement, id, text);


    }

    /// <summary>
    /// Gives the new user interface.
    /// </summary>
    /// <param name="uiElement">User interface element.</param>
    /// <param name="id">Identifier.</param>
    /// <param name="text">Text.</param>
    public void GiveNewUI(RectTransform uiElement, string id, string text)
    {
        GameObject cell = null;

        // The first call for an id creates its cell and adopts the given element as its content.
        if (!m_cells.ContainsKey(id))
        {

            cell = CreateNewCell();
            m_cells.Add(id, cell);

            if (uiElement != null)
            {
                uiElement.SetParent(cell.transform);
                uiElement.localScale = Vector3.one;
                uiElement.localPosition = Vector3.zero;

            }
        }
        else
        {
            cell = m_cells[id];
            if (uiElement != null)
            {
                // Later calls for the same id keep the existing cell, so the newly passed element
                // is destroyed instead of being stacked into it; only the text changes.
                Destroy(uiElement.gameObject);
            }
        }

        if (cell != null)
        {
            TextMeshProUGUI cellText = cell.GetComponentInChildren<TextMeshProUGUI>();
            if (cellText != null)
            {
                cellText.text = text;
                // Moving the label to last sibling draws it above the icon placed in the cell.
                cellText.transform.SetAsLastSibling();
            }

            bool isInRow = cell.transform.parent != null && m_childRoot.Contains(cell.transform.parent as RectTransform);

            // With ElementsPerRow 5 and rows holding 5 and 3 cells, the loop skips the first row
            // and places the cell in the second.
            for (int i = 0; !isInRow && i < m_childRoot.Count; i++)
            {
                // The cell goes into the first row with room and a placed cell stays in its row.
                if (m_childRoot[i].childCount < ElementsPerRow)
                {
                    cell.transform.SetParent(m_childRoot[i]);
                    cell.transform.localScale = Vector3.one;

                    isInRow = true;
                }
            }

            // When every row is full, or none exists yet, a new row is instantiated under m_root,
            // registered in m_childRoot and given the cell. Without a row prefab, the cell stays
            // where CreateNewCell left it.
            if (!isInRow && m_childRootPrefab != null)
            {
                RectTransform child = Instantiate(m_childRootPrefab).transform as RectTransform;
                child.SetParent(m_root);
                child.localScale = Vector3.one;
                m_childRoot.Add(child);

                cell.transform.SetParent(child);
                cell.transform.localScale = Vector3.one;

                // Hook for subclasses after a row is added; the base does nothing.
                OnChildRowAdded();
            }
        }
    }
    #endregion

    /// <summary>
    /// Sets the capacity meter.
    /// </summary>
    /// <param name="inventoryCount">Inventory count.</param>
    /// <param name="inventorySize">Inventory size.</param>
    public virtual void SetCapacityMeter(long inventoryCount, long inventorySize, string storageDataKey)
    {
        long countOfInventory = inventoryCount;
        long sizeOfInventory = inventorySize;

        // The fill fraction is clamped to 0 through 1, so an over-full storage pins the meter at
        // the right end.
        float normalized = (float)countOfInventory / (float)sizeOfInventory;
        normalized = Mathf.Clamp01(normalized);

        m_capacityText.text = k_storageLabel + StringFormatter.Instance.GetFormattedString((int)countOfInventory) + "/" + StringFormatter.Instance.GetFormattedString((int)sizeOfInventory);

        Vector3 localPosDot = m_meter.localPosition;
        // The meter is centred on the range, so x runs from minus half the width to plus half; for
        // example, 30 of 100 in a 200-wide range gives -100 + 60 = -40.
        localPosDot.x = -(m_range.rect.width / 2.0f) + (m_range.rect.width * normalized);
        m_meter.localPosition = localPosDot;

        // Get Amount from the Expansion Data
        BeldabexStorageData data = new BeldabexStorageData(storageDataKey);
        // Builds fresh storage data for the key on each call, so the next capacity is the current
        // size plus the manifest's sizeIncrement; a size of 100 with an increment of 20 reads as
        // 120 after formatting.
        m_description.text = k_description + StringFormatter.Instance.GetFormattedString((int)sizeOfInventory + data.GetExpansionData().sizeIncrement);   // next upgrade capacity.
    }

    /// <summary>
    /// Creates the new cell.
    /// </summary>
    /// <returns>The new cell.</returns>
    protected virtual GameObject CreateNewCell()
    {
        // Cells are instantiated without a parent, and GiveNewUI then moves them into a row.
        Transform cell = Instantiate(m_cellPrefab).transform;
        cell.localScale = Vector3.one;
        cell.localPosition = Vector3.zero;
        return cell.gameObject;
    }
}
}
