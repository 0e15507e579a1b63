/*
 * Animates prestige gains. It keeps the last known prestige count and, on each resource update or
 * request for the prestige id, animates only the positive difference, using a prefab that is
 * pooled in Awake.
 */
using UnityEngine;
using Alvotia;
using Alvotia.Inventory;

namespace Beldabex
{
	public class PrestigeRewardAnimCtrl : RewardAnimCtrl {
		
		[SerializeField]
		private GameObject m_iconPrefab;
		private int previousValue = 0;

		// Awake because Rewards are sent on Start(), which is kind of arbitrary-ish.
		protected override void Awake() {
			base.Awake();
			if (m_iconPrefab != null) {
				m_iconPrefab.CreatePool(5);
			}
		}
	
		protected override void AddEventListener() {
			if (m_player != null) {
				m_player.Resources.InventoryUpdatedEvent += handleInventoryChanged;
				// Seeds the baseline on each enable, so the first update after enabling animates
				// only the gain since then.
				m_player.Resources.TryGetCount("prestige", out previousValue);
			}
		}
		
		protected override void RemoveEventListener() {
			if (m_player != null) {
				m_player.Resources.InventoryUpdatedEvent -= handleInventoryChanged;
			}
		}

		protected override void HandleAnimationRequest(string resourceId, int amount, UnityEngine.GameObject origin) {
			// Adding amount to the stored baseline makes the handler's difference equal amount:
			// with a baseline of 10 and amount 3, count is 13 and change is 3.
			handleInventoryChanged(resourceId, previousValue+amount, origin, null);
		}

		private void handleInventoryChanged(string id, int count, GameObject origin, Inventory<ItemData> inventory) {
			
			if (!id.Equals("prestige")) {
				return;
			}

			int change = count-previousValue;
			previousValue = count;
			if (change > 0) {
				if (origin != null) {
					UISingleView sv = m_iconPrefab.GetComponent<UISingleView>();
					if (sv != null) {
						sv.ResetView();
					}
					
					ShowRewardAnimation(change, origin, m_iconPrefab);
				}
			}
		}
	}
}
