/*
 * Plays a reward animation for flowers. Greenhouse inventory updates and static animation requests
 * both go through one handler, which accepts only ids in the flower catalogue, loads the flower's
 * Shop prefab as the icon and animates a single icon to the target. Travel start and finish from
 * the shared animator are relayed to static events, so listeners need no reference to this
 * component.
 */
using UnityEngine;
using Alvotia;
using Alvotia.ResourceManagement;
using Alvotia.Inventory;

namespace Beldabex
{
	public class FlowerRewardAnimCtrl : RewardAnimCtrl {
		
		public delegate void FlowerRewardEvent(int val, Vector3 origin);
		public static event FlowerRewardEvent FlowerRewardAnimStarted;
		public static event FlowerRewardEvent FlowerRewardAnimFinished;
		
		[SerializeField]
		private FlowerPathCatalog m_flwrPathCat;
		
		private void Start() {
			m_rewardCollectionAnimator.TravelStartedEvent += OnRewardAnimStarted;
			m_rewardCollectionAnimator.TravelFinishedEvent += OnRewardAnimFinished;
		}
		
		private void OnDestroy() {
			m_rewardCollectionAnimator.TravelStartedEvent -= OnRewardAnimStarted;
			m_rewardCollectionAnimator.TravelFinishedEvent -= OnRewardAnimFinished;
		}		
		
		/// <summary>
		/// The panel to show and hide is found from the target only in OnEnable, so a target set
		/// later moves the icons but not that panel lookup.
		/// </summary>
		public void SetToolAnimRewardTarget(Transform target) {
			m_animTarget = target;
		}
		
		
		protected override void AddEventListener() {
			if (m_player != null) {
				m_player.Greenhouse.InventoryUpdatedEvent += handleInventoryChanged;
			}
		}
		
		protected override void RemoveEventListener() {
			if (m_player != null) {
				m_player.Greenhouse.InventoryUpdatedEvent -= handleInventoryChanged;
			}
		}

		protected override void HandleAnimationRequest(string resourceId, int amount, GameObject origin) {
			// The handler never reads the inventory argument, so null is passed here.
			handleInventoryChanged(resourceId, amount, origin, null);
		}

		private void handleInventoryChanged(string id, int count, GameObject origin, Inventory<GreenhouseItemData> inventory) {

			if (m_animTarget == null) {
				return;
			}
			
			if (!BeldabexResources.FlowerCatalogue.ContainsKey(id)) {
				return;
			}
			
			FlowerEntry flower = BeldabexResources.FlowerCatalogue[id];
			if (flower == null) {
				return;
			}
			
			// The Shop resource path is used for the icon, the same kind the factory uses for UI
			// controls.
			string rscPath = m_flwrPathCat.GetPath(id, FlowerPathCatalog.FlowerResourceType.Shop);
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
				
				// The incoming count is ignored, so every accepted change animates exactly one
				// icon.
				ShowRewardAnimation(1, origin, icon);
			}
		}
		
		private void OnRewardAnimStarted(int val, Vector3 origin) {
			if (FlowerRewardAnimStarted != null)
				FlowerRewardAnimStarted(val, origin);
		}
		
		private void OnRewardAnimFinished(int val, Vector3 origin) {
			if (FlowerRewardAnimFinished != null)
				FlowerRewardAnimFinished(val, origin);
		}
		
	}
}
