using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Alvotia.Store
{
	/// <summary>
	/// The store: opens store fronts on a resource's catalogue and carries out the purchases they
	/// start. Real-money products go through PurchaseHandler (the platform store and receipt
	/// check); a subclass settles virtual purchases against the player's balance.
	/// </summary>
	public abstract class Store : Singleton<Store>, IPurchaseResultHandler, ICoroutineRunner, IPurchaseLogHandler
	{
		[SerializeField] protected bool m_allowDebug = false;
		[SerializeField] protected GameObject m_storeFrontPrefab;
		[SerializeField] protected RectTransform m_storeFrontParent;
		[SerializeField] protected SpriteInventory m_spriteInventory;

		protected PurchaseHandler m_purchaseHandler;
		private DateTime m_lastTransactionTime = default(DateTime);

		public delegate void PurchaseCompleteHandler(string resourceID, int newBalance);
		public event PurchaseCompleteHandler OnPurchaseCompleteEvent;

		public bool AllowDebug
		{
			get { return m_allowDebug && Debug.isDebugBuild; }
		}

		public StoreData StoreData { get; protected set; }

		/// <summary>
		/// The store front opened last; == null once it is destroyed.
		/// </summary>
		public StoreFront ActiveStoreFront { get; protected set; }

		/// <summary>
		/// Where the purchase in progress was started. It stays set after a failure, so a
		/// subclass's handler can still read it; FinalizePurchase clears it.
		/// </summary>
		public IPointOfPurchase PointOfPurchase { get; set; }

		/// <summary>
		/// Time since the last purchase was finalized; zero before the first.
		/// </summary>
		public TimeSpan LastTransactionTimeDelta
		{
			get { return m_lastTransactionTime == default(DateTime) ? TimeSpan.Zero : DateTime.UtcNow - m_lastTransactionTime; }
		}

		/// <summary>
		/// Loads the store data and starts the platform store with its real-money products.
		/// Purchase logs go to logHandler, or to this store's own log when it is null.
		/// </summary>
		public void Init(IPurchaseLogHandler logHandler)
		{
			InitStoreData();

			m_purchaseHandler = new PurchaseHandler();
			m_purchaseHandler.LogHandler = logHandler ?? this;
			m_purchaseHandler.Initialize(this, this, StoreData.StoreProducts.Values.Cast<IUnityIAP>().ToArray());
		}

		protected virtual void InitStoreData()
		{
			StoreData = StoreDataManager.StoreData;
		}

		public StoreFront OpenStoreFront(string resourceID, float minAmount = 0)
		{
			StoreFront storeFront = StoreFront.Create(m_storeFrontPrefab, m_storeFrontParent);
			storeFront.MinPackageAmount = minAmount;
			storeFront.Catalogue = StoreData.GetCatalogue(resourceID);
			ActiveStoreFront = storeFront;
			return storeFront;
		}

		public Sprite GetSpriteForKey(string key)
		{
			return m_spriteInventory.GetSpriteForKey(key);
		}

		/// <summary>
		/// Sends a real-money package to the platform store. This base store has no player
		/// balance, so it refuses virtual packages.
		/// </summary>
		public virtual void MakePurchase(IPointOfPurchase pointOfPurchase)
		{
			PointOfPurchase = pointOfPurchase;
			StorePackageData packageData = StoreData.GetStorePackageData(pointOfPurchase.ResourceID, pointOfPurchase.PackageID);

			if (packageData != null && packageData.IsMonetaryPurchase)
			{
				pointOfPurchase.SetProcessingPurchase(true);
				AttemptRealTransaction(packageData.IsOnSale() ? packageData.SalePurchaseID : packageData.DefaultPurchaseID);
			}
			else
			{
				HandlePurchaseFailed(pointOfPurchase.PackageID, FailReason.PRODUCT_UNAVAILABLE, "Store.MakePurchase: no real-money package " + pointOfPurchase.PackageID);
			}
		}

		/// <summary>
		/// Starts a platform purchase; the outcome arrives later through IPurchaseResultHandler.
		/// </summary>
		protected void AttemptRealTransaction(string productID)
		{
			if (m_purchaseHandler == null)
			{
				HandlePurchaseFailed(productID, FailReason.STORE_NOT_INITIALIZED, "Store.Init has not run.");
				return;
			}
			m_purchaseHandler.InitiatePurchase(productID);
		}

		/// <summary>
		/// Tells the point of purchase; subclasses add the resource and take the currency.
		/// </summary>
		protected virtual void OnPurchaseSuccessful(string addResourceID, float addAmount, string removeResourceID = "", float removeAmount = 0)
		{
			if (PointOfPurchase != null)
			{
				PointOfPurchase.OnPurchaseSuccessful(addResourceID, addAmount, removeResourceID, removeAmount);
			}
			FinalizePurchase();
		}

		protected void OnVirtualPurchaseFailed(string currencyResourceID, float shortfall)
		{
			if (PointOfPurchase != null)
			{
				PointOfPurchase.SetProcessingPurchase(false);
				PointOfPurchase.OnVirtualPurchaseFailed(currencyResourceID, shortfall);
			}
		}

		public virtual void HandlePurchaseFailed(string productID, FailReason failReason, string details)
		{
			if (AllowDebug)
			{
				Debug.LogWarning(string.Format("Store: purchase of {0} failed ({1}): {2}", productID, failReason, details));
			}

			if (PointOfPurchase != null)
			{
				PointOfPurchase.SetProcessingPurchase(false);
				if (failReason == FailReason.USER_CANCELLED)
				{
					PointOfPurchase.OnPurchaseCancelled();
				}
				else
				{
					PointOfPurchase.OnPurchaseFailed(productID, failReason, details);
				}
			}
		}

		protected virtual void FinalizePurchase()
		{
			if (PointOfPurchase != null)
			{
				PointOfPurchase.SetProcessingPurchase(false);
			}
			PointOfPurchase = null;
			m_lastTransactionTime = DateTime.UtcNow;
		}

		protected void FireOnPurchaseCompleteEvent(string resourceID, int newBalance)
		{
			if (OnPurchaseCompleteEvent != null)
			{
				OnPurchaseCompleteEvent(resourceID, newBalance);
			}
		}

		#region IPurchaseResultHandler
		void IPurchaseResultHandler.OnPurchaseFailed(string productID, FailReason failReason, int code, string message)
		{
			HandlePurchaseFailed(productID, failReason, message);
		}

		void IPurchaseResultHandler.OnPurchaseProcessFailed(string productID, FailReason failReason, string details)
		{
			HandlePurchaseFailed(productID, failReason, details);
		}

		/// <summary>
		/// The receipt was accepted: the package's amount (its sale amount when bought with the
		/// sale product) is added.
		/// </summary>
		void IPurchaseResultHandler.OnPurchaseSuccessful(string productID, string transactionID, bool wasRestored)
		{
			StorePackageData packageData = StoreData.GetStorePackageData(productID);
			if (packageData == null)
			{
				Debug.LogError(string.Format("Store: paid product {0} (transaction {1}) has no package", productID, transactionID));
				FinalizePurchase();
				return;
			}

			float amount = string.CompareOrdinal(productID, packageData.SalePurchaseID) == 0 ? packageData.SaleAmount : packageData.DefaultAmount;
			OnPurchaseSuccessful(packageData.ResourceID, amount);
		}

		void IPurchaseResultHandler.OnRestorePurchaseCompleted(bool success)
		{
			LogMessage("Store: restore of purchases " + (success ? "completed" : "failed"));
		}
		#endregion

		public void RunCoroutine(IEnumerator coroutine)
		{
			StartCoroutine(coroutine);
		}

		public void LogMessage(string message)
		{
			if (AllowDebug)
			{
				Debug.Log(message);
			}
		}

		public void LogError(string message)
		{
			Debug.LogError(message);
		}
	}
}
