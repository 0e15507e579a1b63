/*
 * Builds map entities through a chain: CreateEntity instantiates the overworld prefab for an id,
 * ParentedTo attaches it, and GetConstructedEntity returns it and clears the builder. The prefab
 * asset is loaded lazily as the instance until a scene copy's Awake replaces it.
 */
using Alvotia;
using Alvotia.Cataloging;
using Alvotia.ResourceManagement;

using UnityEngine;

namespace Beldabex
{
	public class MapEntityFactory : MonoBehaviour
	{
		[SerializeField]
		private MapEntityPathCatalog m_catalog;

		private MapEntityCtrl m_constructed;

		// lazy singleton implementation
		private static MapEntityFactory m_instance = null;
		public static MapEntityFactory Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = Resources.Load<MapEntityFactory>("Prefabs/Beldabex/Factories/MapEntityFactory");
				}

				return m_instance;
			}
		}

		protected virtual void Awake()
		{
			m_instance = this;
		}

		public MapEntityFactory CreateEntity(string id)
		{
			if (m_catalog != null)
			{
				string path = m_catalog.GetPath(id, MapEntityPathCatalog.MapEntityResourceType.OverWorld); // might be empty
				// With no catalog or an empty path, the previously constructed entity is left in
				// place.
				if (path != string.Empty)
				{
					m_constructed = ResourceManager.Inventory.CreateResourceAtPath(path).GetComponent<MapEntityCtrl>();
				}
			}

			return this;
		}

		public MapEntityFactory ParentedTo(Transform parent)
		{
			if (m_constructed != null)
			{
				m_constructed.transform.SetParent(parent);
			}

			return this;
		}

		public MapEntityCtrl GetConstructedEntity() 
		{ 
			MapEntityCtrl notifier = m_constructed;
			m_constructed = null;
			return notifier;
		}
	}
}
