/*
 * A button that opens and closes a colour filter panel and relays the panel's show and hide events
 * through the OnShowPanel and OnHidePanel delegates. In Awake it subscribes to the panel and then
 * hides itself.
 */
using System;
using UnityEngine;
using Alvotia;
using Alvotia.UserInterface;
using Alvotia.Audio;

namespace Beldabex
{
    public class FlowerShopFilterButton : ButtonHandler
    {
        [SerializeField]
        private AnimatedPanel m_colorFilterPanel = null;

        public System.Action OnShowPanel = null;

        public System.Action OnHidePanel = null;

        public AnimatedPanel colorFilterPanel
        {
            get
            {
                return m_colorFilterPanel;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            m_colorFilterPanel.onHide += handlePanelHidden;
            m_colorFilterPanel.onShow += handlePanelShown;

            Hide();
        }

        /// <summary>
        /// The panel is closed before the button itself hides, so it never stays open without its
        /// button.
        /// </summary>
        public override void Hide()
        {
            if (m_colorFilterPanel.isShowing)
            {
                m_colorFilterPanel.Hide(this);
            }

            base.Hide();
        }

        /// <summary>
        /// Each click toggles the panel after the base click handling, passing this button as the
        /// source.
        /// </summary>
        protected override void HandleClick()
        {
            base.HandleClick();

            if (m_colorFilterPanel.isShowing)
            {
                m_colorFilterPanel.Hide(this);
            }
            else
            {
                m_colorFilterPanel.Show(this);
            }
        }

        private void handlePanelHidden(AnimatedPanel sender, Component source)
        {
            if (OnHidePanel != null)
            {
                OnHidePanel();
            }
        }

        private void handlePanelShown(AnimatedPanel sender, Component source)
        {
            if (OnShowPanel != null)
            {
                OnShowPanel();
            }
        }
    }
}
