using Alvotia;
using TMPro;
using UnityEngine;

namespace Beldabex
{
	/// <summary>
	/// Displays an arrangement type upgrade view.
	/// </summary>
	public class ArrangementTypeUpgradeView : BaseDialog
	{
		[SerializeField]
		private TMP_Text m_upgradeNameTMP;

		[SerializeField]
		private TMP_Text m_arrangementNameTMP;

		[SerializeField]
		private Transform m_arrangementIconParent;
		private GameObject m_iconInstance;

		[SerializeField]
		private TMP_Text m_currentCapacityTMP;

		[SerializeField]
		private TMP_Text m_upgradedCapacityTMP;

		[SerializeField]
		private TMP_Text m_costTMP;

		[SerializeField]
		private GameObject[] m_costTypeIcons;

		[SerializeField]
		private TMP_Text m_coinsTMP;

		/// <summary>
		/// Occurs when the view is closed.
		/// </summary>
		public System.Action<ArrangementTypeUpgradeView> OnClose;

		/// <summary>
		/// Occurs when the purchase button is clicked.
		/// </summary>
		public System.Action<ArrangementTypeUpgradeView> OnPurchaseClicked;

		/// <summary>
		/// The view is recycled right after the base close, so it may be reused, and its handlers
		/// must already be gone by then.
		/// </summary>
		public override void Close(bool forceClose = false)
		{
			base.Close(forceClose);

			this.Recycle();
		}

		/// <summary>
		/// This method is called when the object becomes disabled and inactive.
		/// </summary>
		private void OnDisable()
		{
			// The icon is returned to the pool on disable so a recycled dialog does not keep a
			// stale icon.
			if(m_iconInstance != null)
			{
				m_iconInstance.Recycle();
				m_iconInstance = null;
			}
		}

		/// <summary>
		/// Ondestroy this instance.
		/// </summary>
		private void OnDestroy()
		{
			// OnClose is raised from OnDestroy rather than from Close, so the controller only lets
			// go of the view once the view is destroyed.
			if(OnClose != null)
			{
				OnClose(this);
			}
		}

		/// <summary>
		/// Sets the names.
		/// </summary>
		public void SetName(string upgradeName, string arrangementName)
		{
			m_upgradeNameTMP.text = upgradeName;
			m_arrangementNameTMP.text = arrangementName;
		}

		/// <summary>
		/// Sets the icon.
		/// </summary>
		public void AddIcon(GameObject iconInstance)
		{
			// Any previous icon is recycled first, so each dialog holds at most one icon.
			if(m_iconInstance != null)
			{
				m_iconInstance.Recycle();
			}

			m_iconInstance = iconInstance;
			if(iconInstance != null)
			{
				m_iconInstance.transform.SetParent(m_arrangementIconParent);
				// Position and scale are reset after reparenting so the icon sits at the parent's
				// origin at its natural size.
				m_iconInstance.transform.localPosition = Vector3.zero;
				m_iconInstance.transform.localScale = Vector3.one;
			}
			else
			{
				Debug.LogError("AddIcon called with a null icon instance.");
			}
		}

		/// <summary>
		/// Sets the capacity.
		/// </summary>
		public void SetCapacity(int currentCapacity, int upgradedCapacity)
		{
			m_currentCapacityTMP.text = StringFormatter.Instance.GetFormattedString(currentCapacity);
			m_upgradedCapacityTMP.text = StringFormatter.Instance.GetFormattedString(upgradedCapacity);
		}

		/// <summary>
		/// Sets the cost.
		/// </summary>
		public void SetCost(int cost, int costTypeIconIndex = 0)
		{
			m_costTMP.text = StringFormatter.Instance.GetFormattedString(cost);

			// Only the icon at the given index is shown; an index outside the array hides every
			// icon.
			for(int i = 0; i < m_costTypeIcons.Length; i++)
			{
				m_costTypeIcons[i].SetActive(i == costTypeIconIndex);
			}
		}

		/// <summary>
		/// Sets the coins.
		/// </summary>
		public void SetCoins(int coins)
		{
			m_coinsTMP.text = StringFormatter.Instance.GetFormattedString(coins);
		}

		/// <summary>
		/// Called when the purchase button is tapped.
		/// </summary>
		public void PurchaseButtonClicked()
		{
			// Confirm runs before the listeners are notified.
			this.Confirm();

			if(OnPurchaseClicked != null)
			{
				OnPurchaseClicked(this);
			}
		}
	}

}
