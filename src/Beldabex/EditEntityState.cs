/*
 * State 3 of the overworld state machine, used while a focused map entity is being edited.
 * Entering it starts the edit on the controller's focused entity. Obstacles take a subshop path
 * and return early. Every other entity hides the shop, makes it generally accessible again, and
 * falls through to the base edit handling.
 */
using UnityEngine;
using Alvotia;
using Alvotia.Audio;
using Alvotia.Inventory;

namespace Beldabex
{
	public class EditEntityState : OverWorldState
	{
		public EditEntityState() {}
		
		protected override void SetStateID()
		{
			this.StateID = 3;
		}
		
		public override void UpdateState(float deltaTime){}
		
		/// <summary>
		/// Uses whatever entity the controller has in focus; a null focus makes OnEditEntityStarted
		/// do nothing.
		/// </summary>
		public override void OnEnter() 
		{ 
			OnEditEntityStarted(m_controller.EntityInFocus);
		}
		
		public override void OnExit() {}
		
		public override void OnEditEntityStarted(MapEntityCtrl entity)
		{			
			if (entity != null)
			{
				var data = entity.GetComponent<MapEntityData>();
				BeldabexResources.BeldabexTag entityTag = data.m_tag;
				
				switch (entityTag)
				{
					case BeldabexResources.BeldabexTag.Seed:
						break;
					case BeldabexResources.BeldabexTag.Planter:
						break;
					// Obstacles return here, skipping the shop toggle and the base edit start.
					case BeldabexResources.BeldabexTag.MapObstacle:
						OpenSubShop(data, ShopCtrl.ShopType.Tool);
						return;
				}
				
				// Seed, Planter and untagged cases all reach this shared path.
				if (m_controller != null)
				{
					m_controller.ToggleShopVisibility(false);
					m_controller.Shop.SetGeneralAccessibility (true);
				}
				
				base.OnEditEntityStarted(entity);
			}
		}
		
		public override void OnShopClosed(ShopCtrl shop, bool wasForced)
		{
			base.OnShopClosed(shop, wasForced);
		}
		
		/// <summary>
		/// Seed and Tool fall into empty cases and change nothing.
		/// </summary>
		private void OpenSubShop(MapEntityData data, ShopCtrl.ShopType type)
		{
			switch (type)
			{
				case ShopCtrl.ShopType.Seed:
					break;
				case ShopCtrl.ShopType.Tool:
					break;
				// Other types unload that subshop and then all subshops before adding a fresh one
				// of the type.
				default:
					SubshopCtrl subshop = m_controller.Shop.GetSubShop(type);
					subshop.UnloadShop();
					m_controller.Shop.UnloadSubshops();
					m_controller.Shop.AddSubshop(type);
					
					break;
			}
		}
		
		/// <summary>
		/// Focuses the navigation camera on the controller's focused entity; the entity parameter
		/// is not read.
		/// </summary>
		protected void FocusCamera(MapEntityCtrl entity)
		{
			if (m_controller != null && m_controller.NavCtrl != null)
			{
				m_controller.NavCtrl.FocusOnEntity(m_controller.EntityInFocus, false);
			}
		}
		
		public virtual void OnPurchaseFlower()
		{
		}
		
		public virtual void OnOk()
		{
		}
		
		public virtual void OnCancel()
		{
	    }
	}
}
