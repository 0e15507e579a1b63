/*
 * State 1, the free-roam overworld state; entering it clears focus and force-closes the shop after
 * making it generally accessible again.
 */
using UnityEngine;
using Alvotia;

namespace Beldabex
{
	public class FreeRoamState : OverWorldState
	{
		
		protected Player m_player;
		
		public FreeRoamState() {}
		
		/// <summary>
		/// Caches the current player once unless already assigned.
		/// </summary>
		protected virtual void Start()
		{
			if(m_player == null)
			{
				m_player = Singleton<PlayerManager>.Instance.CurrentPlayer;
			}		
		}
		
		protected override void SetStateID()
		{
			this.StateID = 1;
		}
		
		public override void UpdateState(float deltaTime){}
		
		/// <summary>
		/// This is the state the other states return to, so every return resets focus and the shop.
		/// </summary>
		public override void OnEnter() 
		{ 
			if(m_controller)
			{
				m_controller.FocusEntity(null);
				ShopCtrl shopCtrl = m_controller.Shop;

				if(shopCtrl != null)
				{
					shopCtrl.SetGeneralAccessibility (true);
					shopCtrl.ForceClose(true);
				}
			}
		}
		public override void OnExit() {}
	}
}
