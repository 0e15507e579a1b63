/*
 * A package that also lists the packages it contains; m_contents is null until assigned.
 */
using System.Collections.Generic;

namespace Alvotia.Store
{
	public class StoreKitData : StorePackageData
	{
		public List<StorePackageData> m_contents;

		public StoreKitData(string id) : base(id)
		{
		}
	}
}
