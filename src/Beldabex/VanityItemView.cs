/*
 * Shows one purchasable package slot. SetItemData stores the theme data and slot index and shows
 * that slot's title, cost and gem count. OnPurchasePressed passes both to the listener that
 * VanityGachaView sets through SetListener.
 */
using Alvotia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	public class VanityItemView : MonoBehaviour
	{
		[SerializeField]
		protected TextMeshProUGUI m_title;
		[SerializeField]
		protected TextMeshProUGUI m_purchasePrice;
		[SerializeField]
		protected RectTransform m_purchaseCurrencyRoot;
		[SerializeField]
		protected RectTransform m_vanityItemImgRoot;
		[SerializeField]
		protected RectTransform[] m_chanceImgRoots;
		[SerializeField]
		protected TextMeshProUGUI m_gemAmount;
		[SerializeField]
		protected Transform m_purchaseBtn;

		protected int m_index;
		protected VanityThemeData m_itemData;
		protected System.Action<VanityThemeData, int> m_listener;

		public Transform PurchaseBtn
		{
			get { return m_purchaseBtn; }
		}

		public virtual void SetListener(System.Action<VanityThemeData, int> listener)
		{
			m_listener = listener;
		}

		/// <summary>
		/// index must be valid for the title, cost and gemCount arrays.
		/// </summary>
		public virtual void SetItemData(ref VanityThemeData data, int index)
		{
			m_index = index;
			m_itemData = data;
			m_title.text = data.title[index];
			m_purchasePrice.text = data.cost[index].ToString();
			m_gemAmount.text = "x" + data.gemCount[index].ToString();
		}

		public virtual void SetFeaturedItemIcons(RectTransform rect)
		{
			if (rect != null)
			{
				// Featured icons always go under the first chance root.
				rect.SetParent(m_chanceImgRoots[0]);
				rect.localPosition = Vector3.zero;
				rect.localScale = ScaleImage(m_chanceImgRoots[0], rect);
			}
		}

		public virtual void ClearItemData()
		{

		}

		public virtual void OnPurchasePressed()
		{
			// SetListener must run first, or m_listener is null.
			m_listener(m_itemData, m_index);
		}

		/// <summary>
		/// Uniform scale that fits the child's longer side into the parent's shorter side, e.g.
		/// parent 100x80 and child 200x50 give 80/200 = 0.4.
		/// </summary>
		public Vector3 ScaleImage(RectTransform parent, RectTransform child)
		{
			float scale = 1f;
			if (parent != null && child != null)
			{
				Vector2 size = parent.sizeDelta; // scale the item down so it fits into the ui
				float min1 = Mathf.Min(size.x, size.y);
				size = child.sizeDelta;
				float max1 = Mathf.Max(size.x, size.y);
				scale = min1 / (float)max1;
			}

			return new Vector3(scale, scale, 1);
		}
	}
}
