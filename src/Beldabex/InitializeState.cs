/*
 * State 0, which only hands control straight to free roam (state 1) on entry.
 */
using Alvotia;
using UnityEngine;


namespace Beldabex
{
	public class InitializeState : OverWorldState
	{	
		public InitializeState() {}
		
		protected override void SetStateID()
		{
			this.StateID = 0;
		}
		
		public override void UpdateState(float deltaTime){}
		
		/// <summary>
		/// Without a controller the machine stays in this state.
		/// </summary>
		public override void OnEnter()
		{
			if(m_controller != null)
			{
				m_controller.SwitchState(1);
			}
		}
		
		public override void OnExit() {}
	}
}
