/*
 * Inventory slot that adds press feedback, a sell flow and a long-press tooltip to the base
 * Selectable. Pressing shrinks the UI root toward the range minimum, and releasing grows it back
 * to the maximum, where a pulsate animation restarts. Tapping a sellable item points the shared
 * SellInvBtnCtrl at this slot and installs a listener that sells one unit per confirmation.
 * OnToolTipAction installs the m_listener callback; long press drives it with Create and release
 * with Destroy, to request or hide a tooltip.
 */
using System;
using Alvotia;
using Alvotia.Audio;
using Alvotia.Inventory;
using Alvotia.UserInterface;
using TouchScript.Gestures;
using UnityEngine;

namespace Beldabex
{
  /// <summary>
  /// Inventory selectable.
  /// </summary>
  public class InventorySelectable : Selectable
  {
    // Constants
    private const float k_scalingPCT = 0.05f;
    private const string k_pulsateAnim = "Pulsate";

    public delegate void ItemSold(string id, int index, int amount, int sellValue);

    public enum ToolTipAction
    {
      Undefined = -1,
      Create,
      Destroy
    }
    // Public Fields
    public event ItemSold ItemAmountSoldEvent;

    public RectTransform UIRoot
    {
      get { return m_uiRoot; }
      set { m_uiRoot = value; }
    }

    public ToolTip Tooltip { get; protected set; }
    public bool Disabled { get; set; }
    public bool CanSell { get; protected set; }
    public SellItem SellItem { get; protected set; }

    // Private Fields
    [SerializeField]
    private LongPressGesture m_longPressGesture = null;

    [Header ("Sfx Players")]
    [SerializeField]
    private SfxPlayer m_onSelectedSfx = null;

    private bool scaling = false;
    [SerializeField]
    private MinMax m_scaleRange;

    private ToolTipData m_data = null;
    private ToolTipAction m_lastAction = ToolTipAction.Undefined;
    protected System.Action<ToolTipAction> m_listener = null;

    [SerializeField]
    private Animator m_flowerRootAnim = null;
    [SerializeField]
    private RectTransform m_uiRoot = null;

    // Properties
    public GameObject Icon { get; set; }

    // Unity Lifecycle
    /// <summary>
    /// Called after all 'Awake' functions have been called.
    /// </summary>
    protected override void Start()
    {
      base.Start();
      m_longPressGesture.LongPressed += OnLongPress;
    }

    protected override void Update()
    {
      if (!Disabled)
      {
        // Shrinks by 0.05 a frame while above the minimum. A step may land below the minimum, and
        // the next frame snaps it back to exactly the minimum.
        if (scaling)
        {
          if (m_uiRoot.localScale.x > m_scaleRange.min)
          {
            m_uiRoot.localScale -= Vector3.one * k_scalingPCT;
          }
          else
          {
            m_uiRoot.localScale = Vector3.one * m_scaleRange.min;
          }
        }

        if (!scaling)
        {
          // The grow branch snaps to the maximum in the same frame it reaches it. Because the
          // branch only runs while below the maximum, the pulsate animation restarts once per
          // return to full size, not every frame.
          if (m_uiRoot.localScale.x < m_scaleRange.max)
          {
            m_uiRoot.localScale += Vector3.one * k_scalingPCT;

            if(m_uiRoot.localScale.x >= m_scaleRange.max)
            {
              m_uiRoot.localScale = Vector3.one * m_scaleRange.max;

              if (m_flowerRootAnim != null)
              {
                m_flowerRootAnim.enabled = true;
                m_flowerRootAnim.Play(k_pulsateAnim, 0, 0.0f);
              }
            }
          }
        }
      }
    }    

    public override void OnDisable()
    {
      base.OnDisable();

      // If the current origin is this, clear it
      if (SellInvBtnCtrl.Instance != null && SellInvBtnCtrl.Instance.Origin == transform as RectTransform)
        SellInvBtnCtrl.Instance.SetOrigin(null);
    }

    // Protected Methods
    protected override void OnDrag(object sender, EventArgs e)
    {

    }

    protected override void OnRelease(object sender, EventArgs e)
    {
      if (m_listener != null)
      {
        m_listener(ToolTipAction.Destroy);
      }

      scaling = false;
      base.OnRelease(sender, e);     
    }

    protected override void OnTap(object sender, EventArgs e)
    {
      if(CanSell)
      {
        SellInvBtnCtrl.Instance.SetOrigin(transform as RectTransform);
        SellInvBtnCtrl.Instance.Show();
        SellInvBtnCtrl.Instance.SetItem(SellItem);

        // count is captured by the listener below and reassigned inside it after each sale. So
        // with 3 in stock, the first confirmation reports 2 and the second reports 1.
        int count = 0;
        m_player.Greenhouse.TryGetCount(SellItem.id, out count);

        // The sell listener is installed only when stock exists at tap time; otherwise the sell
        // control is disabled.
        if (count > 0)
        {
          SellInvBtnCtrl.Instance.SetListener((retVal) =>
          {
            // Rechecks the greenhouse on each confirmation, since stock may have changed after the
            // tap. Each confirmation sells one unit for retVal.saleVal coins.
            if (m_player.Greenhouse.Contains(retVal.id))
            {
              // Substract the sale and add the proceeds
              m_player.Greenhouse.IncrementCount(retVal.id, -1);
              m_player.Resources.IncrementCount("coins", retVal.saleVal, gameObject);

              if (ItemAmountSoldEvent != null)
                ItemAmountSoldEvent(retVal.id, m_index, count - 1, retVal.saleVal);

              // Disable if we don't have any items left after the sale, no need to constantly update
              m_player.Greenhouse.TryGetCount(retVal.id, out count);
              // Disables the sell control once the last unit is sold, so no further confirmations
              // are offered.
              if(count <= 0)
              {
                SellInvBtnCtrl.Instance.Disable();
              }
            }
          });
        }
        else
        {
          // Disable the sale if there is no item to sell
          if (SellInvBtnCtrl.Instance != null)
            SellInvBtnCtrl.Instance.Disable();
        }
      }

      base.OnTap(sender, e);
    }

    protected override void OnPress(object sender, EventArgs e)
    {
      scaling = true;

      if (m_onSelectedSfx != null)
        m_onSelectedSfx.PlaySfx();

      base.OnPress(sender, e);
    }

    protected virtual void OnLongPress(object sender, EventArgs e)
    {
      if (m_listener != null)
      {
        m_listener(ToolTipAction.Create);
      }
    }

    public override void OnDrag()
    {

    }

    public override void OnDropped()
    {

    }

    /// <summary>
    /// Sets the long press listener.
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void SetListener(System.Action<ToolTipAction> listener)
    {
      m_listener = listener;
    }

    /// <summary>
    /// Helper method to setup the tooltip from the request
    /// </summary>
    private void SetUpToolTip(ToolTip tooltip)
    {
      if (tooltip != null)
      {
        Tooltip = tooltip;

        // The tooltip arrives through a callback. If the last action was Destroy, as when release
        // comes before the tooltip is delivered, it is hidden instead of shown.
        if (m_lastAction == ToolTipAction.Destroy || m_lastAction == ToolTipAction.Undefined)
        {
          (tooltip as ToolTip).Hide();
        }
        else
        {

          (tooltip as ToolTip).Clear();
          (tooltip as ToolTip).Configure(transform as RectTransform, m_data);
          (tooltip as ToolTip).Show();
        }
      }
    }

    public void OnToolTipAction(ToolTipData data, bool isRecipe = false)
    {
      m_data = data;
      SetListener((retVal) =>
      {
        m_lastAction = retVal;

        switch (retVal)
        {
          case ToolTipAction.Create:
            // The isRecipe flag picks which tooltip type key is requested, and SetUpToolTip
            // receives the result.
            ToolTipManager.Instance.RequestTooltip((isRecipe ? "tooltip_resource" : "tooltip_text"), new TooltipRequest(SetUpToolTip));
            break;
          case ToolTipAction.Destroy:
            if (Tooltip != null)
              Tooltip.Hide();
            break;
          default:
            break;
        }
      });
    }

    public void SetSellOption(SellItem info, bool canSell)
    {
      // info is stored only when selling is enabled. A false call keeps the previous SellItem, and
      // CanSell being false stops OnTap from using it.
      if (canSell)
      {
        SellItem = info;
      }
      CanSell = canSell;
    }
  }
}
