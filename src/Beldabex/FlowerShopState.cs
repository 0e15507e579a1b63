using Alvotia;
using WELRIVEX;
using UnityEngine;

namespace Beldabex
{
	/// <summary>
	/// Base for every flower-shop state. Subclasses set StateID from FlowerShopStateID and get the
	/// shared show and hide of their objects and panels on enter and exit.
	/// </summary>
	public abstract class FlowerShopState : State 
	{
		public enum FlowerShopStateID
		{
			/// <summary>
			/// Undefined is -1 so the real states count up from zero in declared order; their int
			/// values are what SwitchState receives.
			/// </summary>
			Undefined = -1,
			Initialize,			
			ShowDisplayStands,
			SelectArrangementType,
			EditArrangement,
			Shop,
			Pause,
			ViewAd
		}

		public bool AllowDebug
		{
			// Debug output is allowed only in a debug build, so the serialized flag has no effect
			// in release.
			get { return UnityEngine.Debug.isDebugBuild && m_allowDebug; }
		}

		public FlowerShopCtrl controller
		{
			get { return m_controller; }
		}

		#region Private Implementation

		[SerializeField]
		private bool m_allowDebug = false;

		[SerializeField]
		protected FlowerShopCtrl m_controller;

		/// <summary>
		/// All GameObjects relevant to this state.
		/// Active when in this state, inactive when not in this state.
		/// </summary>
		[SerializeField]
		private UnityEngine.GameObject[] StateGameObjects;

		/// <summary>
		/// All AnimatedPanels relevant to this state.
		/// They will be shown one after another when in this state,
		/// and will be hidden if leaving this state.
		/// </summary>
		[SerializeField]
		private AnimatedPanel[] StateAnimatedPanels;

		protected Player m_player;

		private void SetStateGameObjectsActive(bool active)
		{
			// Null slots in the serialized array are skipped, so an empty Inspector slot does no
			// harm.
			for(int i = 0; i < StateGameObjects.Length; ++i)
			{
				if(StateGameObjects[i] != null)
					StateGameObjects[i].SetActive(active);
			}
		}

		/// <summary>
		/// Show all of the state animated panels one after another.
		/// </summary>
		private void ShowStateAnimatedPanels()
		{
			for(int i = 0; i < StateAnimatedPanels.Length; ++i)
			{
				if(StateAnimatedPanels[i] != null)
				{
					// A panel whose GameObject is inactive is switched on first, since Show is
					// called on it right after.
					if(!StateAnimatedPanels[i].gameObject.activeSelf)
						StateAnimatedPanels[i].gameObject.SetActive(true);
					StateAnimatedPanels[i].Show();
				}
			}
		}

		private void HideStateAnimatedPanels()
		{
			for(int i = 0; i < StateAnimatedPanels.Length; ++i)
			{
				if(StateAnimatedPanels[i] != null)
					StateAnimatedPanels[i].Hide();
			}
		}

		#endregion

		#region State Implementation

		protected override void Init()
		{
			base.Init();
	
			// Falls back to a controller on the same GameObject when none is assigned in the
			// Inspector.
			if(m_controller == null)
				m_controller = GetComponent<FlowerShopCtrl>();
			m_player = PlayerManager.Instance.LocalPlayer;

			// State objects start hidden; only OnEnter turns them on.
			SetStateGameObjectsActive(false);
		}

		public override void OnEnter()
		{
			SetStateGameObjectsActive(true);
			ShowStateAnimatedPanels();
		}

		public override void OnExit()
		{
			// Objects are deactivated before the panels' Hide is called, so a panel under a state
			// object may vanish without its hide animation.
			SetStateGameObjectsActive(false);
			HideStateAnimatedPanels();
		}

		#endregion

		#region Event Handlers
		
		/// <summary>
		/// The shop event hooks do nothing by default; a state overrides only those it reacts to.
		/// </summary>
		public virtual void OnShopOpened(ShopCtrl shop, SubshopCtrl subshop, bool wasForced)
		{}
		
		public virtual void OnShopClosed(ShopCtrl shop, bool wasForced)
		{}

		public virtual void OnShopShown(ShopCtrl shop)
		{}

		public virtual void OnShopHidden(ShopCtrl shop)
		{}

		public virtual void OnShopObjectEnteredScene(CatalogEntry entry, SubshopCtrl ctrl, ShopCtrl shop)
		{}

		#endregion
	}
}
