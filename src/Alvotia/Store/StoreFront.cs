/*
 * A dialog that lists the packages of one store catalogue and passes the chosen package to the
 * store for purchase. Setting Catalogue fills in the title, description and sale banner, then
 * rebuilds the list. The list is sorted by sale status first and price second, and the direction
 * is controlled by the head and back values that OrderAscending sets. The store receives this
 * object as its point of purchase: PackageID and PurchaseOrigin expose the last selected package,
 * SetProcessingPurchase shows or hides a loading overlay, and the result callbacks are empty
 * virtual methods. Close raises OnStoreFrontClosedEvent after the base close.
 */
using Alvotia.Store;
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Purchasing;

namespace Alvotia.Store
{
	public class StoreFront : BaseDialog, IPointOfPurchase
	{
		#region Loading View
		[SerializeField] protected LoadingView m_loadingViewPrototype;
		protected LoadingView m_processingView;
		protected bool m_isProcessing = false;
		#endregion

		public delegate void StoreFrontClosedHandler(StoreFront storeFront);
		public event StoreFrontClosedHandler OnStoreFrontClosedEvent;
		public RectTransform m_contentPanel;
		public TextMeshProUGUI m_titleTxt;
		public GameObject m_packagePrototype;


		public string Title
		{
			get { return m_titleTxt.text; }
			set { m_titleTxt.text = value; }
		}

		private string m_description = string.Empty;
		public string Description
		{
			get { return m_description; }
			set { m_description = value; }
		}

		public float MinPackageAmount { get; set; }

		public GameObject PackagePrototype
		{
			get { return m_packagePrototype; }
			set { m_packagePrototype = value; }
		}

		private StoreCatalogue m_storeCatalogue;

		[SerializeField] private SaleDisplayCtrl m_saleDisplay;

		/// <summary>
		/// Both this property and the package properties below need Catalogue or a selected package
		/// to be set first.
		/// </summary>
		public string ResourceID 
		{ 
			get { return m_storeCatalogue.ID; } 
		}

		public StoreCatalogue Catalogue
		{
			get { return m_storeCatalogue; }
			set
			{
				m_storeCatalogue = value;
				UpdateView();
			}
		}

		private StorePackage m_selectedPackage;
		public string PackageID 
		{
			get { return m_selectedPackage.PackageID; }
		}

		public GameObject PurchaseOrigin 
		{
			get { return m_selectedPackage.gameObject; }
		}

		/// <summary>
		/// These are used as return values of the sort comparison: a negative value places the
		/// first package earlier and a positive one places it later.
		/// </summary>
		protected int m_equivalent = 0;
		protected int m_headOfList = -1;
		protected int m_backOfList = 1;
		[SerializeField] protected bool m_orderAscending = true;
		public bool OrderAscending
		{
			get { return m_orderAscending; }
			set
			{
				if (m_orderAscending != value)
				{
					m_orderAscending = value;
					// When ascending, a qualifying package (on sale, or more expensive) gets 1 and
					// sorts later. For example, with no sales and prices of 5 and 10, comparing
					// the 10 package to the 5 package returns 1, so the 5 package comes first.
					m_headOfList = m_orderAscending ? 1 : -1;
					m_backOfList = -m_headOfList;
					RefreshScrollview();
				}
			}
		}

		protected virtual void Start()
		{
			OrderAscending = m_orderAscending;
		}

		void Update()
		{

		}

		public static StoreFront Create(GameObject prefab, RectTransform parent)
		{
			var id = "store_front";
			// The prefab variable is reused to hold the pushed dialog's GameObject, and the
			// component is read from that object rather than from the asset.
			prefab = Singleton<DialogManager>.Instance.PushDialog(prefab, id, false, "storefront_layer").GameObject;
			var sf = prefab.GetComponent<StoreFront>();
			return sf;
		}

		protected virtual void OnPackageSelected(StorePackage package)
		{
			m_selectedPackage = package;
			// The selection is stored before the call so that the store sees this package through
			// PackageID and PurchaseOrigin.
			Store.Instance.MakePurchase(this);
		}

		protected virtual void UpdateView()
		{
			if (Catalogue == null)
			{
				Debug.LogWarning("StoreFront.UpdateCatalogue: Catalogue is null. Could not populate store front.");
				return;
			}

			//Update the storefront values to the values of the catalogue
			Title = Catalogue.Name;
			Description = Catalogue.Description;

			if (m_saleDisplay)
			{
				m_saleDisplay.SaleExpiredEvent += OnSaleExpired;
				UpdateSaleDisplay(Catalogue.GetSaleEndDate());
			}

			RefreshScrollview();
		}

		protected virtual void PopulateScrollview()
		{
			var packages = new List<StorePackageData>();
			// The packages are copied into a new list, so sorting does not reorder the catalogue's
			// own values.
			packages.AddRange(Catalogue.Values);

			//Sort packages
			packages.Sort(delegate(StorePackageData data1, StorePackageData data2)
			{
				var retVal = m_equivalent;
				AssessQualification(data1.IsOnSale(), data2.IsOnSale(), out retVal);
				// Price decides only when both packages are on sale or neither is, and equal
				// prices return m_equivalent.
				if (retVal == m_equivalent)
				{
					AssessQualification(data1.DefaultPrice > data2.DefaultPrice, 
					                    data2.DefaultPrice > data1.DefaultPrice, 
					                    out retVal);
				}
				return retVal;
			});

			foreach (var data in packages)
			{
				var obj = Instantiate(PackagePrototype);
				var spi = obj.GetComponent<StorePackage>();
				spi.UpdateView(data);
				// The badge flag comes from the catalogue's end date, not from data, so every
				// package in one build gets the same flag.
				spi.ShowBadge(Catalogue.GetSaleEndDate() == System.DateTime.MinValue);
				spi.OnPackageSelectedEvent += OnPackageSelected;
				// Passing false keeps the prefab's local layout values instead of preserving its
				// world position.
				obj.transform.SetParent(m_contentPanel.transform, false);
			}
		}

		protected void AssessQualification(bool arg1, bool arg2,  out int retVal)
		{
			retVal = m_equivalent;
			if (arg1 != arg2)
			{
				retVal = arg1 ? m_headOfList : m_backOfList;
			}
		}

		protected virtual void RefreshScrollview()
		{
			var childCount = m_contentPanel.transform.childCount;
			// Destroy is deferred to the end of the frame, so GetChild(i) still finds the old
			// children during the loop, and childCount is captured before new packages are added.
			for (int i = 0; i < childCount; i++)
			{
				var child = m_contentPanel.transform.GetChild(i);
				Destroy(child.gameObject);
			}
			PopulateScrollview();
		}

		public void OnSaleExpired(SaleDisplayCtrl display, System.DateTime saleEndDate)
		{
			UpdateSaleDisplay(Catalogue.GetSaleEndDate());
			// The list is rebuilt so that the sale ordering and badges follow the new catalogue
			// state.
			RefreshScrollview();
		}

		private void UpdateSaleDisplay(System.DateTime saleEndTime)
		{
			// This is reached only from paths where m_saleDisplay exists, either the check in
			// UpdateView or the OnSaleExpired subscription made inside it.
			m_saleDisplay.SaleEndDate = saleEndTime;
		}

		public virtual void OnMoreInfoSelected()
		{
			var dlg = GenericDialog.Create(GenericDialog.DialogType.Okay, "Prefabs/Alvotia/Dialogs/GenericDlg");
			dlg.Title = Title;
			dlg.Description = Description;
		}

		#region IPointOfPurchase
		public virtual void SetProcessingPurchase(bool isProcessing)
		{
			m_isProcessing = isProcessing;

			if (isProcessing)
			{
				// The overlay is created once and then reused for later purchases; without a
				// prototype, no overlay is shown.
				if (m_processingView == null && m_loadingViewPrototype != null)
				{
					m_processingView = Instantiate(m_loadingViewPrototype);
					m_processingView.transform.SetParent(gameObject.transform, false);
				}

				if (m_processingView != null)
				{
					m_processingView.Show();
				}
			}
			else if (m_processingView != null)
			{
				m_processingView.Hide();
			}
		}

		public override void Close(bool forceClose = false)
		{
			// Handlers run after the base close has been called.
			base.Close(forceClose);
			if (OnStoreFrontClosedEvent != null)
			{
				OnStoreFrontClosedEvent(this);
			}
		}

		public virtual void OnPurchaseSuccessful(string addResourceID, float addAmount, string removeResourceID = "", float removeAmount = 0)
		{}

		public virtual void OnPurchaseFailed(string productID, FailReason failReason, string details)
		{}

		public virtual void OnVirtualPurchaseFailed(string currencyResourceID, float amountNeeded)
		{}

		public virtual void OnPurchaseCancelled()
		{}

		#endregion
	}
}
