/*
 * Connects Unity IAP to the game's purchase result handler and to a receipt-verification server.
 * Initialize registers each monetary product with its store SKUs and starts Unity IAP with this
 * object as listener. OnInitialized then stores the controller and sets IsReadyForPurchases, which
 * InitiatePurchase needs. Unity IAP hands each completed transaction to ProcessPurchase, which
 * leaves it pending and starts the VerifyReceipt coroutine; that coroutine confirms the
 * transaction and reports the outcome. m_purchasingProductID and m_isRestoring are shared across
 * these steps to tell purchases the player started from restored ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

using TinyJSON;

namespace Alvotia.Store
{
	public class PurchaseHandler : IStoreListener
	{
		/// <summary>
		/// Initialize uses the QA endpoint in debug builds and the production one otherwise.
		/// </summary>
		private const string DEFAULT_QA_VERIFY_RECEIPT_URL = "http://v5-api-staging.gameserver.example/purchase/validate";
		private const string DEFAULT_PROD_VERIFY_RECEIPT_URL = "https://v5-api.gameserver.example/purchase/validate";
		private const string API_VERSION = "1.0.0";
		
		/// <summary>
		/// The boolean under this key in the server reply decides whether HandleResponse accepts
		/// the receipt.
		/// </summary>
		private const string ISVALID_KEY = "isValid";

		public const string k_consumable = "consumable";
		public const string k_nonconsumable = "nonconsumable";
		public const string k_subscription = "subscription";

		private IPurchaseResultHandler m_resultHandler;

		private IStoreController m_controller;
		private IExtensionProvider m_extensions;
		private ICoroutineRunner m_coroutineRunner;
		/// <summary>
		/// Initialize fills this only while it is empty, so a value already present is kept.
		/// </summary>
		private string m_verifyReceiptURL;

		/// <summary>
		/// Set true by OnInitialized and false by OnInitializeFailed; while false, InitiatePurchase
		/// reports STORE_NOT_INITIALIZED instead of calling the controller.
		/// </summary>
		public bool IsReadyForPurchases { get; set; }
		
		/// <summary>
		/// True only while an iOS restore runs, so receipts arriving in that window are reported as
		/// restored.
		/// </summary>
		private bool m_isRestoring;
		/// <summary>
		/// The product the player started buying; it is cleared after every outcome, so an Android
		/// receipt that arrives without one is treated as restored.
		/// </summary>
		private string m_purchasingProductID;

		public IPurchaseLogHandler LogHandler { get; set; }

		public PurchaseHandler()
		{
		}

		/// <summary>
		/// Call this before any purchase call, because the controller and extensions are only set
		/// by the OnInitialized callback that UnityPurchasing.Initialize leads to. data must not be
		/// null, and products are registered in array order.
		/// </summary>
		public void Initialize(IPurchaseResultHandler resultHandler, ICoroutineRunner coroutineRunner, IUnityIAP[] data)
		{
			m_resultHandler = resultHandler;
			m_coroutineRunner = coroutineRunner;

			if (string.IsNullOrEmpty(m_verifyReceiptURL))
			{
				m_verifyReceiptURL = (Debug.isDebugBuild ? DEFAULT_QA_VERIFY_RECEIPT_URL : DEFAULT_PROD_VERIFY_RECEIPT_URL);
			}

			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			var count = data.Length;
			for (int i = 0; i < count; ++i)
			{
				var product = data[i];
				if (product.IsMonetaryPurchase == false)
				{
					continue;	// This is not a monetary purchase so just skip it.
				}

				// A null, empty or unknown type string falls through to default and is registered
				// as consumable.
				var productType = ProductType.Consumable;
				switch (product.UnityProductType)
				{
				case k_nonconsumable:
					productType = ProductType.NonConsumable;
					break;
				case k_subscription:
					productType = ProductType.Subscription;
					break;
				case k_consumable:		// do the usual thing.
				default:
					productType = ProductType.Consumable;
					break;
				}

				// Only non-empty SKUs are added, so a product with null SKUs, as StoreProductData
				// always has, gets an empty ID set.
				IDs platformSkus = new IDs();
				if (product.SKUs != null)
				{
					if (string.IsNullOrEmpty(product.SKUs.google) == false)
					{
						platformSkus.Add(product.SKUs.google, GooglePlay.Name);
					}

					if (string.IsNullOrEmpty(product.SKUs.itunes) == false)
					{
						platformSkus.Add(product.SKUs.itunes, AppleAppStore.Name);
					}
				}
				builder.AddProduct(product.ID, productType, platformSkus);
			}

			UnityPurchasing.Initialize(this, builder);
		}

		/// <summary>
		/// Reports failure through the result handler rather than throwing when Unity IAP has not
		/// finished initializing.
		/// </summary>
		public void InitiatePurchase(string productID)
		{
			if (IsReadyForPurchases)
			{
				// Recorded before the controller call so that ProcessPurchase can see the purchase
				// was started in the app.
				m_purchasingProductID = productID;
				m_controller.InitiatePurchase(productID);
			}
			else
			{
				m_resultHandler.OnPurchaseFailed(productID, FailReason.STORE_NOT_INITIALIZED, -1, "Unity store has not initialized yet.");
			}
		}
		
		/// <summary>
		/// Does nothing on other platforms, and OnRestorePurchaseCompleted is then never called.
		/// </summary>
		public void RestoreApplePurchases()
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				m_isRestoring = true;

				m_extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
				{
					m_isRestoring = false;

					m_resultHandler.OnRestorePurchaseCompleted(result);
				});
			}
		}

		#region Unity IAP

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			if (LogHandler != null)
			{
				LogHandler.LogMessage("Unity IAP library initialized.");
			}

			m_controller = controller;
			m_extensions = extensions;

			IsReadyForPurchases = true;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			if (LogHandler != null)
			{
				LogHandler.LogError("Unity IAP initialization failed: " + error.ToString());
			}

			IsReadyForPurchases = false;
		}

		/// <summary>
		/// Always returns Pending. The transaction is confirmed later by ConfirmPendingPurchase in
		/// VerifyReceipt, or stays pending when it has no receipt or the server can't be reached.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			var result = PurchaseProcessingResult.Pending;

			if (e.purchasedProduct.hasReceipt)
			{
				result = PurchaseProcessingResult.Pending;

				var wasRestored = m_isRestoring;

				// On Android a receipt with no recorded product ID did not come from
				// InitiatePurchase, so it is reported as restored.
				if (Application.platform == RuntimePlatform.Android && string.IsNullOrEmpty(m_purchasingProductID))
				{
					wasRestored = true;
				}

				// wasRestored is captured now because m_isRestoring and m_purchasingProductID can
				// change before the request completes.
				m_coroutineRunner.RunCoroutine(VerifyReceipt(e.purchasedProduct, wasRestored));
			}
			else
			{
				if (LogHandler != null)
				{
					LogHandler.LogError("No Receipt on a purchase.");
				}

				m_purchasingProductID = null;
				m_resultHandler.OnPurchaseFailed(e.purchasedProduct.definition.id, FailReason.UNKNOWN, -1, "ProcessPurchase() missing a receipt.");
			}

			return result;
		}

		/// <summary>
		/// Maps Unity's failure reason to FailReason, and any value not listed keeps UNKNOWN. The
		/// raw enum value is passed on as the error code.
		/// </summary>
		public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
		{
			var reason = FailReason.UNKNOWN;

			switch (p)
			{
			case PurchaseFailureReason.PurchasingUnavailable:
				reason = FailReason.PURCHASING_UNAVAILABLE;
				break;
			case PurchaseFailureReason.ExistingPurchasePending:
				reason = FailReason.EXISTING_PURCHASE_PENDING;
				break;
			case PurchaseFailureReason.ProductUnavailable:
				reason = FailReason.PRODUCT_UNAVAILABLE;
				break;
			case PurchaseFailureReason.SignatureInvalid:
				reason = FailReason.SIGNATURE_INVALID;
				break;
			case PurchaseFailureReason.UserCancelled:
				reason = FailReason.USER_CANCELLED;
				break;
			case PurchaseFailureReason.PaymentDeclined:
				reason = FailReason.PAYMENT_DECLINED;
				break;
			case PurchaseFailureReason.Unknown:
				reason = FailReason.UNKNOWN;
				break;
			}

			m_purchasingProductID = null;
			m_resultHandler.OnPurchaseFailed(i.definition.id, reason, (int)p, "Unity IAP library reported an unsuccessful purchase attempt.  Reason: " + p.ToString());
		}

		#endregion Unity IAP

		/// <summary>
		/// Posts an object with version and receipt fields as JSON, waits for the reply, then
		/// confirms and reports. A transport error reports SERVER_ERROR and leaves the transaction
		/// pending. A reply with isValid true confirms it and reports success. Any other reply
		/// still confirms it but reports SERVER_ERROR with the parse details.
		/// </summary>
		private IEnumerator VerifyReceipt(Product product, bool wasRestored)
		{
			Dictionary<string, object> requestData = ConstructRequestData(product.receipt);
			string postDataString = JSON.Dump(requestData, EncoderOptions.EnforceHierarchyOrder);
			byte[] postData = System.Text.Encoding.ASCII.GetBytes(postDataString);

			Dictionary<string, string> headers = new Dictionary<string, string>()
			{
				{ "Content-Type", "application/json" },
				{ "Content-Length", postData.Length.ToString() }
			};
			
			if (LogHandler != null)
			{
				LogHandler.LogMessage("Sending verify request: " + m_verifyReceiptURL + "\n" + postDataString);
			}

			var www = new WWW(m_verifyReceiptURL, postData, headers);
			var error = false;
			var reason = FailReason.UNKNOWN;
			var errorDetails = string.Empty;
			var finishPurchase = false;

			if (www != null)
			{
				// Suspends the coroutine until the request finishes.
				yield return www;

				if (www != null && string.IsNullOrEmpty(www.error) == false)
				{
					error = true;
					finishPurchase = false;
					reason = FailReason.SERVER_ERROR;
					errorDetails = www.error;

					if (LogHandler != null)
					{
						LogHandler.LogError("Unable to verify receipt: " + errorDetails + "\n" + m_verifyReceiptURL + "\n" + postDataString);
					}
				}
				else
				{
					string response = www.text.Trim();

					if (LogHandler != null)
					{
						LogHandler.LogMessage("Verify Receipt Response: " + response);
					}

					// For example, a body of {"isValid":false} returns false with empty details;
					// reason is then set to SERVER_ERROR below and the purchase is still
					// confirmed.
					bool success = HandleResponse(response, out reason, out errorDetails);
					if (success == true)
					{
						finishPurchase = true;
					}
					else
					{
						if (LogHandler != null)
						{
							LogHandler.LogError("The server responded with an error: " + errorDetails + "\n" + response);
						}

						error = true;
						reason = FailReason.SERVER_ERROR;
						finishPurchase = true;
					}
				}
			}
			else
			{
				error = true;
				finishPurchase = false;
				reason = FailReason.UNKNOWN;
				errorDetails = "www object failed to create.";
			}

			m_purchasingProductID = null;

			if (finishPurchase)
			{
				m_controller.ConfirmPendingPurchase(product);
			}

			// Report back to the purchase manager: success or failure.
			if (error == true)
			{
				m_resultHandler.OnPurchaseProcessFailed(product.definition.id, reason, errorDetails);
			}
			else
			{
				m_resultHandler.OnPurchaseSuccessful(product.definition.id, product.transactionID, wasRestored);
			}
		}

		private Dictionary<string, object> ConstructRequestData(string rawReceipt)
		{
			var request = new Dictionary<string, object>()
			{
				{"version", API_VERSION},
				{"receipt", rawReceipt}
			};

			return request;
		}

		/// <summary>
		/// Returns true only when the body parses to a JSON object whose isValid value is true.
		/// reason stays INVALID_RESPONSE in every case, and errorDetails names the problem for an
		/// empty, non-object or key-less body.
		/// </summary>
		private bool HandleResponse(string response, out FailReason reason, out string errorDetails)
		{
			var wasHandled = true;
			reason = FailReason.INVALID_RESPONSE;
			errorDetails = string.Empty;

			ProxyObject obj = null;

			if (string.IsNullOrEmpty(response) == false)
			{
				obj = JSON.Load(response) as ProxyObject;
			}

			if (obj == null)
			{
				wasHandled = false;
				errorDetails = "Invalid JSON response.";
			}
			else if (obj.ContainsKey(ISVALID_KEY) == false)
			{
				wasHandled = false;
				errorDetails = "Missing required keys in JSON response.";
			}
			else
			{
				wasHandled = (bool)obj[ISVALID_KEY];
			}

			return wasHandled;
		}
	}
}
