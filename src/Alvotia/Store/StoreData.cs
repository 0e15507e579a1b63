/*
 * Holds the store as catalogues keyed by catalogue ID, each holding packages keyed by package ID.
 * It answers lookups by catalogue and package ID or by a store product ID, and logs a warning when
 * nothing is found. LoadStore ignores its argument and fills three catalogues with five generated
 * packages each, overwriting whatever was under those keys. StoreProducts is a separate dictionary
 * that nothing in this class fills.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Alvotia.Store;
using Alvotia.RestfulService;

using WELRIVEX;

namespace Alvotia.Store
{
	public class StoreData : Catalog<StoreCatalogue>
	{
		/// <summary>
		/// Catalogue keys used by SetupDummyShop.
		/// </summary>
		public const string RESOURCE_COINS = "Coins";
		public const string RESOURCE_CROWNS = "Crowns";
		public const string RESOURCE_KEYS = "Tokens";

		/// <summary>
		/// Generated packages 2 and 4 of each catalogue get MOST_POPULAR and BEST_DEAL.
		/// </summary>
		public const string MOST_POPULAR = "most_popular";
		public const string BEST_DEAL = "best_deal";		
		public const string FREE = "free";

		private Dictionary<string, StoreProductData> m_storeProducts = new Dictionary<string, StoreProductData>();

		public Dictionary<string, StoreProductData> StoreProducts
		{
			get {
				return m_storeProducts;
			}
			set {
				m_storeProducts = value;
			}
		}

		public StoreData()
		{
		}

		public void LoadStore(string storeID = "")
		{
			SetupDummyShop();
		}
				
		/// <summary>
		/// Returns null when either ID is missing. GetCatalogue logs a missing catalogue, and this
		/// method logs a missing package.
		/// </summary>
		public StorePackageData GetStorePackageData(string catalogueID, string packageID)
		{
			StoreCatalogue catalogue = GetCatalogue(catalogueID);
			if (catalogue == null)
			{
				return null;
			}

			StorePackageData package = null;
			catalogue.TryGetValue(packageID, out package);
			if (package == null)
			{
				Debug.LogWarningFormat("StoreData.GetStorePackageData: StorePackage with ID [{0}] could not be found.", packageID);
			}

			return package;
		}

		/// <summary>
		/// Only monetary packages are compared, against either purchase ID, ordinally. The break
		/// leaves only the inner loop, so a match in a later catalogue replaces an earlier one.
		/// Generated packages have a non-monetary CurrencyResourceID, so they never match.
		/// </summary>
		public StorePackageData GetStorePackageData(string productID)
		{
			StorePackageData package = null;

			foreach (StoreCatalogue catalogue in Values)
			{
				foreach (StorePackageData catalogPackage in catalogue.Values)
				{
					if (catalogPackage.IsMonetaryPurchase)
					{
						if (string.CompareOrdinal(catalogPackage.DefaultPurchaseID, productID) == 0 || string.CompareOrdinal(catalogPackage.SalePurchaseID, productID) == 0)
						{
							package = catalogPackage;
							break;
						}
					}
				}
			}

			if (package == null)
			{
				Debug.LogWarningFormat("StoreData.GetStorePackageData: StorePackage with ID [{0}] could not be found.", productID);
			}

			return package;
		}

		public StoreCatalogue GetCatalogue(string catalogueID)
		{
			StoreCatalogue catalogue = null;

			TryGetValue(catalogueID, out catalogue);
			if (catalogue == null)
			{
				Debug.LogWarningFormat("StoreData.GetCatalogue: Catalogue with ID [{0}] could not be found.", catalogueID);
			}

			return catalogue;
		}

		private void SetupDummyShop()
		{
			// Each catalogue is stored before it is filled, so the indexer returns the same
			// instance the fill method works on.
			this[RESOURCE_CROWNS] = new StoreCatalogue();
			AddTempDataToGemsCatalogue(RESOURCE_CROWNS, this[RESOURCE_CROWNS]);
			
			this[RESOURCE_COINS] = new StoreCatalogue();
			AddTempDataToCoinsCatalogue(RESOURCE_COINS, this[RESOURCE_COINS]);
			
			this[RESOURCE_KEYS] = new StoreCatalogue();
			AddTempDataToTokensCatalogue(RESOURCE_KEYS, this[RESOURCE_KEYS]);
		}
		
		/// <summary>
		/// Base offset in seconds for generated sale end dates, counted from ServerNow at load
		/// time.
		/// </summary>
		private int test_baseSeconds = 5;
		private void AddTempDataToGemsCatalogue(string catalogueID, StoreCatalogue catalogue)
		{
			catalogue.ID = catalogueID;
			catalogue.Name = catalogueID + ": Title";
			catalogue.Description = catalogueID + ": description of what this catalogue contains goes here :)";

			// Example for i = 2: price 300, amount 3, sale price 150, sale amount 6, sprite
			// "Gems_3".
			for (int i = 0; i < 5; i++)
			{
				string resID = "Gems";
				StorePackageData package = (StorePackageData)Activator.CreateInstance(typeof(StorePackageData), new object[1]{ resID + i.ToString() });
				package.DefaultPrice = (i + 1) * 100;
				package.DefaultAmount = (i + 1) * 1;
				package.DefaultPurchaseID = "com.examplestudio.gems_" + i.ToString();
				package.SalePrice = (i + 1) * 100 / 2;
				package.SaleAmount = (i + 1) * 1 * 2;
				package.SalePurchaseID = "com.examplestudio.gems_" + i.ToString() + "_sale";
				package.ResourceID = resID;
				package.ContentSpriteID = "Gems_" + (i + 1).ToString();
				package.CurrencyResourceID = "gems";

				// A name is copied only if an entry under that key already exists; otherwise Name
				// stays empty.
				if (catalogue.ContainsKey("gems_" + i))
				{
					package.Name = catalogue["gems_" + i].Name;
				}
	
				// Packages 1 and 3 go on sale for 5 s and 25 s. The date is written with
				// DateTime.ToString and read back by GetSaleEndDate through TryParse.
				if (i == 1)
				{
					package.SaleEndDate = ServiceSession.ServerNow.AddSeconds(test_baseSeconds).ToString(); 
				}
				else if (i == 2)
				{
					package.BadgeID = MOST_POPULAR;
				}
				else if (i == 3)
				{
					package.SaleEndDate = ServiceSession.ServerNow.AddSeconds(test_baseSeconds * 5).ToString();
				}
				else if (i == 4)
				{
					package.BadgeID = BEST_DEAL;
				}

				// A package with an ID already present replaces the earlier one.
				catalogue[package.ID] = package;
			}
		}
		
		/// <summary>
		/// Example for i = 0: price 1000, amount 100, sale price 500 for 200. Only package 4 goes
		/// on sale, for 15 s, and it also carries BEST_DEAL.
		/// </summary>
		private void AddTempDataToCoinsCatalogue(string resourceID, StoreCatalogue catalogue)
		{
			catalogue.ID = resourceID;
			catalogue.Name = resourceID + ": Title";
			catalogue.Description = resourceID + ": description of what this catalogue contains goes here :P";
			for (int i = 0; i < 5; i++)
			{
				string resID = RESOURCE_COINS;
				StorePackageData package = (StorePackageData)Activator.CreateInstance(typeof(StorePackageData), new object[1]{ resID + i.ToString() });
				package.DefaultPrice = (i + 1) * 1000;
				package.DefaultAmount = (i + 1) * 100;
				package.DefaultPurchaseID = "com.examplestudio.coins_" + i.ToString();
				package.SalePrice = (i + 1) * 1000 / 2;
				package.SaleAmount = (i + 1) * 100 * 2;
				package.SalePurchaseID = "com.examplestudio.coins_" + i.ToString() + "_sale";
				package.ResourceID = resID;
				package.ContentSpriteID = "Coins_" + (i + 1).ToString();
				package.CurrencyResourceID = "coins";

				if (catalogue.ContainsKey("coins_" + i))
				{
					package.Name = catalogue["coins_" + i].Name;
				}
				
				if (i == 2)
				{
					package.BadgeID = MOST_POPULAR;
				}
				else if (i == 4)
				{
					package.BadgeID = BEST_DEAL;
					package.SaleEndDate = ServiceSession.ServerNow.AddSeconds(test_baseSeconds * 3).ToString();
				}

				catalogue[package.ID] = package;
			}
		}

		/// <summary>
		/// Purchase IDs stay empty here. Example for i = 0: price 200, amount 20, sale price 100
		/// for 40, on sale for 600 s.
		/// </summary>
		private void AddTempDataToTokensCatalogue(string resourceID, StoreCatalogue catalogue)
		{
			catalogue.ID = resourceID;
			catalogue.Name = resourceID + ": Title";
			catalogue.Description = resourceID + ": description of what this catalogue contains goes here :o";
			for (int i = 0; i < 5; i++)
			{
				string resID = RESOURCE_KEYS;
				StorePackageData package = (StorePackageData)Activator.CreateInstance(typeof(StorePackageData), new object[1]{ resID + i.ToString() });
				package.DefaultPrice = (i + 1) * 200;
				package.DefaultAmount = (i + 1) * 20;
				package.SalePrice = (i + 1) * 200 / 2;
				package.SaleAmount = (i + 1) * 20 * 2;
				package.ResourceID = resID;
				package.ContentSpriteID = "Tokens_" + (i + 1).ToString();
				package.CurrencyResourceID = "tokens";

				if (catalogue.ContainsKey("tokens_" + i))
				{
					package.Name = catalogue["tokens_" + i].Name;
				}
			
				if (i == 0)
				{
					package.SaleEndDate = ServiceSession.ServerNow.AddSeconds(test_baseSeconds * 120).ToString();
				}
				else if (i == 2)
				{
					package.BadgeID = MOST_POPULAR;
				}
				else if (i == 4)
				{
					package.BadgeID = BEST_DEAL;
				}
				
				catalogue[package.ID] = package;
			}
		}
	}
}
