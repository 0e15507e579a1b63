/*
 * Contract for the analytics backend held in Magic.analytics: generic events and purchase events,
 * each with extra string parameters.
 */
namespace Jalnodor.Libraries.Magic {
	public interface IAnalyticsTracker {
		void SendAnalyticsEvent (string eventName, string category, string subcategory1, string subcategory2, string value, params string[] customParameters);
		void SendPurchaseEvent (string productID, float usdPrice, string transactionTimeInMillis, string transactionID, params string[] customParameters);
	}
}
