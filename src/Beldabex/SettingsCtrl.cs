/*
 * Opens the settings dialog and turns its button events into actions on the local player and the
 * platform. OnOpen creates the view through the dialog manager, loads the music and sound flags
 * from the player's settings, subscribes OnDialogAction to the view's event, and fills in the
 * version, player ID and Facebook button. OnDialogAction then routes each ActionType to a virtual
 * handler. The toggles flip a cached flag, save it under "music" or "sfx" and refresh the view,
 * while the extra options open a rating, policy or support link or start a social sign-in or
 * sign-out. Start must have run before OnOpen for the player to be found.
 */
using UnityEngine;
using Alvotia;
using Alvotia.RestfulService;
using Alvotia.Social;
using System;
using System.Collections.Generic;

namespace Beldabex
{
    /// <summary>
    /// Settings controller.
    /// </summary>
 
    public class SettingsCtrl : MonoBehaviour
    {

        /// <summary>
        /// Keys of the store entries; GoToRateMeSite reads k_ios on iOS and k_android on other
        /// platforms.
        /// </summary>
        private const string k_ios = "ios";
        private const string k_android = "android";
        #region Settings Members

        /// <summary>
        /// Takes effect only in debug builds; see AllowDebug.
        /// </summary>
        [SerializeField] private bool m_allowDebug = false;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether this instance allow debug for messages.
        /// </summary>
        /// <value><c>true</c> if this instance allow debug; otherwise, <c>false</c>.</value>
        public bool AllowDebug
        {
            get
            {
                // Both conditions must hold, so logging stays off in release builds even when the
                // flag is ticked in the inspector.
                return (Debug.isDebugBuild == true) && (m_allowDebug == true);
            }
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Resources path of the dialog prefab that CreateView loads and pushes.
        /// </summary>
        [SerializeField]
        private string m_dialogFilePath = string.Empty;
        /// <summary>
        /// View from the most recent OnOpen; handlers that update its text check for null, because
        /// the cast in CreateView can fail.
        /// </summary>
        protected SettingsView m_view = null;

        [SerializeField]
        private string m_facebookSignedInButtonText = "Sign Out";
        [SerializeField]
        private string m_facebookSignedOutButtonText = "Connect";

        #endregion

        #region Private Members

        /// <summary>
        /// Set in Start from the player manager; while it is null, settings are neither read nor
        /// saved and the cached flags keep their values.
        /// </summary>
        private Player m_player = null;

        /// <summary>
        /// Cached toggle states; they start true and are reloaded from the player's settings each
        /// time a view is created.
        /// </summary>
        private bool m_musicEnabled = true;
        private bool m_soundEnabled = true;

        #endregion

        // -------------------------------------------------------------------
        // MonoBehaviour methods
        // -------------------------------------------------------------------

        /// <summary>
        /// Start this instance.
        /// </summary>
        private void Start()
        {
            if (m_player == null)
            {
                m_player = Singleton<PlayerManager>.Instance.LocalPlayer;
            }
        }


        /// <summary>
        /// Called when MonoBehaviour will be destroyed.
        /// </summary>
        private void OnDestroy()
        {
            if (m_view != null)
            {
                // Removal builds a new delegate, which still matches the subscribed one because
                // delegates compare by target and method.
                m_view.OnDialogButtonPressed -= new SettingsView.DialogAction(OnDialogAction);
            }
        }

        /// <summary>
        /// The flags are loaded before the button text is set, so the dialog opens showing the
        /// stored state.
        /// </summary>
        private SettingsView CreateView()
        {
            // The as-cast yields null when the pushed dialog is not a SettingsView, and then no
            // listener or text is set.
            SettingsView view = Singleton<DialogManager>.Instance.PushDialog(Resources.Load(m_dialogFilePath) as GameObject, "settings") as SettingsView;

            if (m_player != null)
            {
                m_musicEnabled = m_player.Settings.GetBoolean("music", false);
                m_soundEnabled = m_player.Settings.GetBoolean("sfx", false);
            }

            if (view != null)
            {
                // Attach listeners
                view.OnDialogButtonPressed += new SettingsView.DialogAction(OnDialogAction);

                // set the view's text
                view.SetMusicButtonText(m_musicEnabled);
                view.SetSoundButtonText(m_soundEnabled);
                // The button text reflects the social manager's login state at the moment the
                // dialog opens.
                view.SetFacebookButtonText(Singleton<SocialManager>.Instance.IsLoggedIn ? m_facebookSignedInButtonText : m_facebookSignedOutButtonText);
            }
            return view;
        }


        #region Event Handling methods

        public virtual void OnOpen()
        {
            // Each call creates and pushes a new view, and m_view is replaced with it.
            m_view = CreateView();
            if (m_view != null)
            {
                m_view.SetVersion(Application.version);
                if (m_player != null)
                {
                    m_view.SetPlayerID(m_player.playerID);
                }
                m_view.SetFacebookButtonVisible(BeldabexResources.SocialConfig.FacebookLogin);
                // ShowSettings activates the default page and raises ActionType.Settings, which
                // comes back through OnDialogAction into OnShowSettings.
                m_view.ShowSettings();
            }
        }

        /// <summary>
        /// Raises the close event.
        /// </summary>
        protected virtual void OnClose()
        {
        }

        /// <summary>
        /// Raises the show settings event.
        /// </summary>
        protected virtual void OnShowSettings()
        {
        }

        /// <summary>
        /// Raises the show advanced settings event.
        /// </summary>
        protected virtual void OnShowAdvancedSettings()
        {
        }

        /// <summary>
        /// Raises the show extra options event.
        /// </summary>
        protected virtual void OnShowExtraOptions()
        {
        }

        /// <summary>
        /// Raises the dialog action event.
        /// </summary>
        /// <param name="type">Type.</param>
        protected void OnDialogAction(SettingsView.ActionType type)
        {
            // Every ActionType value has a case, and the default branch only catches values
            // outside the enum. OnClose is empty here, so Close does nothing unless a subclass
            // overrides it.
            switch (type)
            {
                // Main menu
                case SettingsView.ActionType.Close:
                    OnClose();
                    break;
                case SettingsView.ActionType.Music:
                    OnToggleMusic();
                    break;
                case SettingsView.ActionType.Sound:
                    OnToggleSound();
                    break;
                // Navigation
                case SettingsView.ActionType.Settings:
                    OnShowSettings();
                    break;
                case SettingsView.ActionType.AdvancedSettings:
                    OnShowAdvancedSettings();
                    break;
                case SettingsView.ActionType.ExtraOptions:
                    OnShowExtraOptions();
                    break;
                // Extra Options
                case SettingsView.ActionType.Facebook:
                    OnFacebookSignInPressed();
                    break;
                case SettingsView.ActionType.Jalnodor:
                    OnJalnodorFunPressed();
                    break;
                case SettingsView.ActionType.RateUs:
                    OnRateUsPressed();
                    break;
                case SettingsView.ActionType.Policy:
                    OnPrivacyPolicy();
                    break;
                case SettingsView.ActionType.Support:
                    OnSupport();
                    break;
                default:
                    return;
            }
        }
        #endregion



        #region Public Methods
        protected virtual void OnToggleMusic()
        {
            // The cached flag is flipped first and becomes the single source for both the saved
            // value and the button text, so a toggle without a player still updates the view.
            m_musicEnabled = !m_musicEnabled;

            if (m_player != null)
            {
                m_player.Settings.SetBoolean("music", m_musicEnabled);
            }

            if(m_view != null)
            {
                m_view.SetMusicButtonText(m_musicEnabled);
            }
        }

        /// <summary>
        /// Mirrors OnToggleMusic, using the "sfx" key and the sound button.
        /// </summary>
        protected virtual void OnToggleSound()
        {
            m_soundEnabled = !m_soundEnabled;

            if (m_player != null)
            {
                m_player.Settings.SetBoolean("sfx", m_soundEnabled);
            }

            if(m_view != null)
            {
                m_view.SetSoundButtonText(m_soundEnabled);
            }
        }
        #endregion

        #region ExtraOptions Methods

        #region Facebook

        protected virtual void OnFacebookSignInPressed()
        {
            if (this.AllowDebug)
            {
                Debug.Log("SettingsCtrl - OnFacebookSignInPressed() reached.");
            }

            // Presses made while a sign-in is already in progress are ignored, so LogIn is not
            // started twice.
            if (Singleton<SocialManager>.Instance.IsLoggingIn)
            {
                if (this.AllowDebug)
                {
                    Debug.LogError("SettingsCtrl - Sign-in already in progress.");
                }
                return;
            }

            // The same button works both ways: when signed out it starts LogIn with
            // handleLogInComplete as the callback, and when signed in it calls LogOut.
            if (!Singleton<SocialManager>.Instance.IsLoggedIn)
            {
                Singleton<SocialManager>.Instance.LogIn(handleLogInComplete);
            }
            else
            {
                Singleton<SocialManager>.Instance.LogOut();
            }
        }

        private void handleLogInComplete(ISocialRequestResult logInResult)
        {
            if (this.AllowDebug)
            {
                Debug.Log("SettingsCtrl - handleLogInComplete() reached with success = " + logInResult.Success);
            }

            // Only a successful login changes the text; a failed one leaves the signed-out label
            // in place.
            if (logInResult.Success && m_view != null)
            {
                m_view.SetFacebookButtonText(m_facebookSignedInButtonText);
            }
        }

        #endregion

        #region Jalnodor

        /// <summary>
        /// Empty hook for subclasses; the Jalnodor button does nothing in this class.
        /// </summary>
        protected virtual void OnJalnodorFunPressed()
        {
        }

        #endregion

        #region Rate Me

        protected virtual void OnRateUsPressed()
        {
            GoToRateMeSite();
        }

        private void GoToRateMeSite()
        {
            // Logged before the address is resolved, so the opt-in is counted even when no page
            // opens.
            Alvotia.Singleton<BeldabexAnalytics>.Instance.LogOptInRateMe();
            string ratingsURL = "";


            // A non-empty Address map is read by the platform's key; a missing key leaves the URL
            // empty and nothing opens. The fallback is used only when the map is null or empty.
            if (BeldabexResources.RateMeConfigs.Address != null && BeldabexResources.RateMeConfigs.Address.Count > 0)
            {
                // iOS reads k_ios; every other platform, including the editor, reads k_android.
                string platformKey = (Application.platform == RuntimePlatform.IPhonePlayer) ? k_ios : k_android;
                // When the key is missing, TryGetValue leaves ratingsURL null, which the check
                // below treats the same as empty.
                BeldabexResources.RateMeConfigs.Address.TryGetValue(platformKey, out ratingsURL);
            }
            else
            {
                ratingsURL = "https://store.example/apps/details?id=com.example.cardgame.lite&hl=en";
            }

            if (!String.IsNullOrEmpty(ratingsURL))
            {
                Application.OpenURL(ratingsURL);
            }
        }

        #endregion

        #region Privacy Policy

        /// <summary>
        /// Opens a fixed policy page without any configuration lookup.
        /// </summary>
        protected virtual void OnPrivacyPolicy()
        {
            Application.OpenURL("http://www.studio.example/privacy-policy/");
        }

        #endregion

        #region Help & Support

        /// <summary>
        /// Builds a support link from the same Address map: support_url wins when present,
        /// otherwise support_email becomes a mailto link, otherwise nothing opens.
        /// </summary>
        protected virtual void OnSupport()
        {
            // Check to see if we have a configured support_url to open.  This can be in the form of a 
            // website or a mailto link.  The mailto link fills out the subject and body with the
            // configured text.
            List<string> testList = new List<string>(BeldabexResources.RateMeConfigs.Address.Keys);
            string feedbackAddress = string.Empty;
            if (testList.Contains("support_url"))
            {
                feedbackAddress = BeldabexResources.RateMeConfigs.Address["support_url"];
            }
            else if (testList.Contains("support_email"))
            {
                // This is a mailto address
                string mailTo = BeldabexResources.RateMeConfigs.Address["support_email"];
                // EscapeURL encodes spaces as '+', which a mailto link does not read as a space,
                // so each part swaps them for %20; the address itself is escaped as well.
                mailTo = WWW.EscapeURL(mailTo).Replace("+", "%20");
                string subject = testList.Contains("support_subject") ? BeldabexResources.RateMeConfigs.Address["support_subject"] : string.Empty;
                // The user ID is always appended in brackets, so with no configured subject the
                // subject is just " [id]", for example " [42]" for user 42.
                subject += " [" + ServiceSession.UserID + "]";
                subject = WWW.EscapeURL(subject).Replace("+", "%20");

                string body = testList.Contains("support_body") ? BeldabexResources.RateMeConfigs.Address["support_body"] : string.Empty;
                body = WWW.EscapeURL(body).Replace("+", "%20");
                // The body parameter is always included, and is empty when no support_body is
                // configured.
                feedbackAddress = "mailto:" + mailTo + "?subject=" + subject + "&body=" + body;
            }
            
            // Empty when neither support key exists, in which case the press has no effect.
            if (!String.IsNullOrEmpty(feedbackAddress))
            {
                if (this.AllowDebug)
                {
                    Debug.Log("SettingsCtrl - Help and Support: " + feedbackAddress);
                }
                Application.OpenURL(feedbackAddress);
            }
        }

        #endregion
        #endregion
    }
}
