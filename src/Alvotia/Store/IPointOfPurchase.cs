using UnityEngine;

namespace Alvotia.Store
{
	/// <summary>
	/// Where a purchase was started (a store front): it names the package and hears the outcome.
	/// </summary>
	public interface IPointOfPurchase
	{
		string ResourceID { get; }
		string PackageID { get; }
		GameObject PurchaseOrigin { get; }

		void SetProcessingPurchase(bool isProcessing);
		void OnPurchaseSuccessful(string addResourceID, float addAmount, string removeResourceID = "", float removeAmount = 0);
		void OnPurchaseFailed(string productID, FailReason failReason, string details);
		void OnVirtualPurchaseFailed(string currencyResourceID, float amountNeeded);
		void OnPurchaseCancelled();
	}
}
