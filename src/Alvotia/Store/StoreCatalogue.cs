/*
 * A catalogue of store packages with its own ID, name, description and tag, plus queries for the
 * soonest sale end and the largest default amount.
 */
using System;

using WELRIVEX;

namespace Alvotia.Store
{
	public class StoreCatalogue : Catalog<StorePackageData>, ICatalogEntry
	{
		public StoreCatalogue() : this(string.Empty)
		{
		}
		
		public StoreCatalogue(string id)
		{
			ID = id;
		}

		#region ICatalogueEntry implementation
		
		public string ID { get; set; }
		
		public string Name { get; set; }
		
		public string Description { get; set; }
		
		public int Tag { get; set; }
		
		#endregion
		
		/// <summary>
		/// Earliest end date among packages now on sale, or MinValue when none is; for example,
		/// sales ending in 5 s and 25 s give the 5 s one.
		/// </summary>
		public DateTime GetSaleEndDate()
		{
			var saleEnd = default(DateTime);

			foreach (StorePackageData package in Values)
			{
				if (package.IsOnSale())
				{
					var packageEnd = package.GetSaleEndDate();
					if (saleEnd == DateTime.MinValue)
					{
						saleEnd = packageEnd;
					}
					else if (packageEnd < saleEnd)
					{
						saleEnd = packageEnd;
					}
				}
			}
			return saleEnd;
		}

		/// <summary>
		/// Returns 0 when there are no packages or no positive amount.
		/// </summary>
		public float GetLargestPackage()
		{
			var size = 0f;
			foreach (var package in Values)
			{
				if (package.DefaultAmount > size)
				{
					size = package.DefaultAmount;
				}
			}
			return size;
		}
	}
}
