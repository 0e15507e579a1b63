/*
 * Decor storage dialog. Create loads the dialog prefab and pushes it through DialogManager, after
 * which the storage controller sets m_manager's data source. Start and Show both read the local
 * player and call SetCapacityMeter, which writes the "Storage: current/max" label and starts a
 * coroutine that slides the meter marker from the left edge of its range to the fill point. Close
 * hides the active tooltip and the shared sell button. The Fire and On methods relay to events
 * whose only argument is this view.
 */
using System;
using System.Collections;
using Alvotia;
using Alvotia.ResourceManagement;
using UnityEngine.UI;
using Beldabex;
using UnityEngine;

/// <summary>
/// Detail dialog for the decor storage. It holds the item list and a fill meter that slides in from
/// empty.
/// </summary>
public class DecorStorageDetailView : StorageDetailView
{
    /// <summary>
    /// Prefix for the capacity label, followed by the formatted current and max counts.
    /// </summary>
    private const string k_storageLabel = "Storage: ";
    private const string m_dialogPrefabPath = "Prefabs/Beldabex/Storage/DecorStorageDialog";
    /// <summary>
    /// DecorStorageCtrl subscribes to the close and confirm events.
    /// </summary>
    public event Action<DecorStorageDetailView> CloseSelectedEvent;
    public event Action<DecorStorageDetailView> ConfirmSelectedEvent;
    public event Action<DecorStorageDetailView> ItemSelectedEvent;
    public event Action<DecorStorageDetailView> ItemPurchasedEvent;

    /// <summary>
    /// Public so the storage controller can set its data source; Refresh calls RefreshView on it.
    /// </summary>
    public InfiniteScrollManager m_manager;
    private Beldabex.Player m_player;

    [SerializeField]
    protected RectTransform m_viewPort = null;

    public RectTransform ViewPort
    {
        get
        {
            return m_viewPort;
        }
        protected set
        {
            m_viewPort = value;
        }
    }
    /// <summary>
    /// m_meter is the marker that moves, and m_range gives the width it moves across.
    /// </summary>
    [SerializeField] private Transform m_meter = null;
    [SerializeField] private RectTransform m_range = null;
    [SerializeField] private Text m_capacityText = null;

    protected override void Start()
    {
        m_player = PlayerManager.Instance.LocalPlayer;
        SetCapacityMeter();
    }

    public static DecorStorageDetailView Create()
    {
        // The last segment of the prefab path is used as the dialog name.
        string[] path = m_dialogPrefabPath.Split(new char[] { '/' });
        // The name is the text after the last slash, here DecorStorageDialog.
        string dialogName = path[path.Length - 1];
        GameObject prefab = ResourceManager.Inventory.GetResourceAtPath(m_dialogPrefabPath);

        DecorStorageDetailView dialog = prefab.GetComponent<DecorStorageDetailView>();
        if (dialog != null)
        {
            // The dialog is pushed only when the prefab has this component; the caller still gets
            // null otherwise.
            dialog = DialogManager.Instance.PushDialog(prefab, dialogName, false, "default_layer") as DecorStorageDetailView;
        }

        return dialog;
    }

    /// <summary>
    /// The base close runs first, then the tooltip and sell button are hidden only when they exist.
    /// </summary>
    public override void Close(bool forceClose = false)
    {
        base.Close(forceClose);
        if (ToolTipManager.Instance.ActiveTip != null)
        {
            ToolTipManager.Instance.ActiveTip.Hide();
        }

        if (SellInvBtnCtrl.Instance != null)
        {
            SellInvBtnCtrl.Instance.Hide();
        }
    }

    /// <summary>
    /// Show reads the player again and re-runs the meter, so it reflects the counts at each
    /// showing.
    /// </summary>
    public override void Show(DialogResultMethod result)
    {
        base.Show(result);
        m_player = PlayerManager.Instance.LocalPlayer;
        SetCapacityMeter();
    }

    /// <summary>
    /// Passing false skips rebuilding the list.
    /// </summary>
    public override void Refresh(bool refreshIcons = true)
    {
        if (refreshIcons)
        {
            m_manager.RefreshView();
        }
    }

    private void SetCapacityMeter()
    {
        long maxCapacity = m_player.DecorInventory.Size;
        long currentCapacity = m_player.DecorInventory.ItemCount;
        // The fill ratio, for example 30 of 120 gives 0.25. A size of zero would divide by zero.
        float capacityPct = (float)currentCapacity / maxCapacity;
        // Both counts are cast to int for formatting.
        string formattedCur = StringFormatter.Instance.GetFormattedString((int)currentCapacity);
        string formattedMax = StringFormatter.Instance.GetFormattedString((int)maxCapacity);
        m_capacityText.text = k_storageLabel + formattedCur + "/" + formattedMax;
        StartCoroutine(MeterSlerp_cr(capacityPct));
    }

    /// <summary>
    /// Moves the meter from empty to the target in about one second, then snaps it exactly into
    /// place.
    /// </summary>
    private IEnumerator MeterSlerp_cr(float pct)
    {
        Vector3 pos = m_meter.localPosition;
        // Example: a width of 200 and pct 0.25 start the marker at x -100 and end it at -100 + 50
        // = -50.
        pos.x = -(m_range.rect.width / 2);
        Vector3 targetPos = m_meter.localPosition;
        targetPos.x = -(m_range.rect.width / 2) + m_range.rect.width * pct;
        float progressPCT = 0f;
        while (progressPCT < 1f)
        {
            // Moves linearly in x only; y and z keep the marker's current local values.
            m_meter.localPosition = pos + (Vector3.right * (targetPos.x - pos.x)) * progressPCT;
            yield return null;
            // Progress adds frame time after each yield, so the slide takes about one second; the
            // snap below covers any overshoot.
            progressPCT += Time.deltaTime;
        }
        m_meter.localPosition = targetPos;
        yield break;
    }

    public override void FireCloseEvent()
    {
        // The null check avoids invoking an event that has no subscribers.
        if (CloseSelectedEvent != null)
        {
            CloseSelectedEvent(this);
        }
    }

    public override void FireConfirmEvent()
    {
        if (ConfirmSelectedEvent != null)
        {
            ConfirmSelectedEvent(this);
        }
    }

    /// <summary>
    /// Only the view is passed on; the id is not forwarded to subscribers.
    /// </summary>
    public void OnItemSelected(string id)
    {
        if (ItemSelectedEvent != null)
        {
            ItemSelectedEvent(this);
        }
    }

    /// <summary>
    /// The id and amount are not forwarded; subscribers receive only this view.
    /// </summary>
    public void OnPurchaseItem(string id, int amount)
    {
        if (ItemPurchasedEvent != null)
        {
            ItemPurchasedEvent(this);
        }
    }
}
