/*
 * Base class for reward animation controllers. Subclasses supply their own inventory subscriptions
 * and request handling, while this class drives the shared animator, counts running animations and
 * keeps the target's panel visible until they end. Awake caches the local player. OnEnable wires
 * the static request event, the animator callbacks and the panel events before calling
 * AddEventListener, and OnDisable undoes them in reverse order. A panel that was shown only for an
 * animation is hidden again when the last running animation completes.
 */
using UnityEngine;
using Alvotia;

namespace Beldabex
{
	public abstract class RewardAnimCtrl : MonoBehaviour {			

		[SerializeField]
		private bool m_allowDebug = false;

		[SerializeField]
		protected RewardCollectionAnimator m_rewardCollectionAnimator;

		[SerializeField]
		protected Transform m_animTarget;
		
		private	AnimatedPanel m_targetPanel;
		
		private bool hidePanelOnComplete = false;
		
		private int animationCount = 0;
		
		// Request a reward animation to your UI
		private delegate void AnimationRequestDelegate(string resourceId, int amount, GameObject source);
		
		/// <summary>
		/// This event is static, so one RequestAnimation call reaches every enabled subclass
		/// instance, and each one filters the id against its own catalog or name.
		/// </summary>
		private static event AnimationRequestDelegate OnAnimationRequest;
		
		public static void RequestAnimation(string resourceId, int amount, GameObject source) {
			if (OnAnimationRequest != null)
				OnAnimationRequest(resourceId, amount, source);
		}
		
		public Transform animTarget {
			get {return m_animTarget;}
		}
		
		protected int m_incomingTotal = 0;

		protected Player			m_player;

		protected abstract void AddEventListener();
		protected abstract void RemoveEventListener();
		protected abstract void HandleAnimationRequest(string resourceId, int amount, GameObject origin);

		protected virtual void Awake() {
			// Subclasses that override Awake must call this, because their listener hooks read
			// m_player.
			m_player = Singleton<PlayerManager>.Instance.LocalPlayer;
		}

		protected virtual void OnEnable() {
			OnAnimationRequest += HandleAnimationRequest;
			m_rewardCollectionAnimator.OnAnimationStarted += OnAnimationStarted;
			m_rewardCollectionAnimator.OnAnimationComplete += OnAnimationComplete;

			m_targetPanel = (animTarget != null) ? animTarget.GetComponentInParent<AnimatedPanel>() : null;
			if (m_targetPanel != null) {
				m_targetPanel.onHide += handleTargetPanelHidden;
				m_targetPanel.onShow += handleTargetPanelShown;
			}
			AddEventListener();
		}

		protected virtual void OnDisable() {
			RemoveEventListener();
			if (m_targetPanel != null) {
				m_targetPanel.onHide -= handleTargetPanelHidden;
				m_targetPanel.onShow -= handleTargetPanelShown;
			}
			m_rewardCollectionAnimator.OnAnimationStarted -= OnAnimationStarted;
			m_rewardCollectionAnimator.OnAnimationComplete -= OnAnimationComplete;
			OnAnimationRequest -= HandleAnimationRequest;
		}

		protected void ShowRewardAnimation(int amount, GameObject origin, GameObject iconPrefab) {
			// Set origin UI camera to null. Origin UI camera is in overworld and player's are rewarded in overworld.
			bool uiOrigin = origin != null && origin.GetComponentInParent<Canvas>() != null;
			m_rewardCollectionAnimator.Animate(amount, iconPrefab, (origin != null) ? origin.transform : null, animTarget,
					(uiOrigin) ? null : Camera.main);
			// OnAnimationComplete decrements this count, so it balances only if each call produces
			// one completion.
			animationCount++;

			if (m_targetPanel != null && !m_targetPanel.isShowing) {
				if (m_allowDebug) {
					Debug.Log("Target panel is hidden; show it and remember to hide it when the animation is done.");
				}
				
				hidePanelOnComplete = true;
				// Passing this as the source lets handleTargetPanelShown tell our own show apart
				// from anyone else's.
				m_targetPanel.Show(this);
			}
		}
		
		private void handleTargetPanelHidden(AnimatedPanel sender, Component source) {
			if (animationCount > 0) {
				if (m_allowDebug) {
					Debug.Log(string.Format("\"{0}\" told the target panel to hide while {1} animations were running; show it and remember to hide it when the animation is done.", 
							(source != null) ? source.name : "?", animationCount));
				}
				
				// If another component hides the panel while animations are running, it is shown
				// again and marked to hide at the end.
				hidePanelOnComplete = true;
				m_targetPanel.Show(this);
			}
		}

		private void handleTargetPanelShown(AnimatedPanel sender, Component source) {
			if (hidePanelOnComplete && animationCount > 0 && source != this) {
				if (m_allowDebug) {
					Debug.Log(string.Format("\"{0}\" told the target panel to show while we had planned on hiding when the animation was complete; forget about hiding it when the animation is done.", 
							(source != null) ? source.name : "?"));
				}
				
				// Another component wanted the panel shown, so it stays open after the animations
				// finish.
				hidePanelOnComplete = false;
			}
		}

		protected virtual void OnAnimationStarted(int amount) {
			m_incomingTotal += amount;
		}
		
		protected virtual void OnAnimationComplete(int amount) {
			if (m_allowDebug) {
				Debug.Log("Reward animation complete.");
			}

			animationCount--;
			// With two animations running, the first completion leaves 1 and returns; the second
			// reaches 0 and may hide the panel.
			if (animationCount > 0) {
				return;
			}
			
			if (m_targetPanel != null && hidePanelOnComplete) {
				if (m_allowDebug) {
					Debug.Log("Now that the animation is complete, we can hide the target panel.");
				}
				m_targetPanel.Hide(this);
				hidePanelOnComplete = false;
			}
		}
		
	}
}
