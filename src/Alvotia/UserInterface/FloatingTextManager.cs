using Alvotia.ResourceManagement;
using UnityEngine;

namespace Alvotia.UserInterface
{
	public class FloatingTextManager : Singleton<FloatingTextManager>
	{
		public static string PrefabFilePath = "Prefabs/Alvotia/UI/FloatingTextPrefab";

		/// <summary>
		/// Instantiates a new floating text asset prefab from the Resources at the location.
		/// Creates the UI element, but does not auto-display it.
		/// </summary>
		public void ShowFloatingText(string text, GameObject origin, string prefabFilePath = null)
		{
			if (origin == null)
			{
				return;
			}
			
			if(string.IsNullOrEmpty(prefabFilePath))
			{
				prefabFilePath = PrefabFilePath;
			}

			// Throws if the prefab has no FloatingText, because ft is used in the else branch
			// without a null check.
			FloatingText ft = ResourceManager.Inventory.CreateResourceAtPath(prefabFilePath).GetComponent<FloatingText>();
			Canvas originCanvas = origin.GetComponentInParent<Canvas>();
			if(originCanvas != null && ft != null)
			{
				if(!originCanvas.isRootCanvas)
				{
					// Parenting to the root canvas keeps nested canvas clipping or masks from
					// cutting off the text.
					originCanvas = originCanvas.rootCanvas;
				}
				ft.transform.SetParent(originCanvas.transform, true);
			}
			else
			{
				ft.transform.SetParent(origin.transform, true);
				ft.transform.position = origin.transform.position;
			}

			// The position is set again after parenting, and scale resets to one because
			// worldPositionStays can carry over the parent's scale.
			ft.transform.position = origin.transform.position;
			ft.transform.localScale = Vector3.one;
			ft.SetText(text);
		}
	}
}
