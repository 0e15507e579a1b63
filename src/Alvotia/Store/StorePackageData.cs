/*
 * One purchasable store package: normal and sale prices, amounts and purchase IDs, a sale end date
 * kept as text, and display IDs. Sale checks parse that text against the server clock. The package
 * counts as a monetary purchase when CurrencyResourceID is exactly "monetary".
 */
using System;

using WELRIVEX;
using Alvotia.RestfulService;

namespace Alvotia.Store
{
	public class StorePackageData : CatalogEntry
	{
		/// <summary>
		/// Every string property starts empty and every number starts at 0; IsActive and
		/// ProductType are not set here.
		/// </summary>
		public StorePackageData(string id) : base(id)
		{
			Name = string.Empty;
			ResourceID = string.Empty;
			CurrencyResourceID = string.Empty;
			DefaultPurchaseID = string.Empty;
			SalePurchaseID = string.Empty;
			DefaultPrice = 0.0f;
			SalePrice = 0.0f;
			DefaultAmount = 0.0f;
			SaleAmount = 0.0f;
			SaleEndDate = string.Empty;
			ContentSpriteID = string.Empty;
			BadgeID = string.Empty;
		}

		public virtual string ResourceID
		{ get; set; }

		public virtual string CurrencyResourceID
		{ get; set; }

		public virtual string DefaultPurchaseID
		{ get; set; }

		public virtual string SalePurchaseID
		{ get; set; }

		public virtual float DefaultPrice
		{ get; set; }

		public virtual float SalePrice
		{ get; set; }

		public virtual float DefaultAmount
		{ get; set; }

		public virtual float SaleAmount
		{ get; set; }

		public virtual string SaleEndDate
		{ get; set; }

		public virtual string ContentSpriteID
		{ get; set; }

		public virtual string BadgeID
		{ get; set; }

		public virtual bool IsActive
		{ get; set; }

		public virtual string ProductType
		{ get; set; }

		public bool IsMonetaryPurchase
		{
			get
			{
				return (string.CompareOrdinal(CurrencyResourceID, StoreProductData.k_transaction_monetary) == 0);
			}
		}

		/// <summary>
		/// An empty or unparsable SaleEndDate gives DateTime.MinValue, so the package is not on
		/// sale.
		/// </summary>
		public virtual bool IsOnSale()
		{
			return (GetSaleEndDate() > ServiceSession.ServerNow);
		}
		
		/// <summary>
		/// For example, SalePrice 50 against DefaultPrice 100 gives true while the sale runs; once
		/// it has ended the result is false whatever the prices.
		/// </summary>
		public virtual bool IsPriceOnSale()
		{
			if (IsOnSale())
			{
				return (SalePrice < DefaultPrice);
			}
			
			return false;
		}

		public virtual bool IsQuantityOnSale()
		{
			if (IsOnSale())
			{
				return (SaleAmount > DefaultAmount);
			}
			
			return false;
		}
		
		/// <summary>
		/// TryParse uses the current culture and leaves MinValue on failure.
		/// </summary>
		public virtual DateTime GetSaleEndDate()
		{
			DateTime dateTime = new DateTime();
			DateTime.TryParse(SaleEndDate, out dateTime);
			
			return dateTime;
		}
	}
}
