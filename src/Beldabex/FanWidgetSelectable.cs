using System;
using Alvotia;
using Alvotia.Audio;
using TouchScript.Gestures;
using UnityEngine;

namespace Beldabex
{
  /// <summary>
  /// Selectable part of the FanWidget
  /// </summary>
  public class FanWidgetSelectable : MonoBehaviour
  {
    // Constants
    private const float k_scalingPCT = 0.05f;

    /// <summary>
    /// Each event passes the widget that raised it.
    /// </summary>
    public delegate void FanWidgetEventHndlr(FanWidgetSelectable widget);
    public enum ToolTipAction
    {
      Undefined = -1,
      Create,
      Destroy
    }

    // Public Fields
    public event FanWidgetEventHndlr ThresholdPassedEvent;
    public event FanWidgetEventHndlr SelectableDroppedEvent;
    public event FanWidgetEventHndlr SelectablePickedUpEvent;

    public bool Disabled { get; set; }
    public ToolTip Tooltip { get; protected set; }
    public int m_index = -1;
    public bool m_allowDebug = true;

    // Protected Fields
    [SerializeField]
    protected TapGesture m_tapGesture = null;
    [SerializeField]
    protected PressGesture m_pressGesture = null;
    [SerializeField]
    protected LongPressGesture m_longPressGesture = null;
    [SerializeField]
    protected ReleaseGesture m_releaseGesture = null;
    [SerializeField]
    protected ScreenTransformGesture m_dragGesture = null;
    [SerializeField]
    protected float m_threshold = 50f;

    // Private Fields
    [Header ("Sfx Players")]
    [SerializeField]
    private SfxPlayer m_onSelectedSfx = null;

    protected System.Action<ToolTipAction> m_listener = null;
    protected DropTarget m_activeDropTarget = null;
    protected Vector2 m_origin;

    private bool m_isDragging = false;
    private bool scaling = false;
    [SerializeField]
    private float m_scaleMax = 0.0f;
    private MinMax m_scaleRange;
    private ToolTipData m_data = null;
    private ToolTipAction m_lastAction = ToolTipAction.Undefined;

    // Properties
    /// <summary>
    /// The distance the input has to exit in order to register
    /// </summary>
    public float Threshold
    {
      get { return m_threshold; }
    }
    /// <summary>
    /// The origin of this widget
    /// </summary>
    public Vector2 Origin
    {
      get { return m_origin; }
    }
    /// <summary>
    /// The GameObject that represents this widget's icon
    /// </summary>
    public GameObject Icon { get; set; }
    public bool IsDragging
    {
      get { return m_isDragging;  }
      protected set { m_isDragging = value; }
    }

    // Unity Lifecycle
    /// <summary>
    /// Called after all 'Awake' functions have been called.
    /// </summary>
    protected virtual void Start()
    {
      // These subscriptions are never removed, and the long-press gesture is not wired here.
      m_pressGesture.Pressed += OnPress;
      m_dragGesture.Transformed += OnDrag;
      m_releaseGesture.Released += OnRelease;
      m_tapGesture.Tapped += OnTap;

      // The scale range is 1 to m_scaleMax; for example, m_scaleMax 1.2 grows the widget to 120%.
      m_scaleRange.min = 1.0f;
      // If m_scaleMax is left at 0, the max falls below the min, so a held widget snaps to scale
      // 0.
      m_scaleRange.max = (m_scaleRange.min * m_scaleMax);
    }

    /// <summary>
    /// Called once per frame during Update
    /// </summary>
    protected virtual void Update()
    {
      if (!Disabled)
      {
        if (scaling)
        {
          // The scale grows by 0.05 per frame, not per second, so the speed depends on frame rate.
          // From 1.0 to 1.2 takes 4 frames.
          if (transform.localScale.x < m_scaleRange.max)
          {
            transform.localScale += Vector3.one * k_scalingPCT;
          }
          else
          {
            // Clamping here catches the overshoot left by the last 0.05 step.
            transform.localScale = Vector3.one * m_scaleRange.max;
          }
        }

        if (!scaling)
        {
          // Once released, the widget shrinks back toward 1.0 at the same per-frame step.
          if (transform.localScale.x > m_scaleRange.min)
          {
            transform.localScale -= Vector3.one * k_scalingPCT;
          }
          else
          {
            transform.localScale = Vector3.one * m_scaleRange.min;
          }
        }
      }
    }

    // Protected Methods
    /// <summary>
    /// Called when this object has been dragged.
    /// </summary>
    protected virtual void OnDragged()
    {
      // Check if we are within our threshold
      if(Vector2.Distance(Origin, transform.position) > Threshold)
      {
        // This fires on every drag frame while the widget stays past the threshold, not only once.
        OnDropTargetExited();
      }
    }
    /// <summary>
    /// Called when this object has been picked up
    /// </summary>
    protected virtual void OnPickedUp()
    {
      IsDragging = true;
      // The pick-up point is stored so that OnDropped can snap the widget back to it.
      m_origin = transform.position;

      // Fire off any events that are subscribed to
      if (SelectablePickedUpEvent != null)
        SelectablePickedUpEvent(this);
      if (m_onSelectedSfx != null)
        m_onSelectedSfx.PlaySfx();
    }
    /// <summary>
    /// Called when this object has been dropped
    /// </summary>
    protected virtual void OnDropped()
    {
      IsDragging = false;
      // A drop always returns the widget to where it was picked up.
      transform.position = Origin;

      // Fire off any events that are subscribed to
      if (SelectableDroppedEvent != null)
        SelectableDroppedEvent(this);
    }
    /// <summary>
    /// Called when this object has passed the threshold
    /// </summary>
    protected virtual void OnDropTargetExited()
    {
      // Fire off any events that are subscribed to
      if (ThresholdPassedEvent != null)
        ThresholdPassedEvent(this);
    }

    protected virtual void OnRelease(object sender, EventArgs e)
    {
      if (m_listener != null)
      {
        // The tooltip is hidden before the drop handlers run.
        m_listener(ToolTipAction.Destroy);
      }

      OnDropped();
      scaling = false;
    }

    protected virtual void OnPress(object sender, EventArgs e)
    {
      if (!Disabled)
      {
        if (m_listener != null)
        {
          // When Disabled, no tooltip is created, but the widget is still picked up and scaled.
          m_listener(ToolTipAction.Create);
        }
      }

      OnPickedUp();
      scaling = true;
    }
    protected virtual void OnDrag(object sender, EventArgs e)
    {
      if (!Disabled && IsDragging)
      {
        Vector2 mousePos = new Vector2();

        // The drag follows mouse button 0; if it is no longer held, the drag ends as a drop.
        if (Input.GetMouseButton(0))
        {
          mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
          // Setting the world position straight from screen pixels assumes a Screen Space Overlay
          // canvas.
          gameObject.transform.position = new Vector3(mousePos.x, mousePos.y, 0);

          OnDragged();
        }
        else
        {
          OnDropped();
        }
      }
    }

    protected virtual void OnTap(object sender, EventArgs e)
    {

    }
    protected virtual void OnLongPress(object sender, EventArgs e)
    {

    }

    protected void SetListener(System.Action<ToolTipAction> listener)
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

        // Tooltip requests may return late, so the newest action decides: if a release came first,
        // the tooltip is hidden instead of shown.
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
            // isRecipe picks which tooltip prefab key is requested.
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
  }
}
