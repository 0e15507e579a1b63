/*
 * A settable IUnityIAP record, filled through the constructor or its properties; ToString lists
 * all four values for logging, showing SKUs through its own ToString.
 */
using System;

namespace Alvotia.Store
{
	public class UnityProduct : IUnityIAP
	{
		#region IUnityIAP implementation

		public string ID { get; set; }

		public string UnityProductType { get; set; }

		public PlatformSKUs SKUs { get; set; }

		public bool IsMonetaryPurchase { get; set; }

		#endregion

		public UnityProduct()
		{
		}

		public UnityProduct(string id, string type, PlatformSKUs skus, bool isMonetaryPurchase)
		{
			ID = id;
			UnityProductType = type;
			SKUs = skus;
			IsMonetaryPurchase = isMonetaryPurchase;
		}

		public override string ToString()
		{
			return string.Format("[UnityProduct: ID={0}, Type={1}, SKUs={2}, IsMonetaryPurchase={3}]", ID, UnityProductType, SKUs, IsMonetaryPurchase);
		}
	}
}
