/*
 * Keeps a greenhouse storage meter widget in step with flower and tool reward animations. When an
 * animation starts, its value is added to m_expectedItemCount, and the widget is created or shown
 * with a five-second hide timer started or reset; when it ends, the value is taken off again and
 * the meter redrawn. The meter shows held items minus those still in flight, so the count rises
 * only as animations land. Drops in the inventory are applied at once. The static animation events
 * subscribed in Start are removed in OnDestroy.
 */
using Alvotia;
using Alvotia.Inventory;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Beldabex
{
	public class GreenhouseWidgetCtrl : InvWidgetCtrl 
	{
		[SerializeField]
		private FlowerPathCatalog m_flwrPathCat;

		[SerializeField]
		private ToolPathCatalog m_toolPathCat;

		[SerializeField]
		private GameObject m_uiFlowerAnimator;

		protected Coroutine m_coroutine = null;

		private List<UIFlowerCtrl> m_flwrCollectionAnimationCtrl = new List<UIFlowerCtrl>();
		
		protected override void Start() 
		{
			base.Start();

			ToolRewardAnimCtrl.ToolRewardAnimStarted 		+= OnItemCollectionAnimationStarted;
			FlowerRewardAnimCtrl.FlowerRewardAnimStarted 	+= OnItemCollectionAnimationStarted;
			ToolRewardAnimCtrl.ToolRewardAnimFinished 		+= OnItemCollectionAnimationEnded;
			FlowerRewardAnimCtrl.FlowerRewardAnimFinished 	+= OnItemCollectionAnimationEnded;

			m_expectedItemCount = 0;
			m_inventoryItemCount = (int)m_player.Greenhouse.ItemCount;
			m_player.Greenhouse.InventoryUpdatedEvent += OnGreenhouseInventoryChanged;
		}

		protected override void Update() 
		{
			base.Update();
		}

		protected override void OnDestroy() 
		{
			ToolRewardAnimCtrl.ToolRewardAnimStarted 		-= OnItemCollectionAnimationStarted;
			FlowerRewardAnimCtrl.FlowerRewardAnimStarted 	-= OnItemCollectionAnimationStarted;
			ToolRewardAnimCtrl.ToolRewardAnimFinished 		-= OnItemCollectionAnimationEnded;
			FlowerRewardAnimCtrl.FlowerRewardAnimFinished 	-= OnItemCollectionAnimationEnded;

			base.OnDestroy();
		}

		// Update the meter pct
		protected override void UpdateMeterPCT() 
		{
			base.UpdateMeterPCT();
			// Items still animating are left out, e.g. 20 held with 5 in flight and a size of 50
			// gives amount 15 and pct 0.3.
			int amount = m_inventoryItemCount - m_expectedItemCount;
			int maxAmount = (int)m_player.Greenhouse.Size;
			float pct = (float)(amount) / (float)(maxAmount);
			if (m_widgetView != null) {
				m_widgetView.UpdateMeterPosition(pct, amount, maxAmount);
			}
		}

		protected void OnGreenhouseInventoryChanged(string id, int count, GameObject origin, Inventory<GreenhouseItemData> inventory) 
		{
			// Check if the inventory dropped. 
			if(m_widgetView != null && (int)m_player.Greenhouse.ItemCount < m_inventoryItemCount) {
				m_inventoryItemCount = (int)m_player.Greenhouse.ItemCount;
				UpdateMeterPCT();
			}
		}

		protected void OnItemCollectionAnimationStarted(int val, Vector3 origin) 
		{
			m_inventoryItemCount = (int)m_player.Greenhouse.ItemCount;
			m_expectedItemCount += val;					

			// A zero or negative value still adjusts the expected count but neither shows the
			// widget nor touches the timer.
			if (val > 0) {
				if (m_widgetView == null) {
					CreateWidget();
				} else if (!m_widgetView.IsShowing) {
					OnShow();
				}

				if (m_coroutine == null) {
					m_coroutine = StartCoroutine(CloseAfterDelay_cr());
				} else {
					// Resetting the timer extends the running coroutine instead of starting a
					// second one.
					m_timeRemaining = 5f;
				}
			}
		}

		protected void OnItemCollectionAnimationEnded(int val, Vector3 origin) 
		{
			m_expectedItemCount -= val;
			UpdateMeterPCT();
		}

		protected override void OnCreate() 
		{
			GreenhouseWidgetView graphView = (GreenhouseWidgetView)m_widgetView;
			UpdateMeterPCT();
			
			base.OnCreate();
		}		

		protected override void OnShow() 
		{
			m_widgetView.Show();
		}

		private IEnumerator CloseAfterDelay_cr() 
		{
			m_timeRemaining = 5f;
			while(m_timeRemaining > 0) 
			{
				yield return null;
				m_timeRemaining -= Time.deltaTime;
			}
			if (m_widgetView != null) {
				m_widgetView.Hide();
			}

			// Any count still expected when the timer runs out is dropped, and the held count is
			// read again, so the next display starts in sync.
			m_expectedItemCount = 0;
			m_inventoryItemCount = (int)m_player.Greenhouse.ItemCount;
			m_coroutine = null;
		}
	}
}
