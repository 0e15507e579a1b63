/*
 * Keeps a store entry point's displayed amount of one resource in step with the local player's
 * inventory, and opens the store front for that resource when the entry point is selected. Start
 * looks up the catalogue for ResourceID, seeds the view with the current inventory amount, hooks
 * the optional sale banner, and only then subscribes to inventory updates; OnDestroy unsubscribes.
 * Updates for other resources are dropped, and matching ones go through SetValue, which refreshes
 * the view's Normalizer from the catalogue before handing the amount on to be animated.
 */
using Alvotia.Inventory;
using Alvotia.Player;
using UnityEngine;
using UnityEngine.UI;

namespace Alvotia.Store
{
	public class StoreDisplayCtrl : MonoBehaviour
	{
		[SerializeField] public StoreDisplayView m_view;

		public delegate void DisplaySelectedHandler(string resourceID);
		public event DisplaySelectedHandler DisplaySelectedEvent;

		[SerializeField] private string m_resourceID = string.Empty;

		public string ResourceID
		{
			get { return m_resourceID; }
			set { m_resourceID = value; }
		}

		private float m_value;
		protected StoreCatalogue Catalogue { get; set; }

		[SerializeField] protected SaleDisplayCtrl m_saleDisplay;


		#region Unity Callbacks
		protected virtual void Start()
		{
			// Catalogue can stay null, and both SetValue and UpdateSaleDisplay check for that
			// before using it.
			Catalogue = Store.Instance.StoreData.GetCatalogue(ResourceID);
			// The view picks the flying item's sprite by this key, so it must be set before any
			// animated update.
			m_view.ResourceItemID = ResourceID;
			InitValue();
			InitSaleBanner();
			// Subscribing last means the first inventory event can only arrive after the initial
			// value is in place.
			StartResourceListener();
		}

		protected virtual void OnDestroy()
		{
			StopResourceListener();
		}
		#endregion


		#region Inventory Management
		protected virtual void StartResourceListener()
		{
			LocalPlayer.Player.Inventory.OnInventoryUpdate += OnInventoryUpdate;
		}

		protected virtual void StopResourceListener()
		{
			LocalPlayer.Player.Inventory.OnInventoryUpdate -= OnInventoryUpdate;
		}

		protected virtual void RemoveListeners()
		{
			LocalPlayer.Player.Inventory.OnInventoryUpdate -= OnInventoryUpdate;
		}

		protected virtual void InitValue()
		{
			SetValue(LocalPlayer.Player.Inventory.GetItemAmount(m_resourceID));
		}

		protected virtual void InitSaleBanner()
		{
			if (m_saleDisplay)
			{
				m_saleDisplay.SaleExpiredEvent += UpdateSaleDisplay;
			}
			// Called once directly with a placeholder date that the handler ignores, so the banner
			// gets the catalogue's end date before any expiry has fired.
			UpdateSaleDisplay(m_saleDisplay, default(System.DateTime));
		}

		public virtual void UpdateSaleDisplay(SaleDisplayCtrl saleDisplayCtrl, System.DateTime saleEndDate)
		{
			if (Catalogue != null && m_saleDisplay != null)
			{
				// The handler's arguments are not used; the end date is always re-read from the
				// catalogue, so an expiry refreshes the banner from current catalogue data.
				m_saleDisplay.SaleEndDate = Catalogue.GetSaleEndDate();
			}
		}

		public virtual void OnEntryPointSelected()
		{
			Store.Instance.OpenStoreFront(ResourceID, 0f);
			FireDisplaySelectedEvent();
		}
		#endregion


		#region Update Display Value
		public void OnInventoryUpdate(string resourceID, int amount, Vector3 origin = default(Vector3))
		{
			HandleInventoryChanged(resourceID, amount, origin);
		}

		/// <summary>
		/// Events for every resource arrive here, and only those whose ID equals ResourceID reach
		/// SetValue.
		/// </summary>
		protected virtual void HandleInventoryChanged(string resourceID, int amount, Vector3 origin = default(Vector3))
		{
			if (resourceID != ResourceID)
			{
				return;
			}
			SetValue(amount, origin);
		}

		public void SetValue(float amount, Vector3 animOrigin = default(Vector3))
		{
			m_value = amount;
			if (Catalogue != null)
			{
				// Normalizer is set before UpdateValue because the view scales its item count by
				// it; for example, with a normalizer of 200 and a rise of 100, the view animates
				// 100/200*15 = 7.5 items.
				m_view.Normalizer = Catalogue.GetLargestPackage();
			}
			m_view.UpdateValue(amount, animOrigin);
		}

		/// <summary>
		/// Treats amount as a change to the last value set here; for example, if m_value is 50 and
		/// amount is 20, SetValue receives 70.
		/// </summary>
		public void AdjustValue(float amount, Vector3 animOrigin)
		{
			 amount += m_value;
			 SetValue(amount, animOrigin);
		}

		private void FireDisplaySelectedEvent()
		{
			if (DisplaySelectedEvent != null)
			{
				DisplaySelectedEvent(ResourceID);
			}
		}
		#endregion
	}
}
