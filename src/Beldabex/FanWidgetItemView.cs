/*
 * Renders one slot of a fan-style widget: an icon, an amount label or a new-item toast, and an
 * arrow and storage marker that can be disabled. SetItemViewIcon takes over a supplied
 * RectTransform as the slot's icon and scales it to fit the icon root. RefreshCell destroys the
 * current icon and re-enables the disable-able parts. ID carries a string key that the owning view
 * matches in Contains.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Beldabex
{
	public class FanWidgetItemView : MonoBehaviour
	{
		#region INSPECTOR VARIABLES
		[SerializeField]
		protected GameObject m_storageAmountObj;

		[SerializeField]
		protected TextMeshProUGUI m_amount;

		[SerializeField]
		protected GameObject m_arrow;

		[SerializeField]
		protected RectTransform m_iconRoot;

		[SerializeField, Space(10)]
		private GameObject m_toast;

        [SerializeField]
        private GameObject m_toastText;

        [SerializeField]
        private GameObject m_amountTextParent;
		#endregion

		#region CLASS VARIABLES
		protected RectTransform m_icon;
        private string m_id = string.Empty;
		#endregion

		public string ID
		{
			get { return m_id; }
			set { m_id = value; }
		}

		#region CLASS FUNCTIONS
		protected void Start()
		{
			transform.localScale = Vector3.one;
		}

		/// <summary>
		/// isNew shows the toast and hides the amount. Otherwise an empty amt hides the amount
		/// text, and any other value is written to the label.
		/// </summary>
		public virtual void SetAmount(string amt, bool isNew = false)
		{
			m_toast.SetActive(isNew);
            m_amountTextParent.SetActive(!isNew);
			if (!isNew)
			{
				if (amt == string.Empty)
				{
					m_amountTextParent.SetActive(false);
				}
				else
				{
					m_amount.text = amt;
				}
			}
		}

		/// <summary>
		/// The passed RectTransform is reparented under the icon root and centred, then kept as the
		/// icon, so the slot owns it from then on. The previous icon is destroyed first.
		/// </summary>
		public virtual void SetItemViewIcon(RectTransform rect, bool isOwned = true)
		{
			if (m_icon != null)
			{
				GameObject.Destroy(m_icon.gameObject);
			}

			if (rect != null)
			{
				rect.SetParent(m_iconRoot);
                rect.localPosition = Vector3.zero;
                rect.localScale = ScaleImage(m_iconRoot, rect);
				m_icon = rect;
			}

            if(m_toastText != null){
                m_toastText.SetActive(isOwned);
            }
		}

		public virtual void IsElementDisabled(bool disabled)
		{
			if (m_arrow != null)
			{
				m_arrow.gameObject.SetActive(!disabled);
			}

            if(m_storageAmountObj != null)
            {
                m_storageAmountObj.SetActive(!disabled);
            }
		}

		public virtual void RefreshCell()
		{
			if (m_icon != null)
			{
				GameObject.Destroy(m_icon.gameObject);
			}

            IsElementDisabled(false);
		}

		public Vector3 ScaleImage(RectTransform parent, RectTransform child)
		{
			float scale = 1f,
			parentDim, childDim;

			if (parent != null && child != null)
			{
				Vector2 dims = parent.sizeDelta;
				parentDim = Mathf.Min(dims.x, dims.y);

				dims = child.sizeDelta;
				childDim = Mathf.Max(dims.x, dims.y);

				// Fits the child's longer side to the parent's shorter side: a 100x80 parent and
				// 200x50 child give 80 / 200 = 0.4.
				scale = parentDim / childDim;

			}

			return new Vector3(scale, scale, 1f);
		}
		#endregion
	}
}
