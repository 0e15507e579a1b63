/*
 * Drives the edit widget shown over a selected target. It switches between a countdown arrow and
 * an options panel of four buttons: confirm, rotate, cancel and storage. Visibility and
 * clickability are tracked separately as flag sets, and button handlers report the chosen option
 * through OptionSelectedEvent. While m_scaleToCamera is set, LateUpdate rescales the widget each
 * frame from the main camera's orthographic size. The static Current points at the last enabled
 * instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class EditWidgetView : MonoBehaviour
    {
        #region NESTED CLASSES
		[Flags]
		public enum WidgetOption
		{
			/// <summary>
			/// Single-bit flags, so options combine with |; All is 0x0F, the union of the four
			/// buttons.
			/// </summary>
			None = 0x00, Confirm = 0x01, Rotate = 0x02, Cancel = 0x04, Storage = 0x08, All = 0x0F
		};
		#endregion

		/// <summary>
		/// Added to the countdown ratio so the arrow mask never has exactly zero height.
		/// </summary>
		protected const float m_epsilon = .001f;

		/// <summary>
		/// Options selected event. 
		/// </summary>
		public Action<WidgetOption> OptionSelectedEvent;

		#region INSPECTOR VARIABLES
		[SerializeField]
		private Button m_confirm;

		[SerializeField]
		private Button m_rotate;

		[SerializeField]
		private Button m_cancel;

        [SerializeField]
        private Button m_storage;

		[SerializeField]
		private RectTransform m_arrowMask;

		[SerializeField]
		private RectTransform m_arrowImg;

		[SerializeField]
		private GameObject m_arrowRoot;

		[SerializeField]
		private GameObject m_optionsRoot;

		[SerializeField]
		private bool m_scaleToCamera = true;
		#endregion

		#region CLASS VARIABLES
		/// <summary>
		/// Set only through SetVisibleOptions, which also toggles the button objects to match.
		/// </summary>
		protected WidgetOption m_visibleOptions;

		/// <summary>Determines whether any of the widget's buttons can be clicked.</summary>
		protected WidgetOption m_enabledOptions;
		#endregion

        /// <summary>
        /// Set on enable and cleared on disable only by the instance that holds it.
        /// </summary>
        public static EditWidgetView Current { get; protected set; }

        /// <summary>
        /// Sets the instance variable accordingly.
        /// </summary>
		protected virtual void OnEnable()
        {
            Current = this;
        }

        /// <summary>
        /// Unsets the instance variable accordingly.
        /// </summary>
		protected virtual void OnDisable()
        {
            if (Current == this)
            {
                Current = null;
            }
        }
		#region DISPLAY VARIABLES

		public GameObject OptionsRoot{ get { return m_optionsRoot; } }

        /// <summary>
        /// Gets or sets the currently selected target.
        /// </summary>
        /// <value>The target.</value>
        public RectTransform Target { get; set; }

		public bool ScaleToCamera
		{
			get { return m_scaleToCamera; }
			set { m_scaleToCamera = value; }
		}

		public WidgetOption VisibleOptions{ get { return m_visibleOptions; } }
		public WidgetOption EnabledOptions{ get { return m_enabledOptions; } }
		#endregion

		#region CLASS FUNCTIONS

        public void LateUpdate()
        {
			if (m_scaleToCamera)
			{
                // Scale follows camera zoom uniformly: an orthographic size of 5 gives a local
                // scale of (5, 5, 5).
                var size = Camera.main.orthographicSize;
                transform.localScale = new Vector3 (size, size, size);
			}
        }

		#region DISPLAY FUNCTIONS
		public void SetEditCountdown(float ratio)
		{
			if (m_arrowMask != null && m_arrowImg != null)
			{
				// Eases the fill with a sine curve: ratio 0 gives 0.001, 0.5 gives about 0.708,
				// and 1 gives 1.001 of the arrow image's height. The width always matches the
				// image.
				ratio = (float)Math.Sin((Math.PI/2) * ratio) + m_epsilon;
				m_arrowMask.sizeDelta = new Vector2(m_arrowImg.sizeDelta.x, m_arrowImg.sizeDelta.y * ratio);
			}
		}

		public void SetVisibleOptions(WidgetOption optionFlags)
		{
            m_visibleOptions = optionFlags;
            // Each button is shown exactly when its bit is set; Confirm | Cancel shows those two
            // and hides rotate and storage.
            SetDisplayConfirm((m_visibleOptions & WidgetOption.Confirm) > 0);
            SetDisplayRotate((m_visibleOptions & WidgetOption.Rotate) > 0);
            SetDisplayCancel((m_visibleOptions & WidgetOption.Cancel) > 0);
            SetDisplayStorage((m_visibleOptions & WidgetOption.Storage) > 0);
		}

		public void SetEnabledOptions(WidgetOption optionFlags)
		{
            m_enabledOptions = optionFlags;
            // Unlike the display setters, these lines have no null checks, so all four buttons
            // must be assigned.
            m_confirm.interactable = (m_enabledOptions & WidgetOption.Confirm) > 0;
            m_rotate.interactable = (m_enabledOptions & WidgetOption.Rotate) > 0;
            m_cancel.interactable = (m_enabledOptions & WidgetOption.Cancel) > 0;
            m_storage.interactable = (m_enabledOptions & WidgetOption.Storage) > 0;
		}

		public bool AreOptionsVisible(WidgetOption optionFlags)
		{
			// True only when every requested bit is set; asking for None always returns true.
			return (m_visibleOptions & optionFlags) == optionFlags;
		}

		public bool AreOptionsEnabled(WidgetOption optionFlags)
		{
			return (m_enabledOptions & optionFlags) == optionFlags;
		}

		/// <summary>
		/// Shows the options panel and hides the countdown arrow; DisplayEditCountdown does the
		/// reverse.
		/// </summary>
		public void DisplayEditOptions()
		{
			if (m_arrowRoot != null){
				m_arrowRoot.SetActive(false);
			}

			if (m_optionsRoot != null){
				m_optionsRoot.SetActive(true);
			}
		}

		public void DisplayEditCountdown(bool resetCount)
		{
			if (m_arrowRoot != null){
				m_arrowRoot.SetActive(true);
			}

			if (m_optionsRoot != null){
				m_optionsRoot.SetActive(false);
			}

			if (resetCount && m_arrowMask != null){
				// Collapses the mask to zero size, restarting the countdown fill from empty.
				m_arrowMask.sizeDelta = (m_arrowImg.sizeDelta * 0f);
			}
		}
		public void SetDisplayConfirm(bool doDisplay)
		{
			if (m_confirm != null){
                m_confirm.gameObject.SetActive(doDisplay);
			}
		}

		public void SetDisplayRotate(bool doDisplay)
		{
			if (m_rotate != null){
                m_rotate.gameObject.SetActive(doDisplay);
			}
		}

		public void SetDisplayCancel(bool doDisplay)
		{
			if (m_cancel != null){
                m_cancel.gameObject.SetActive(doDisplay);
			}
		}

        public void SetDisplayStorage(bool doDisplay)
        {
            if (m_storage != null)
            {
                m_storage.gameObject.SetActive(doDisplay);
            }
        }

		#endregion

		public bool IsDisplaying
		{
			// Reads activeSelf, so it stays true even when a parent object is inactive.
			get { return gameObject.activeSelf; }
		}


		public void ToggleDisplay(bool doDisplay)
		{
			gameObject.SetActive(doDisplay);
		}

		#endregion

		#region EVENT HANDLERS
		public void OnConfirmSelected()
		{
			FireOptionSelectedEvent(WidgetOption.Confirm);
		}

		public void OnRotateSelected()
		{
			FireOptionSelectedEvent(WidgetOption.Rotate);
		}

		public void OnCancelSelected()
		{
			FireOptionSelectedEvent(WidgetOption.Cancel);
		}

        public void OnStorageSelected()
        {
            FireOptionSelectedEvent(WidgetOption.Storage);
        }
		#endregion

		#region EVENT FIRERS
		protected void FireOptionSelectedEvent(WidgetOption option)
		{
			// Raises the event only when at least one handler is subscribed.
			if (OptionSelectedEvent != null)
			{
				OptionSelectedEvent(option);
			}
		}
		#endregion
        
    }
}
