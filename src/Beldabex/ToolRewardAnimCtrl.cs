/*
 * Animates tool rewards. Greenhouse inventory updates and static requests both reach one handler,
 * which accepts ids in the tool catalog, loads the tool's Inventory icon and animates the tool's
 * per-purchase amount. A per-id count map is seeded in Start from the player's Tool and
 * ExpansionTool entries and updated after each animation. Travel start and finish from the
 * animator are relayed to static events for other listeners.
 */
using UnityEngine;
using System.Collections.Generic;
using Alvotia;
using Alvotia.ResourceManagement;
using Alvotia.Inventory;

namespace Beldabex
{
	public class ToolRewardAnimCtrl : RewardAnimCtrl {
		
		public delegate void ToolRewardEvent(int val, Vector3 origin);
		public static event ToolRewardEvent ToolRewardAnimStarted;
		public static event ToolRewardEvent ToolRewardAnimFinished;

		[SerializeField]
		private ToolPathCatalog m_toolPathCat;

		// the datapacket does not contain previous tool count
		private Dictionary<string, int> m_prevToolCount;
		
		private void Start() {
			m_rewardCollectionAnimator.TravelStartedEvent += OnRewardAnimStarted;
			m_rewardCollectionAnimator.TravelFinishedEvent += OnRewardAnimFinished;
			
			// get all the player's tools
			InventoryEntry<GreenhouseItemData>[] tools = null;
			// Seeds counts from Tool and ExpansionTool entries; a duplicate id keeps its first count.
			m_player.Greenhouse.CopyTo(out tools);

			m_prevToolCount = new Dictionary<string, int>();
			for(int i = 0; i < tools.Length; ++i){
				if(tools[i].Tag == (int)BeldabexResources.BeldabexTag.Tool ||
                    tools[i].Tag == (int)BeldabexResources.BeldabexTag.ExpansionTool){
							
					string key = tools[i].ID;
					if(!m_prevToolCount.ContainsKey(key)){
						m_prevToolCount.Add(key, tools[i].Count);
					}
				}
			}
			
		}
		
		private void OnDestroy() {
			m_rewardCollectionAnimator.TravelStartedEvent -= OnRewardAnimStarted;
			m_rewardCollectionAnimator.TravelFinishedEvent -= OnRewardAnimFinished;
		}		
		
		/// <summary>
		/// Only m_animTarget changes here; the panel lookup from the target happens in OnEnable.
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

		/// <summary>
		/// Requests pass amount as the count, so that value is also what gets stored as the tool's
		/// count.
		/// </summary>
		protected override void HandleAnimationRequest(string resourceId, int amount, GameObject origin) {
			handleInventoryChanged(resourceId, amount, origin, null);
		}

		private void handleInventoryChanged(string id, int count, GameObject origin, Inventory<GreenhouseItemData> inventory) {
			if (m_animTarget == null) {
				return;
			}
			if (!BeldabexResources.ToolCatalog.ContainsKey(id)) {
				return;
			}
			
			// The catalog entry supplies the animated amount: a tool with AmtPerPurchase 3 shows 3
			// however far the count moved.
			ToolEntry tool = BeldabexResources.ToolCatalog[id];
			if (tool == null) {
				return;
			}

			// An id not seeded in Start starts out with its incoming count.
			if (!m_prevToolCount.ContainsKey(id)) {
				m_prevToolCount.Add(id, count);
			}
			
			string rscPath = m_toolPathCat.GetPath(id, ToolPathCatalog.ToolResourceType.Inventory);
			GameObject icon = (Resources.Load(rscPath)) as GameObject;
			// Without a loaded icon or an origin, nothing animates and the stored count is left
			// unchanged.
			if (icon != null && origin != null) {
				
				//for recycling ui elements
				UISingleView sv = icon.GetComponent<UISingleView>();
				if (sv != null) {
                    sv.ResetView();
				}

				// Set ppx scale
				icon.transform.localScale = Vector3.one;
				icon.transform.localPosition = Vector3.zero;
				
				// amount per purchase
				ShowRewardAnimation(tool.AmtPerPurchase, origin, icon);

				// update ourselves
				m_prevToolCount[id] = count;
			}
		}
		
		/// <summary>
		/// Forwards the animator's travel callbacks to the static events; the null check skips
		/// raising them when there are no subscribers.
		/// </summary>
		private void OnRewardAnimStarted(int val, Vector3 origin) {
			if (ToolRewardAnimStarted != null)
				ToolRewardAnimStarted(val, origin);
		}
		
		private void OnRewardAnimFinished(int val, Vector3 origin) {
			if (ToolRewardAnimFinished != null)
				ToolRewardAnimFinished(val, origin);
		}

	}
}
