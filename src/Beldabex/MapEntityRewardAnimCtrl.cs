using UnityEngine;
using Alvotia;
using Alvotia.ResourceManagement;
using Alvotia.Inventory;

namespace Beldabex
{
	/// <summary>
	/// Flies a map entity's inventory icon for map catalogue ids when the extended resource
	/// inventory changes.
	/// </summary>
	public class MapEntityRewardAnimCtrl : RewardAnimCtrl {
		
		[SerializeField]
		private MapEntityPathCatalog m_mapEntityPathCat;
		
		protected override void AddEventListener() {
			// Resources.ExtendedInventoryUpdatedEvent is a broadcasted event, so we don't need to re-subscribe when the target inventory changes.
			if (m_player != null) {
				m_player.Resources.ExtendedInventoryUpdatedEvent += handleInventoryChanged;
			}
		}
		
		protected override void RemoveEventListener() {
			if (m_player != null) {
				m_player.Resources.ExtendedInventoryUpdatedEvent -= handleInventoryChanged;
			}
		}

		protected override void HandleAnimationRequest(string resourceId, int amount, GameObject origin) {
			// Passing -1 as the increment makes the shown amount fall back to the requested
			// amount.
			handleInventoryChanged(resourceId, amount, -1, origin, null);
		}

		private void handleInventoryChanged(string id, int count, int inc, GameObject origin, Inventory<ItemData> inventory) {

			if (!BeldabexResources.MapEntityCatalog.ContainsKey(id)) {
				return;
			}

			MapEntityEntry mapEntity = BeldabexResources.MapEntityCatalog[id];
            
            string rscPath = m_mapEntityPathCat.GetPath(id, MapEntityPathCatalog.MapEntityResourceType.Inventory);
			GameObject icon = (Resources.Load(rscPath)) as GameObject;
			if (icon != null && origin != null) {
				
				//for recycling ui elements, allow initialization to be done again when reset
				UISingleView sv = icon.GetComponent<UISingleView>();
				if(sv != null)
					sv.ResetView();
				
				//do not generate new instance of an image when the pool count is ZERO
				if(icon.CountPooled() == 0)
					icon.CreatePool(5);
				
				icon.transform.localScale = Vector3.one;
				icon.transform.localPosition = Vector3.zero;
				
				// how much or how many to show
				int amount = inc < 0 ? count : inc;
				
				// An origin on layer 9 always shows a single icon, whatever the amount.
				if(origin != null && origin.layer == 9)
				{
					amount = 1;
				}

				ShowRewardAnimation(amount, origin, icon);
			}
		}
	}
}
