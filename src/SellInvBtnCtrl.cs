/*
 * Floating sell button for inventory items. Create instantiates the prefab, makes it the static
 * Instance and leaves it inactive; callers then set the item, a listener and an origin rectangle.
 * Each frame the button hides itself while it has no origin, and in LateUpdate it moves below the
 * origin. Pressing sell hands the stored SellItem to the listener, and Disable greys out the view
 * and blocks the button.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;
using Beldabex;
using Alvotia;
using Alvotia.ResourceManagement;

public class SellInvBtnCtrl : MonoBehaviour 
{
    protected const string k_tooltipLayer = "tooltip_layer";

	protected const string k_filePath = "Prefabs/Beldabex/Storage/SellInvBtn";

	protected SellInvBtnView m_view;

	protected Player m_player;

	// The output text place holder
	[SerializeField]
	protected TextMeshProUGUI m_sellValue;

    [SerializeField]
    protected Button m_sellButton;

    /// <summary>
    /// Receives m_item on press; SetListener replaces any previous listener rather than adding to
    /// it.
    /// </summary>
    protected Action<SellItem> m_listener;

    /// <summary>
    /// Allocated in Create; SetItem copies id and saleVal into it instead of keeping the caller's
    /// value.
    /// </summary>
    protected SellItem m_item;

    public RectTransform Origin
    {
        get;
        protected set;
    }

    protected virtual void Start()
    {
        m_player = PlayerManager.Instance.LocalPlayer;
    }

    protected static SellInvBtnCtrl m_instance;
    public static SellInvBtnCtrl Instance
    {
        get { return m_instance; }
    }

	public static SellInvBtnCtrl Create()
	{
		SellInvBtnCtrl ctrl = ResourceManager.Inventory.CreateResourceAtPath(k_filePath).GetComponent<SellInvBtnCtrl>();
        ctrl.m_item = new SellItem();

        // Each Create replaces Instance with the newest button.
        m_instance = ctrl;
        // The button starts inactive and becomes visible only through Show.
        ctrl.gameObject.SetActive(false);
		return ctrl;
	}

    private void Update()
    {
        // Hide runs every frame while Origin is null, that is, until SetOrigin or
        // CalcBottomScreenPos gives the button a target.
        if (Origin == null)
        {
            Hide();
        }
    }

    /// <summary>
    /// Positioning in LateUpdate happens after other scripts' Update calls, so it follows wherever
    /// the origin moved this frame.
    /// </summary>
    protected virtual void LateUpdate()
    {
        if (Origin != null)
        {
            CalcBottomScreenPos(Origin);
        }
    }

	public virtual void Show()
	{
		if(m_view == null)
		{
			m_view = this.GetComponent<SellInvBtnView>();
		}
        // Show re-enables the button that Disable made non-interactable.
        m_sellButton.interactable = true;
		m_view.Show();
	}

    public virtual void Hide()
    {
        if (m_view != null)
        {
            m_view.Hide();
        }
    }

    public virtual void Disable()
    {
        if (m_view != null)
        {
            m_view.Disable();
        }
        m_sellButton.interactable = false;
    }

    public virtual void SetItem(SellItem item)
    {
        m_item.id = item.id;
        m_item.saleVal = item.saleVal;
        if (m_sellValue != null)
        {
            m_sellValue.text = m_item.saleVal.ToString();
        }
    }

    public virtual void OnSellPressed()
    {
        if (m_listener != null)
        {
            m_listener(m_item);
        }
    }

    public void SetListener(Action<SellItem> listener)
    {
        m_listener = listener;
    }

    public virtual void SetOrigin(RectTransform parent)
    {
        Origin = parent;
    }

    /// <summary>
    /// Places this button directly below parent. The offset is half this button's height plus half
    /// the parent's height, both converted from canvas reference units to screen pixels, and the
    /// parent's size is scaled by this button's own scale. Example: a 1080-high reference on a
    /// 2160-pixel screen gives ratio 2, so a 40-high button and a 60-high parent at scale 1 give an
    /// offset of -(20 + 30) * 2 = -100 pixels.
    /// </summary>
    public virtual void CalcBottomScreenPos(RectTransform parent)
    {
        Origin = parent;
        Vector2 localScale = transform.localScale;
        Vector2 parentPos = parent.position;

        //Get the relative screen size to the size of the canvas
        Vector2 referenceResolution = transform.root.GetComponent<CanvasScaler>().referenceResolution;
        Vector2 sizeRatio = new Vector2();
        sizeRatio.x = Screen.width / referenceResolution.x;
        sizeRatio.y = Screen.height / referenceResolution.y;

        //Half of this object
        RectTransform localRectTransform = GetComponent<RectTransform>();
        Vector2 localObjectHalfSize = localRectTransform.rect.size * 0.5f;
        //Scale local size to standard screen size
        localObjectHalfSize.x *= sizeRatio.x;
        localObjectHalfSize.x *= localRectTransform.localScale.x;

        localObjectHalfSize.y *= sizeRatio.y;
        localObjectHalfSize.y *= localRectTransform.localScale.y;

        //Half original parent
        Vector2 parentHalfSize = parent.rect.size * 0.5f;
        //Scale parent size to standard screen size
        parentHalfSize.x *= sizeRatio.x;
        parentHalfSize.x *= localScale.x;

        parentHalfSize.y *= sizeRatio.y;
        parentHalfSize.y *= localScale.y;

        Vector2 offsetPos = Vector3.zero;
        // Because the direction is straight down, the x offset is zero and the button keeps the
        // parent's x position.
        Vector2 directionVector = Vector3.down;
        offsetPos.x = localObjectHalfSize.x * directionVector.x;
        offsetPos.x += parentHalfSize.x * directionVector.x;

        offsetPos.y = localObjectHalfSize.y * directionVector.y;
        offsetPos.y += parentHalfSize.y * directionVector.y;

        transform.position = parentPos + offsetPos;
    }
}
