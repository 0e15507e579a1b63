/*
 * A catalogue entry that Unity IAP can register. It is a monetary purchase when m_costType is
 * exactly "monetary", and its SKUs are always null, so PurchaseHandler registers it with no
 * store-specific IDs.
 */
using WELRIVEX;

namespace Alvotia.Store
{
	public class StoreProductData : ICatalogEntry, IUnityIAP
	{
		public static readonly string k_transaction_monetary = "monetary";

		public string m_costType = string.Empty;

		public float m_costValue = 0f;

		public string m_contentType = string.Empty;

		public float m_contentValue = 0f;

		public StoreProductData()
		{
		}

		#region ICatalogEntry implementation

		public string ID { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public int Tag { get; set; }

		#endregion

		#region IUnityIAP implementation

		public string UnityProductType { get; set; }

		public bool IsMonetaryPurchase 
		{
			get
			{
				return (string.CompareOrdinal(k_transaction_monetary, m_costType) == 0);
			}
		}

		public PlatformSKUs SKUs
		{
			get
			{
				return null;
			}
		}

		#endregion
	}
}
