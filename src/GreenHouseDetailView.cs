/*
 * Greenhouse storage dialog: shows a capacity label and an animated fill meter from the player's
 * greenhouse inventory, hosts the scroll manager that GreenHouseCtrl feeds, and raises close,
 * confirm and item-selected events. Refresh redraws the meter and, by default, the icons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beldabex;
using Alvotia;
using Alvotia.Inventory;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail view for greenhouse storage building.
/// </summary>
public class GreenHouseDetailView : StorageDetailView
{
	/// <summary>
	/// Builds text such as "Storage: 12/50".
	/// </summary>
	private const string k_storageLabel = "Storage: ";
	private const string m_dialogPrefabPath = "Prefabs/Beldabex/Storage/GreenHouseDialog";

	public InfiniteScrollManager m_manager;
	Player m_player;

	[SerializeField]
	protected RectTransform m_viewPort;
	public RectTransform ViewPort
	{
		get { return m_viewPort; }
	}

	[SerializeField]
	RectTransform m_widgetRoot;
	public RectTransform WidgetRoot
	{
		get { return m_widgetRoot; }
	}

	[SerializeField]
	Transform m_meter;

	[SerializeField]
	RectTransform m_range;

	[SerializeField]
	TextMeshProUGUI m_capacityText;

	public event Action<GreenHouseDetailView> CloseSelectedEvent;
	public event Action<GreenHouseDetailView> ConfirmSelectedEvent;
	public event Action<GreenHouseDetailView> ItemSelectedEvent;

	protected override void Start()
	{
		m_player = PlayerManager.Instance.CurrentPlayer;
		SetCapacityMeter(0f);
	}

	public static GreenHouseDetailView Create(string origin)
	{
		// Loads the prefab and pushes it as a dialog; the "as" cast returns null if the pushed
		// dialog is not a GreenHouseDetailView.
		GreenHouseDetailView view = DialogManager.Instance.PushDialog(Resources.Load(m_dialogPrefabPath) as GameObject, origin, false) as GreenHouseDetailView;
		return view;
	}

	public override void Close(bool forceClose = false)
	{
		base.Close(forceClose);

		// Closing also hides the shared tooltip and sell button, which live outside this dialog.
		if (ToolTipManager.Instance.ActiveTip != null)
		{
			ToolTipManager.Instance.ActiveTip.Hide();
		}

		if (SellInvBtnCtrl.Instance != null)
		{
			SellInvBtnCtrl.Instance.Hide();
		}
	}

	public override void Show(DialogResultMethod resultCallback)
	{
		base.Show(resultCallback);
		SetCapacityMeter(0f);
	}

	public override void Refresh(bool refreshIcons = true)
	{
		long size = m_player.Greenhouse.Size;
		long items = m_player.Greenhouse.ItemCount;
		// The unclamped fill ratio becomes the meter's starting progress; at 1 or above the
		// animation loop is skipped and the meter jumps to its end.
		float pct = (float)items / (float)size;
		SetCapacityMeter(pct);

		if (refreshIcons)
		{
			m_manager.RefreshView();
		}
	}

	/// <summary>
	/// Sets the meter based on the current greenhouse capacity of the player.
	/// </summary>
	/// <param name="fromPCT">From PC.</param>
	private void SetCapacityMeter(float fromPCT = 0f)
	{
		if (m_player == null)
		{
			m_player = PlayerManager.Instance.CurrentPlayer;
		}

		long size = m_player.Greenhouse.Size;
		long items = m_player.Greenhouse.ItemCount;
		float pct = (float)items / (float)size;
		pct = Mathf.Clamp01(pct);

		string itemsStr = StringFormatter.Instance.GetFormattedString((int)items);
		string sizeStr = StringFormatter.Instance.GetFormattedString((int)size);
		m_capacityText.text = k_storageLabel + itemsStr + '/' + sizeStr;

		//handles the case of the opening animation mask issue.
		if (this.gameObject.activeInHierarchy && this.gameObject.activeSelf)
		{
			StartCoroutine(MeterSlerp_cr(pct, fromPCT));
		}
	}

	private IEnumerator MeterSlerp_cr(float pct, float fromPCT)
	{
		Vector3 pos = m_meter.localPosition;
		// The meter always starts at the left edge of m_range and moves toward the fill point:
		// with width 200 and pct 0.25 the target x is -100 + 50 = -50.
		pos.x = -(m_range.rect.width / 2);

		Vector3 targetPos = m_meter.localPosition;
		targetPos.x = -(m_range.rect.width / 2) + (m_range.rect.width * pct);

		// Progress rises by frame time, so the animation takes (1 - fromPCT) seconds; with fromPCT
		// 0.25 the first frame is at -87.5.
		float progressPCT = fromPCT;
		while (progressPCT < 1f)
		{
			m_meter.localPosition = pos + (Vector3.right * ((targetPos.x - pos.x) * progressPCT));
			yield return null;

			progressPCT += Time.deltaTime;
		}
		m_meter.localPosition = targetPos;
	}

	public override void FireCloseEvent()
	{
		if (CloseSelectedEvent != null)
		{
			CloseSelectedEvent(this);
		}
		this.Close();
	}

	public override void FireConfirmEvent()
	{
		if (ConfirmSelectedEvent != null)
		{
			ConfirmSelectedEvent(this);
		}
		// Hides rather than closes, so the controller can show the upgrade dialog and refresh this
		// view when it returns.
		this.Hide();
	}

	public void OnItemSelected(string id)
	{
		if (ItemSelectedEvent != null)
		{
			ItemSelectedEvent(this);
		}
	}

	public void OnItemSold(int index)
	{
	}

	public void OnEmptySpaceTapped()
	{
		SellInvBtnCtrl sellBtn = SellInvBtnCtrl.Instance;
		if(sellBtn != null)
		{
			// Clears the sell button's origin when empty space is tapped.
			SellInvBtnCtrl.Instance.SetOrigin(null);
		}
	}
}
