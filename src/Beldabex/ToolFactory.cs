/*
 * Builds tool objects through a chain: CreateTool instantiates the overworld prefab for an id,
 * ParentedTo attaches it, and GetConstructedEntity returns it and clears the builder. The lazily
 * loaded prefab asset acts as the instance until a scene copy's Awake replaces it.
 */
using Alvotia;
using Alvotia.Cataloging;
using Alvotia.ResourceManagement;

using UnityEngine;

namespace Beldabex
{
	public class ToolFactory : MonoBehaviour
	{
		[SerializeField]
		private ToolPathCatalog m_catalog;

		private GameObject m_constructed;

		// lazy singleton implementation
		private static ToolFactory m_instance = null;
		public static ToolFactory Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = Resources.Load<ToolFactory>("Prefabs/Beldabex/Factories/ToolFactory");
				}

				return m_instance;
			}
		}

		protected virtual void Awake()
		{
			m_instance = this;
		}

		public ToolFactory CreateTool(string id)
		{
			if (m_catalog != null)
			{
				string path = m_catalog.GetPath(id, ToolPathCatalog.ToolResourceType.OverWorld); // might be empty
				if (path != string.Empty)
				{
					m_constructed = ResourceManager.Inventory.CreateResourceAtPath(path);
				}
			}

			return this;
		}

		public ToolFactory ParentedTo(Transform parent)
		{
			if (m_constructed != null)
			{
				m_constructed.transform.SetParent(parent);
			}

			return this;
		}

		public GameObject GetConstructedEntity() 
		{ 
			GameObject notifier = m_constructed;
			// Cleared so that a later build whose CreateTool finds no path returns null rather
			// than this object.
			m_constructed = null;
			return notifier;
		}
	}
}
