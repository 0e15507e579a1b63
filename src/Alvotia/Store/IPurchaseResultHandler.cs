namespace Alvotia.Store
{
	/// <summary>
	/// Hears the outcome of PurchaseHandler's platform purchases.
	/// </summary>
	public interface IPurchaseResultHandler
	{
		void OnPurchaseFailed(string productID, FailReason failReason, int code, string message);
		void OnRestorePurchaseCompleted(bool success);
		void OnPurchaseProcessFailed(string productID, FailReason failReason, string details);
		void OnPurchaseSuccessful(string productID, string transactionID, bool wasRestored);
	}
}
