using UnityEngine;

namespace Alvotia
{
	/// <summary>
	/// Dialog base class that stores a result callback and shows and closes through an optional
	/// AnimatedPanel, falling back to instant show and hide.
	/// </summary>
	public class BaseDialog : MonoBehaviour, IDialog 
	{
		/// <summary>
		/// Toggles whether debug is allowed.
		/// </summary>
		public bool m_allowDebug = false;

		/// <summary>
		/// Is this dialog a mandatory dialog.
		/// </summary>
		public virtual bool IsMandatory { get; set; }
		
		public virtual string Title { get; set; }
		public virtual string Description { get; set; }

		public virtual string ID { get; set; }
		public virtual string LayerID { get; set; }

		/// <summary>
		/// Only subclasses can read the prefab; anyone can set it.
		/// </summary>
		public virtual GameObject Prefab { protected get; set; }

		public virtual GameObject GameObject 
		{ 
			get { return this.gameObject; } 
		}

		protected DialogResultMethod m_resultCallback;
		public event DialogResultMethod DialogButtonEvent;

		public delegate void DialogInstanceEffected(BaseDialog dialog);
		public event DialogInstanceEffected DialogDestroyedEvent;
		public event DialogInstanceEffected DialogOpenedEvent;


		#region Unity Methods
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
			if (DialogOpenedEvent != null)
			{
				DialogOpenedEvent(this);
			}
		}
		#endregion Unity Methods


		/// <summary>
		/// Whether the attached AnimatedPanel is animating.
		/// </summary>
		public virtual bool IsAnimating
		{
			get 
			{
				AnimatedPanel animatedSelf = GetComponent<AnimatedPanel>();
				if (animatedSelf != null)
				{
					return animatedSelf.isAnimating;
				}
				return false;
			}
		}

		public virtual bool IsAnimatingIn {
			get {
				AnimatedPanel animatedSelf = GetComponent<AnimatedPanel> ();
				if (animatedSelf != null) {
					return animatedSelf.isAnimating && animatedSelf.isShowing;
				}
				return false;
			}
		}

		public virtual bool IsAnimatingOut {
			get {
				AnimatedPanel animatedSelf = GetComponent<AnimatedPanel> ();
				if (animatedSelf != null) {
					return animatedSelf.isAnimating && !animatedSelf.isShowing;
				}
				return false;
			}
		}



		/// <summary>
		/// Save the result callback and enable the GameObject.
		///
		/// If the AnimatedPanel component is attached, it will trigger the tween animation animation sequence.
		/// </summary>
		/// <param name="resultCallback">Result callback.</param>
		public virtual void Show(DialogResultMethod resultCallback)
		{
			m_resultCallback = resultCallback;
			
			bool triggeredByAnimation = false;
			
			// With animation turned off, or with no AnimatedPanel, the dialog is shown
			// immediately.
			if (DialogManager.Instance.AnimateDialog)
			{
				AnimatedPanel animatedSelf = GetComponent<AnimatedPanel>();
				if (animatedSelf != null)
				{
					animatedSelf.Show();
					triggeredByAnimation = true;
				}
				
				if (!triggeredByAnimation) 
				{
					ForceShowDialog(true);
				}
			}
			else
			{
				ForceShowDialog(true);
			}
		}

		/// <summary>
		/// Set the scale to 1 so the the UI is shown, and set the position back to Vector3.Zero so
		/// it will not be off screen when it is shown again.
		/// </summary>
		/// <param name="enabled">Enable the dialog, or hide it away completely.</param>
		protected void ForceShowDialog(bool enabled)
		{
			if (enabled)
			{
				if (!gameObject.activeSelf)
				{
					gameObject.SetActive(enabled);
				}
				// Resets scale and position so a dialog that was left mid-animation or moved off
				// screen shows up in place.
				transform.localScale = Vector3.one;
				transform.localPosition = Vector3.zero;
			}
			
			CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
			if (canvasGroup != null)
			{
				// Alpha, interactivity and raycast blocking all follow the enabled flag.
				canvasGroup.alpha = enabled ? 1 : 0;
				canvasGroup.interactable = enabled;
				canvasGroup.blocksRaycasts = enabled;
			}
		}

		private void OnCloseComplete(AnimatedPanel animatedPanel)
		{
			// Unsubscribes first so a later hide of a reused panel does not recycle this dialog
			// again.
			animatedPanel.onHideComplete -= OnCloseComplete;
			RecycleDialog();
		}

		/// <summary>
		/// Closes the dialog. Should be called when dialog is closed with a DialogResult.Confirm.
		///
		/// If the AnimatedPanel is attached, it will play the closing animation before multicasting
		/// the DialogDestroyedEvent and recycle the GameObject.
		/// </summary>
		public virtual void Confirm()
		{
			if (m_resultCallback != null)
			{
				// The callback is fired once and then cleared, so later Close or Hide calls do not
				// report a second result.
				m_resultCallback(DialogResult.Confirm);
				m_resultCallback = null;
			}
			
			bool hideAnimationStarted = false;
			
			if (DialogManager.Instance.AnimateDialog)
			{
				AnimatedPanel animatedSelf = GetComponent<AnimatedPanel>();
				if (animatedSelf != null)
				{
					// Makes sure the panel is in a shown state with progress above zero, so Hide
					// has something to animate from and its completion event fires.
					if (!animatedSelf.isShowing)
					{
						animatedSelf.Show();
					}
					if (animatedSelf.displayProgress <= 0)
					{
						animatedSelf.displayProgress = 1f;
					}
					
					animatedSelf.onHideComplete += OnCloseComplete;
					animatedSelf.Hide();
					
					hideAnimationStarted = true;
				}
				
				if (!hideAnimationStarted)
				{
					RecycleDialog();
				}
			}
			else
			{
				RecycleDialog();
			}
		}

		/// <summary>
		/// Closes this dialog with DialogResult.Cancel.
		///
		/// If the AnimatedPanel is attached, it will play the closing animation before multicasting
		/// the DialogDestroyedEvent and recycle the GameObject.
		/// </summary>
		public void Close() 
		{
			Close(false);
		}

		/// <summary>
		/// Closes the dialog with DialogResult.Cancel.
		///
		/// If the AnimatedPanel is attached, it will play the closing animation before multicasting
		/// the DialogDestroyedEvent and recycle the GameObject.
		/// </summary>
		public virtual void Close(bool forceClose)
		{
			// Clicks made during an animation are ignored unless forceClose is set; forceClose
			// also skips the closing animation.
			if (IsAnimating && !forceClose)
				return;

			if (m_resultCallback != null)
			{
				m_resultCallback(DialogResult.Cancel);
				m_resultCallback = null;
			}
			
			bool hideAnimationStarted = false;
			
			if (DialogManager.Instance.AnimateDialog && !forceClose)
			{
				AnimatedPanel animatedSelf = GetComponent<AnimatedPanel>();
				if (animatedSelf != null)
				{
					if (!animatedSelf.isShowing)
					{
						animatedSelf.Show();
					}
					if (animatedSelf.displayProgress <= 0)
					{
						animatedSelf.displayProgress = 1f;
					}
					
					animatedSelf.onHideComplete += OnCloseComplete;
					animatedSelf.Hide();
					
					hideAnimationStarted = true;
				}
				
				if (!hideAnimationStarted)
				{
					RecycleDialog();
				}
			}
			else
			{
				RecycleDialog();
			}
		}
		
		/// <summary>
		/// Notifies the result callback with DialogResult.Finished.
		/// </summary>
		protected void CloseAll()
		{
			if (m_resultCallback != null)
			{
				m_resultCallback(DialogResult.Finished);
				m_resultCallback = null;
			}
		}

		/// <summary>
		/// Hides the dialog.
		/// </summary>
		public virtual void Hide()
		{
			if (!gameObject.activeSelf)
			{
				return;
			}
			
			if (m_resultCallback != null)
			{
				// Reports Retain but keeps the callback, so a later Confirm or Close can still
				// report the final result.
				m_resultCallback(DialogResult.Retain);
			}
			
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Notify any listeners that this dialog has been destroyed.
		/// </summary>
		private void RecycleDialog()
		{
			if(DialogDestroyedEvent != null) {
				// Listeners are notified before the object returns to the pool.
				DialogDestroyedEvent(this);
			}

			gameObject.Recycle();
		}

		protected void FireDialogButtonEvent(DialogResult result)
		{
			if(DialogButtonEvent != null) {
				DialogButtonEvent(result);
			}
		}
	}
}
