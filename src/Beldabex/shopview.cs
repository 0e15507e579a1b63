/*
 * Shows and hides a shop panel through an animation event dispatcher and exposes a title that is
 * mirrored into either text component. Show and Hide only start the enter or exit animation;
 * IsShowing and the shown/hidden events change only when the dispatcher reports that the animation
 * finished. Those callbacks are hooked up in Start, so completions before Start are not seen.
 */
using System;
using Alvotia.Animation;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Beldabex
{
    public class ShopView : MonoBehaviour
    {
        [SerializeField] private Text m_titleText;
        [SerializeField] private TextMeshProUGUI m_titleTMP;
        private string m_title;

        [SerializeField] private AnimationEventDispatcher m_dispatcher;

        [SerializeField] protected GameObject m_openButton;

        private bool m_isShowing;

		public event Action<ShopView> OnShownEvent;
        public event Action<ShopView> OnHiddenEvent;

    #region Properties

        public string Title
        {
            get
            {
                // A null title reads back as an empty string, and the setter writes that value
                // into both the TMP and legacy text if they exist.
                return m_title == null ? string.Empty : m_title;
            }
            set
            {
                m_title = value;
                if( m_titleTMP != null )
                {
                    m_titleTMP.text = Title;
                }
                if( m_titleText != null )
                {
                    m_titleText.text = Title;
                }
            }
        }

        public bool IsShowing
        {
            get { return m_isShowing; }
        }

    #endregion

        void Start()
        {
            if (m_dispatcher != null)
            {
                m_dispatcher.OnEnterFinished += OnEnterFinished;
                m_dispatcher.OnExitFinished += OnExitFinished;
            }
        }

        public void Show()
        {
            if (m_dispatcher != null){ m_dispatcher.Enter(); }
        }

        public void Hide()
        {
            if (m_dispatcher != null){ m_dispatcher.Exit(); }
        }

        /// <summary>
        /// Shows or hides the button that opens this shop, if one is assigned.
        /// </summary>
        public void ToggleAccessPoints( bool doAllowAccess )
        {
            if( m_openButton != null )
            {
                m_openButton.SetActive( doAllowAccess );
            }
        }

        public void OnEnterFinished()
        {
            m_isShowing = true;

            if (OnShownEvent != null)
            {
                OnShownEvent(this);
            }
        }

        public void OnExitFinished()
        {
            m_isShowing = false;

            if (OnHiddenEvent != null)
            {
                OnHiddenEvent(this);
            }
        }
    }
}
