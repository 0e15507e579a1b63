/*
 * Exit button driven by the flower shop controller's events. It is shown only on entering the
 * state id below, or on closing while in that state, and hidden otherwise. Clicking it calls the
 * controller's Exit. Subscriptions are made in Awake and removed in OnDestroy, so m_flowerShopCtrl
 * must be assigned before Awake runs.
 */
using UnityEngine;
using Alvotia.UserInterface;

namespace Beldabex
{
	public class FlowerShopExitButton : ButtonHandler
	{
		/// <summary>
		/// The only state id on whose entry the button is shown.
		/// </summary>
		private const int k_editClosedStateId = 1;

		[SerializeField]
		private FlowerShopCtrl m_flowerShopCtrl;
		[SerializeField]
		private AnimatedPanel m_animatedPanel;

		protected override void Awake()
		{
			base.Awake();

			m_flowerShopCtrl.OnShopOpen += handleShopOpened;
			m_flowerShopCtrl.OnShopClose += handleShopClosed;
			m_flowerShopCtrl.OnStateEnter += handleStateEntered;
			m_flowerShopCtrl.OnStateExit += handleStateExited;
		}

		private void OnDestroy()
		{
			m_flowerShopCtrl.OnShopOpen -= handleShopOpened;
			m_flowerShopCtrl.OnShopClose -= handleShopClosed;
			m_flowerShopCtrl.OnStateEnter -= handleStateEntered;
			m_flowerShopCtrl.OnStateExit -= handleStateExited;
		}

		protected override void HandleClick()
		{
			base.HandleClick();

			m_flowerShopCtrl.Exit();
		}

		private void handleShopOpened()
		{
			Hide();
		}

		/// <summary>
		/// On close, visibility follows the controller's current state, not an event argument.
		/// </summary>
		private void handleShopClosed()
		{
			if(m_flowerShopCtrl.CurrentState.StateID == k_editClosedStateId)
			{
				Show();
			}
			else
			{
				Hide();
			}
		}

		private void handleStateEntered(int stateId)
		{
			if (stateId == k_editClosedStateId)
			{
				Show();
			}
			else
			{
				Hide();
			}
		}

		/// <summary>
		/// Any state exit hides the button. Entering the matching state shows it again.
		/// </summary>
		private void handleStateExited(int stateId)
		{
			Hide();
		}

		/// <summary>
		/// Show and Hide go through the animated panel when one is assigned, otherwise through the
		/// base handler.
		/// </summary>
		public override void Show()
		{
			if (m_animatedPanel != null)
			{
				m_animatedPanel.Show(this);
			}
			else
			{
				base.Show();
			}
		}

		public override void Hide()
		{
			if (m_animatedPanel != null)
			{
				m_animatedPanel.Hide(this);
			}
			else
			{
				base.Hide();
			}
		}
	}
}
