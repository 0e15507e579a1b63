/*
 * Builds flower GameObjects from a path catalog that is serialized on a prefab. The static
 * accessor loads that prefab once. Both creators look up a resource path by id and resource kind,
 * then instantiate it through the inventory resource manager.
 */
using UnityEngine;
using Alvotia;
using Alvotia.ResourceManagement;
using Alvotia.Inventory;

namespace Beldabex
{
    public class FlowerFactory : UnityEngine.MonoBehaviour
    {	
		private static FlowerFactory m_instance = null;
		public static FlowerFactory Instance {
			get {
				if (m_instance == null) {
					// Resources.Load returns the prefab asset itself, so m_catalog is read from
					// the asset's serialized field.
					m_instance = Resources.Load<FlowerFactory>("Prefabs/Beldabex/Factories/FlowerFactory");				
				}
				return m_instance;
			}
		}
		
		[SerializeField]
		private FlowerPathCatalog m_catalog;
		
        public GameObject CreateFlowerBud(string id)
        {
			if (m_catalog != null) {
				string resourceName = m_catalog.GetPath(id, FlowerPathCatalog.FlowerResourceType.OverWorld);
				if (resourceName != string.Empty) {
					GameObject flower = ResourceManager.Inventory.CreateResourceAtPath(resourceName);
					return flower;
				}
			}
            return null;
        }
		
		private GameObject m_constructed;
		
		public GameObject CreateUICtrl(string id, Transform parent)
		{
			if (m_catalog != null) {
				string resourceName = m_catalog.GetPath(id, FlowerPathCatalog.FlowerResourceType.Shop);
				if (resourceName != string.Empty) {
					GameObject flower = ResourceManager.Inventory.CreateResourceAtPath(resourceName);
					// Parenting comes first, then localPosition is zeroed, which puts the new
					// control at the parent's origin.
					flower.transform.SetParent(parent);
					flower.transform.localPosition = Vector2.zero;
					return flower;
				}
			}
			return null;
		}
    }
}
