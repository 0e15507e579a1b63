/*
 * Builds UI objects step by step. CreateUI spawns a pooled prefab found through a catalog path,
 * and each Add*Selectable call wraps the current object in a newly created selectable and makes
 * that wrapper current. GetUI then hands out the result and resets. The lazily loaded prefab asset
 * acts as the shared builder, so m_ui carries over between callers until GetUI clears it.
 * Add*Selectable calls need a successful CreateUI first, because they read components from m_ui.
 */
using Alvotia;
using Alvotia.Cataloging;
using Alvotia.ResourceManagement;
using UnityEngine;

namespace Beldabex
{
	public class BeldabexUIFactory : MonoBehaviour
	{
		// lazy singleton implementation
		private static BeldabexUIFactory m_instance = null;
		public static BeldabexUIFactory Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = Resources.Load<BeldabexUIFactory>("Prefabs/Beldabex/Factories/BeldabexUIFactory");
				}

				return m_instance;
			}
		}

		public bool AllowDebug
		{
			// True only when the serialized flag is set and the player is a development build.
			get { return m_allowDebug && Debug.isDebugBuild; }
		}
		/// <summary>
		/// The object being built; each successful step replaces it and GetUI clears it.
		/// </summary>
		protected GameObject m_ui;

		protected const string k_shopSelectableFilePath = "Prefabs/Beldabex/Flowers/ShopSelectable";
		protected const string k_inventorySelectableFilePath = "Prefabs/Beldabex/Flowers/InventorySelectable";
		protected const string k_fanWidgetSelectableFilePath = "Prefabs/Beldabex/Flowers/FanWidgetSelectable";

		public bool m_allowDebug = true;

		public BeldabexUIFactory CreateUI(string id, ResourcePathCatalog catalog)
		{
			return CreateUI(id, catalog, 0);
		}


		public BeldabexUIFactory CreateUI(string id, ResourcePathCatalog catalog, int pathIndex)
		{
			if (catalog != null)
			{
				// pathIndex picks one of the paths stored for the id; the two-argument overload
				// uses index 0.
				string path = catalog.GetPath(id, pathIndex); // might be empty
				// With a null catalog, an empty path or a missing resource, m_ui keeps whatever it
				// held before.
				if (path != string.Empty)
				{
					ResourceInventory resInventory = ResourceManager.Inventory;
					GameObject resource = resInventory.GetResourceAtPath(path);
					if (resource != null)
					{
						// A pool of one is created for this prefab only when the pool reports zero
						// pooled objects.
						if (ObjectPool.CountPooled(resource) == 0)
						{
							ObjectPool.CreatePool(resource, 1);
						}

						GameObject instance = resource.Spawn();
						instance.transform.localScale = resource.transform.localScale;
						m_ui = instance;
					}
					else if (AllowDebug)
					{
						Debug.LogErrorFormat("UI prefab with id={0} and path={1} could not be found", id, path);
					}
				}
			}

			return this;
		}

		public BeldabexUIFactory AddShopSelectable(int index, DragAndDropCtrl dragAndDropCtrl)
		{
			GameObject selectableInstace = ResourceManager.Inventory.CreateResourceAtPath(k_shopSelectableFilePath);
			ShopSelectable ss = selectableInstace.GetComponent<ShopSelectable>();

			if (ss != null)
			{
				ss.Icon = m_ui;
				ss.m_index = index;
				ss.transform.localPosition = Vector3.zero;
				ss.Controller = dragAndDropCtrl;
				ss.SetDraggableTex(m_ui.GetComponent<UnityEngine.UI.Image>());
				// The icon becomes a child of the wrapper, centred on it.
				m_ui.transform.SetParent(ss.transform);
				m_ui.transform.localPosition = Vector3.zero;
			}

			// ShopSelectable has a different size than the UI prefab
			Vector2 size = m_ui.GetComponent<RectTransform>().sizeDelta;
			ss.GetComponent<RectTransform>().sizeDelta = size;

			// From here on the wrapper, not the icon, is the object being built, so a later GetUI
			// returns the wrapper.
			m_ui = ss.gameObject;

			return this;
		}



		public BeldabexUIFactory AddInventorySelectable(int index, DragAndDropCtrl dragAndDropCtrl)
		{
			GameObject selectableInstace = ResourceManager.Inventory.CreateResourceAtPath(k_inventorySelectableFilePath);
			InventorySelectable iss = selectableInstace.GetComponent<InventorySelectable>();

			if (iss != null)
			{
				iss.Icon = m_ui;
				iss.m_index = index;
				iss.transform.localPosition = Vector3.zero;
				iss.Controller = dragAndDropCtrl;
				iss.SetDraggableTex(m_ui.GetComponent<UnityEngine.UI.Image>());
				// The icon is parented to the current UIRoot first; UIRoot is then pointed at the
				// icon itself, so later uses of UIRoot refer to it.
				m_ui.transform.SetParent(iss.UIRoot);
				m_ui.transform.localPosition = Vector3.zero;
				iss.UIRoot = m_ui.transform as RectTransform;
			}

			// InventorySelectable has a different size than the UI prefab
			Vector2 size = m_ui.GetComponent<RectTransform>().sizeDelta;
			iss.GetComponent<RectTransform>().sizeDelta = size;

			m_ui = iss.gameObject;

			return this;
		}

		public BeldabexUIFactory AddFanWidgetSelectable(int index)
		{
			GameObject selectableInstace = ResourceManager.Inventory.CreateResourceAtPath(k_fanWidgetSelectableFilePath);
			FanWidgetSelectable fwss = selectableInstace.GetComponent<FanWidgetSelectable>();

			if (fwss != null)
			{
				fwss.Icon = m_ui;
				fwss.m_index = index;
				fwss.transform.localPosition = Vector3.zero;
				m_ui.transform.SetParent(fwss.transform);
				m_ui.transform.localPosition = Vector3.zero;
			}

			// FanWidgetSelectable has a different size than the UI prefab
			Vector2 size = m_ui.GetComponent<RectTransform>().sizeDelta;
			fwss.GetComponent<RectTransform>().sizeDelta = size;

			m_ui = fwss.gameObject;

			return this;
		}

		public GameObject GetUI() 
		{
			GameObject productObj = m_ui;
			// Cleared before returning so the next build cannot reuse this product.
			m_ui = null;

			if (productObj != null)
			{

				UIFlowerView uiFlowerView = productObj.GetComponentInChildren<UIFlowerView>();

				if (uiFlowerView != null)
				{
					// Only the first UIFlowerView found under the product is updated.
					uiFlowerView.SetUsabilityState(true, false);
				}
			}

			return productObj; 
		}
	}
}
