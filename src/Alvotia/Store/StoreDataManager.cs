/*
 * Owns one static StoreData shared by all instances and created on first access. Awake fills it
 * with generated catalogues when m_useDebugStore is set; otherwise it loads it from the Resources
 * JSON through SimpleStoreLoader and ignores the result. Reset drops it, so the next access
 * creates an empty one.
 */
using Alvotia.Cataloging;
using UnityEngine;

namespace Alvotia.Store
{
	public class StoreDataManager : MonoBehaviour
	{
		public bool m_useDebugStore = true;

		private static StoreData m_storeData = null;
		public static StoreData StoreData
		{
			get
			{
				if (m_storeData == null)
				{
					m_storeData = new StoreData();
				}
				
				return m_storeData;
			}
			protected set
			{
				m_storeData = value;
			}
		}

		protected virtual void Awake()
		{
			if (m_useDebugStore)
			{
				StoreData.LoadStore(string.Empty);
			}
			else
			{
				var loader = new SimpleStoreLoader<StoreCatalogue, StorePackageData>();
				loader.m_filePath = "Data/Alvotia/Store/SimpleStoreBeldabex";
				loader.Load(StoreData);
			}
		}

		public virtual void Reset()
		{
			StoreData = null;
		}
	}
}
