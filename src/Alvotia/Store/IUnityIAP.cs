namespace Alvotia.Store
{
	/// <summary>
	/// A product as the platform store knows it.
	/// </summary>
	public interface IUnityIAP
	{
		string ID { get; }
		string UnityProductType { get; }
		PlatformSKUs SKUs { get; }
		bool IsMonetaryPurchase { get; }
	}
}
