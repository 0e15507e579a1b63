/*
 * Renders the settings dialog and reports every press as an ActionType through
 * OnDialogButtonPressed, leaving all decisions to the subscriber. The dialog is split into the
 * pages listed in m_pages. The navigation methods first switch the visible page with
 * ShowDialogPage and then raise the matching action, while the other press methods only raise
 * their action. The Set methods display state pushed in by the controller: the version, the player
 * ID, the toggle labels and the Facebook button.
 */
using UnityEngine;
using UnityEngine.UI;
using Alvotia;
using Alvotia.RestfulService;
using TMPro;
using System;

namespace Beldabex
{
    public class SettingsView : BaseDialog
    {
        #region Commons
        /// <summary>
        /// Each key must match the ID of an entry in m_pages; a key with no match hides every page.
        /// </summary>
        private const string k_defaultSettings = "Settings";
        private const string k_advancedSettings = "Advanced Settings";
        private const string k_extraOptions = "Extra Options";

        /// <summary>
        /// The controller's OnDialogAction has one case per value; a new value needs a matching
        /// case there, or its press falls into the default branch and is ignored.
        /// </summary>
        public enum ActionType
        {
            // Main Menu
            Music,
            Sound,

            // Submenu
            Facebook,
            Jalnodor,
            RateUs,
            Policy,
            Support,

            Settings,
            AdvancedSettings,
            ExtraOptions,
            Close,
        }

        public delegate void DialogAction(ActionType type);
        #endregion

        #region Variables
        /// <summary>
        /// Each entry pairs an ID with a page object and an optional tab image that ShowDialogPage
        /// tints.
        /// </summary>
        [SerializeField]
        private PageLayout[] m_pages = null;
        [SerializeField]
        private Color m_selectedButtonColour = new Color();
        [SerializeField]
        private Color m_deselectedButtonColour = new Color();
        #endregion

        #region Default Settings
        [SerializeField]
        [Header("Settings Menu")]
        private TextMeshProUGUI m_musicButtonText = null;
        [SerializeField]
        private GameObject m_musicButtonGlowImage = null;
        [SerializeField]
        private TextMeshProUGUI m_soundButtonText = null;
        [SerializeField]
        private GameObject m_soundButtonGlowImage = null;
        [SerializeField]
        private TextMeshProUGUI m_versionText = null;
        [SerializeField]
        private TextMeshProUGUI m_playerIDText = null;
        [SerializeField]
        private GameObject m_facebookButton = null;
        [SerializeField]
        private TMP_Text m_facebookButtonText = null;

        /// <summary>
        /// A label is the prefix plus the state, so enabled music reads "Music - On".
        /// </summary>
        private const string k_musicButtonPreText = "Music - ";
        private const string k_soundButtonPreText = "Sound - ";
        private const string k_on = "On";
        private const string k_off = "Off";

        #region Events

        /// <summary>
        /// A public field rather than an event, so it can be assigned as well as added to; OnAction
        /// checks it for null because nothing may be attached.
        /// </summary>
        public DialogAction OnDialogButtonPressed = null;

        #endregion


        #region Public Methods

        public void SetVersion(string version)
        {if (m_versionText != null) m_versionText.text = "Version: " + version;}

        public void SetPlayerID(string id)
        { if (m_playerIDText != null) m_playerIDText.text = "Player ID: " + id; }

        public void SetFacebookButtonVisible(bool isVisible)
        {
            if (m_facebookButton != null)
            {
                m_facebookButton.SetActive(isVisible);
            }
        }

        public void SetFacebookButtonText(string text)
        {
            if (m_facebookButtonText != null)
            {
                m_facebookButtonText.text = text;
            }
        }

        /// <summary>
        /// Opens the Window
        /// </summary>
        public void Open()
        {
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// Unlike ShowSettings, this switches to the default page without raising
        /// ActionType.Settings.
        /// </summary>
        public void Return()
        {
            ShowDialogPage(k_defaultSettings);
        }

        /// <summary>
        /// A missing label returns before the glow image is touched, so neither changes; otherwise
        /// the glow is on exactly when the flag is enabled.
        /// </summary>
        public void SetMusicButtonText(bool enabled)
        {
            if (m_musicButtonText == null)
            {
                return;
            }

            if(m_musicButtonGlowImage != null)
            {
                m_musicButtonGlowImage.SetActive(enabled);
            }

            if(enabled)
            {
                m_musicButtonText.text = k_musicButtonPreText + k_on;
            }
            else
            {
                m_musicButtonText.text = k_musicButtonPreText + k_off;
            }
        }

        public void SetSoundButtonText(bool enabled)
        {
            if (m_soundButtonText == null)
            {
                return;
            }

            if (m_soundButtonGlowImage != null)
            {
                m_soundButtonGlowImage.SetActive(enabled);
            }

            if (enabled)
            {
                m_soundButtonText.text = k_soundButtonPreText + k_on;
            }
            else
            {
                m_soundButtonText.text = k_soundButtonPreText + k_off;
            }
        }

        /// <summary>
        /// The press methods only report the action; the label changes when the controller calls
        /// back into SetMusicButtonText or SetSoundButtonText.
        /// </summary>
        public virtual void OnToggleMusicPressed()
        {
            OnAction(ActionType.Music);
        }

        public virtual void OnToggleSoundPressed()
        {
            OnAction(ActionType.Sound);
        }

        public virtual void FacebookSignInPressed()
        {
            OnAction(ActionType.Facebook);
        }

        public virtual void JalnodorFunPressed()
        {
            OnAction(ActionType.Jalnodor);
        }

        public virtual void RateUsPressed()
        {
            OnAction(ActionType.RateUs);
        }

        public virtual void PrivacyPolicyPressed()
        {
            OnAction(ActionType.Policy);
        }

        public virtual void SupportPressed()
        {
            OnAction(ActionType.Support);
        }
        #endregion

        #region Navigation Methods
        /// <summary>
        /// The page is shown before the action is raised, so a subscriber finds the new page
        /// already active.
        /// </summary>
        public virtual void ShowSettings()
        {
            ShowDialogPage(k_defaultSettings);
            OnAction(ActionType.Settings);

        }

        public virtual void ShowAdvancedSettings()
        {
            ShowDialogPage(k_advancedSettings);
            OnAction(ActionType.AdvancedSettings);
        }

        public virtual void ShowExtraOptions()
        {
            ShowDialogPage(k_extraOptions);
            OnAction(ActionType.ExtraOptions);
        }
        #endregion

        #region Helper functions
        /// <summary>
        /// Every entry whose ID equals the key is activated and tinted with the selected colour,
        /// and all others are hidden and tinted with the deselected colour. If several entries
        /// share an ID, all of them are shown.
        /// </summary>
        protected virtual void ShowDialogPage(string key)
        {
            foreach (PageLayout p in m_pages)
            {
                if (p.ID == key)
                {
                    p.page.SetActive(true);
                    if (p.buttonImg != null)
                    {
                        p.buttonImg.color = m_selectedButtonColour;
                    }
                }
                else
                {
                    p.page.SetActive(false);
                    if (p.buttonImg != null)
                    {
                        p.buttonImg.color = m_deselectedButtonColour;
                    }
                }
            }
        }

        protected virtual void OnAction(ActionType type)
        {
            if (OnDialogButtonPressed != null)
            {
                OnDialogButtonPressed(type);
            }
        }
        #endregion


        #endregion
    }
}
