/*
 * Runs the startup flow from core system initialization to the first game scene, moving the player
 * through identification, sign-in and player data loading. Start waits for the Hive queue, then
 * OnCoreSystemsInitialized either blocks play with a mandatory update dialog or calls Identify,
 * whose success leads to SavedUserCheck. From there control goes to the login UI, an automatic or
 * chosen Facebook login, or LoadPlayerData directly. Each path ends in LoadPlayerCoroutine, which
 * loads the player, checks versions, seeds bank and XP once, loads tutorials and calls
 * GoToNextScene. Network steps run as request callbacks that set paired Complete and Success
 * fields, which coroutines poll and retry until they succeed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Alvotia;
using Alvotia.SceneManagement;
using Alvotia.Animation;
using Alvotia.Audio;
using Alvotia.Social;
using Alvotia.ResourceManagement;
using Alvotia.RestfulService;
using Alvotia.Tutorials;
using Alvotia.Serialization;
using Nucleus;
using Nucleus.Hive;

namespace Beldabex
{
    /// <summary>
    /// SplasScene controls the initialization and setup logic that takes place at game startup.  This is the first Scene that users will see when
    /// they load the game.  Being as this is at the start of the Game Scene chain all handling of idetification to the proper
    /// server and such lie here.
    /// </summary>
    public class SplashScene : Scene
    {
        private const string NO_DATA = "no data";
        /// <summary>
        /// Player settings key that is set to true only after both the default bank and the default
        /// XP requests have succeeded, so that seeding runs once per player.
        /// </summary>
        private const string V5_INIT = "v5_init";

        [SerializeField]
        private bool m_allowDebug = false;
        /// <summary>
        /// True only when the build is a debug build and the serialized switch is on, so release
        /// builds never produce the diagnostic logs that are guarded by this property.
        /// </summary>
        public bool AllowDebug
        {
            get { return UnityEngine.Debug.isDebugBuild && m_allowDebug; }
        }

        [SerializeField]
		protected LoadingView m_loadingView = null;

        [SerializeField]
        protected string m_nextScene = "MARStaging";
        /// <summary>
        /// When assigned, receives m_nextScene as its default argument and returns the scene name
        /// that GoToNextScene actually switches to.
        /// </summary>
        public GetNextSceneDelegate GetNextSceneOverride = null;

        /// <summary>
        /// Each entry is joined to the service user id with an underscore to form a PlayerPrefs
        /// key, so user "abc" is checked under "abc_profile" and then "abc_inventory".
        /// </summary>
        [SerializeField, Header("Legacy Support"), Tooltip("If we can't find a saved user id, we check for storage data for the given v5 id.  If we find data in any of these storage buckets, we know there is old user data for this device.")]
        private string[] m_userStorageKeys = new string[]
        {
            "profile",
            "inventory",
        };

        [SerializeField]
        private AnimationEventDispatcher m_eventDispatcher = null;
        [SerializeField]
        private SplashLoginUI m_loginUI = null;
        [SerializeField]
        private Toggle m_debugDisableTutorials = null;

        /// <summary>
        /// Becomes true once the enter animation finishes, or at once in Start when there is no
        /// dispatcher, and LoadScene does not complete until it does.
        /// </summary>
        private bool m_sceneReady;
        /// <summary>
        /// Set in SavedUserCheck and read by LoadTutorial, where a new user starts on the config's
        /// current tutorial version instead of reading a saved one.
        /// </summary>
        private bool m_newUser;
        private bool m_legacyUser;
        /// <summary>
        /// Each request has a Complete and Success pair, set by its result callbacks, so a waiting
        /// coroutine can tell that a reply came back and also whether it worked.
        /// </summary>
        private bool m_setDefaultBankComplete;
        private bool m_setDefaultBankSuccess;
        private bool m_setDefaultXPComplete;
        private bool m_setDefaultXPSuccess;
        /// <summary>
        /// Remembers whether the last social login was automatic, because a failed automatic login
        /// skips the error dialog in handleSocialLogInComplete.
        /// </summary>
        private bool m_automaticLogin;
        /// <summary>
        /// Shared with OnLoadComplete, which sets both flags when a player load finishes, so
        /// LoadPlayerCoroutine(Player) can wait for each attempt and then retry.
        /// </summary>
        private bool m_playerLoadComplete;
        private bool m_playerLoadSuccess;

       

        public delegate string GetNextSceneDelegate(string defaultScene);

        /// <summary>
        /// Tutorials can be skipped only in a debug build, and only when the toggle exists and is
        /// on; in any other case this returns false.
        /// </summary>
        private bool DisableTutorials()
        {
            return UnityEngine.Debug.isDebugBuild && m_debugDisableTutorials != null && m_debugDisableTutorials.isOn;
        }

        /// <summary>
        /// Treats the device as holding legacy data when any configured storage key exists in
        /// PlayerPrefs for the current service user id; without a user id no keys can be built, so
        /// it returns false.
        /// </summary>
        private bool isLegacyUser()
        {
            if (string.IsNullOrEmpty(ServiceSession.UserID))
            {
                if (AllowDebug)
                {
                    Debug.LogFormat("SplashScene -- isLegacyUser returned false because ServiceSession.UserID is null or empty.", ServiceSession.UserID);
                }
                return false;
            }

            // Blank key entries are skipped, and the first match returns true at once, so the
            // order of the keys only changes which one gets logged.
            for (int i = 0; i < m_userStorageKeys.Length; ++i)
            {
                if (string.IsNullOrEmpty(m_userStorageKeys[i]))
                {
                    continue;
                }

                if (PlayerPrefs.HasKey(ServiceSession.UserID + "_" + m_userStorageKeys[i]))
                {
                    if (AllowDebug)
                    {
                        Debug.LogFormat("SplashScene -- isLegacyUser returned true because {0} data was found for user {1}.", m_userStorageKeys[i], ServiceSession.UserID);
                    }
                    return true;
                }
            }

            if (AllowDebug)
            {
                Debug.LogFormat("SplashScene -- isLegacyUser returned false because no data was found for user {0}.", ServiceSession.UserID);
            }
            return false;
        }

        /// <summary>
        /// Hides the tutorial toggle in release builds, matching DisableTutorials, which ignores
        /// the toggle there in any case.
        /// </summary>
        private void Awake()
        {
            if (!Debug.isDebugBuild && m_debugDisableTutorials != null)
            {
                m_debugDisableTutorials.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs as a coroutine, so the scene can wait across frames for the Hive initialization
        /// queue before any identification starts.
        /// </summary>
        private IEnumerator Start()
        {
            if (AllowDebug)
            {
                Debug.Log("SplashScene.Start");
            }

            // Clearing CurrentPlayer means a resumed app cannot keep a stale player while a new
            // one is loaded below.
            if (Singleton<PlayerManager>.Instance != null && Singleton<PlayerManager>.Instance.CurrentPlayer != null)
            {
                Singleton<PlayerManager>.Instance.CurrentPlayer = null;    // Make sure to clean up player in case of app suspend
            }
            // With a dispatcher, readiness waits for its enter-finished event; without one,
            // LoadScene is not held up.
            if (m_eventDispatcher != null)
            {
                m_sceneReady = false;
                m_eventDispatcher.OnEnterFinished += OnEnterAnimComplete;
            }
            else
            {
                m_sceneReady = true;
            }

            // Hive progress drives the loading bar until OnCoreSystemsInitialized detaches this
            // handler, and the explicit 0 call resets the bar before the first update comes in.
            HiveManager.instance.onProcessProgressUpdated += OnLoadingProgressChanged;
            OnLoadingProgressChanged(0f);
            yield return new WaitUntil(() => HiveManager.instance.queueComplete);
            OnCoreSystemsInitialized();
        }

        /// <summary>
        /// Unsubscribes itself before marking the scene ready, so a later enter-finished event
        /// cannot run it again.
        /// </summary>
        protected void OnEnterAnimComplete()
        {
            m_eventDispatcher.OnEnterFinished -= OnEnterAnimComplete;
            m_sceneReady = true;
        }

        /// <summary>
        /// Starts the reveal animation and reports zero progress with a welcome message, then does
        /// not finish until m_sceneReady is set by OnEnterAnimComplete or by Start.
        /// </summary>
        public override IEnumerator LoadScene(ProgressDelegate progressDelegate = null)
        {
            if (m_eventDispatcher != null)
            {
                m_eventDispatcher.TriggerAnimation("reveal");
            }

            if (progressDelegate != null)
            {
                progressDelegate.Invoke(0f, "Welcome!");
            }

            yield return new WaitUntil(() => m_sceneReady == true);
            yield break;
        }

        public override IEnumerator UnloadScene(ProgressDelegate progressDelegate = null)
        {
            Alvotia.Singleton<AudioManager>.Instance.PlayMusic(0, true);

            yield break;
        }

        #region Initialize Core Systems
        public void OnLoadingProgressChanged(float progress)
        {
            if (m_loadingView != null)
            {
                m_loadingView.SetProgress(progress);
            }
        }

        /// <summary>
        /// Runs once the Hive queue reports complete; it sets up social and service configuration
        /// and then picks between the update dialog and Identify.
        /// </summary>
        public void OnCoreSystemsInitialized()
        {
            if (AllowDebug)
            {
                Debug.Log("SplashScene - OnCoreSystemsInitialized() reached.");
            }

            // Detaching here stops later Hive progress from moving this scene's loading bar once
            // the bar has been filled.
            HiveManager.instance.onProcessProgressUpdated -= OnLoadingProgressChanged;
            HiveManager.instance.onInitializationComplete -= OnCoreSystemsInitialized;

			//update social invite link and image AFTER system checks
			FacebookSocialManager social = (FacebookSocialManager)Singleton<SocialManager>.Instance;
			// The cast to FacebookSocialManager requires that the SocialManager singleton has that
			// concrete type.
			social.AppLinkURL = BeldabexResources.SocialConfig.FacebookInviteLink;
			social.InviteImageURL = BeldabexResources.SocialConfig.FacebookInviteImage;

            OnLoadingProgressChanged(1f);
            // Service configuration is created from the V5Configs values only if none exists yet,
            // so a configuration already in place is kept.
            if (ServiceSession.ServiceConfigs == null)
            {
                ServiceSession.ServiceConfigs = new Alvotia.RestfulService.ServiceData(V5Configs.BaseUrl, V5Configs.Key, V5Configs.Secret, V5Configs.Token);
            }

            // When the services config marks this build as deprecated, identification never starts
            // and the player only sees the update dialog.
            if(BeldabexResources.ServicesConfig.Deprecated)
            {
                CreateUpdateDialog();
            }
            else
            {
                Identify ();
            }
        }

        /// <summary>
        /// Creates the mandatory update dialog; its destroy handler opens the store page and
        /// creates it again, so the dialog keeps coming back and play cannot go on.
        /// </summary>
        private void CreateUpdateDialog()
        {
            BeldabexGenericDialog dialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true, "Deprecated", true, "Prefabs/Beldabex/Dialogs/BeldabexGenericMandatoryDlg");
            if (dialog != null)
            {
                dialog.SetConfirmButtonActive(true);
                dialog.YesButtonText = "Update";
                dialog.Title = "Oops!";
                dialog.SubTitle = "An update is required!";
                dialog.Description = "An important update is required to continue playing. Please Update your current version.";
                dialog.DialogDestroyedEvent += OnDeprecatedDialogDestroyed;
            }
        }

        /// <summary>
        /// Opens the app store page, then, if the closed dialog was a BeldabexGenericDialog,
        /// detaches from it and builds a fresh one through CreateUpdateDialog.
        /// </summary>
        private void OnDeprecatedDialogDestroyed(IDialog dialog)
        {
            GoToAppSite();

            BeldabexGenericDialog casualDialog = null;
            if (dialog != null)
            {
                casualDialog = dialog as BeldabexGenericDialog;
            }

            if (casualDialog != null)
            {
                casualDialog.DialogDestroyedEvent -= OnDeprecatedDialogDestroyed;
                CreateUpdateDialog();
            }
        }

        /// <summary>
        /// When the rate-me address map has any entries, its "android" entry is used; otherwise a
        /// fixed store address is opened.
        /// </summary>
        private void GoToAppSite()
        {
            string address = string.Empty;
            if (BeldabexResources.RateMeConfigs.Address != null && BeldabexResources.RateMeConfigs.Address.Count > 0)
            {
                address = BeldabexResources.RateMeConfigs.Address["android"];
            }
            else
            {
                address = "https://play.google.com/store/apps/details?id=com.example.android.gardenguru";
            }
            if (!string.IsNullOrEmpty(address))
            {
                Application.OpenURL(address);
            }
        }
        #endregion

        #region Identify
        /// <summary>
        /// Resets both user-type flags before each attempt, because Identify runs again after
        /// errors, forced logouts and cleared user data.
        /// </summary>
        private void Identify()
        {
            if (AllowDebug)
            {
                Debug.Log("SplashScene - Identify() reached.");
            }

            m_newUser = false;
            m_legacyUser = false;
            ServiceSession.AddRequest<IdentifyResult>(Alvotia.RestfulService.Identify.Do(), handleIdentifySucceeded, handleIdentifyFailed);
        }

        /// <summary>
        /// A successful identify moves on to SavedUserCheck, which chooses between the login UI, a
        /// Facebook login and a direct player load.
        /// </summary>
        private void handleIdentifySucceeded(IdentifyResult result)
        {
            if (AllowDebug)
            {
                Debug.Log("SplashScene - handleIdentifySucceeded() reached.");
            }

            SavedUserCheck();
        }

        /// <summary>
        /// Logs every detail of the exception in debug, then shows a connection error dialog whose
        /// OK button retries Identify, with no limit on retries.
        /// </summary>
        private void handleIdentifyFailed(System.Exception error)
        {
            if (AllowDebug)
            {
                Debug.LogError(string.Format("SplashScene - handleIdentifyFailed() reached with error:\n{0}\n{1}\n{2}\n{3}\n{4}",
                    error.ToString(),
                    error.Message,
                    error.Source,
                    error.StackTrace,
                    error.TargetSite == null ? string.Empty : error.TargetSite.ToString()));
            }

            BeldabexGenericDialog dialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, false, "generic");
            dialog.Title = "Oops";
            dialog.SubTitle = "Connection Error";
            dialog.Description = "There was a problem connecting to the server. \nPlease try again.";
            dialog.OnOkSelectedEvent += handleIdentifyErrorOKSelected;
        }

        /// <summary>
        /// Detaches from the dialog before retrying, so closing any later dialog does not start a
        /// second Identify through this one.
        /// </summary>
        private void handleIdentifyErrorOKSelected(IDialog dialog)
        {
            if (AllowDebug)
            {
                Debug.Log("SplashScene - handleIdentifyErrorOKSelected() reached.");
            }

            // The cast assumes the dialog is a GenericDialog, and this holds for the
            // BeldabexGenericDialog pushed in handleIdentifyFailed.
            GenericDialog g = (GenericDialog)dialog;
            g.OnOkSelectedEvent -= handleIdentifyErrorOKSelected;
            Identify();
        }
        #endregion

        #region Login and Load Player Data
        /// <summary>
        /// Chooses the login path for the identified user from the manifest's Facebook switch,
        /// legacy storage, the saved user data and the current Facebook session.
        /// </summary>
        private void SavedUserCheck()
        {
            if (AllowDebug)
            {
                Debug.Log("SplashScene - SavedUserCheck() reached.");
            }

            // With Facebook login turned off, a saved Facebook user is logged out and identified
            // again, and any other user goes straight to guest login; either way the method
            // returns here.
            if (!BeldabexResources.SocialConfig.FacebookLogin)
            {
                if (UserData.IsFacebookUser())
                {
                    if (AllowDebug)
                    {
                        Debug.Log("SplashScene: facebook login is disabled in the manifest but the previous user was logged into facebook. User will be logged out and re-identified.");
                    }
                    (SocialManager.GetInstance<BeldabexSocialManager>()).ForceLogOut();
                    Identify();
                }
                else
                {
                    if (AllowDebug)
                    {
                        if (UserData.IsNewUser())
                        {
                            Debug.Log("SplashScene: facebook login is disabled in the manifest and there is no saved user.");
                        }
                        else
                        {
                            Debug.Log("SplashScene: facebook login is disabled in the manifest and the saved user is not logged into facebook.");
                        }
                    }
                    handleGuestLoginSelected();
                }
                return;
            }

            //this needs to happen first because socialManager.isLoggedIntoFacebook becomes false before Facebook SDK is initialized.
            m_legacyUser = isLegacyUser();
            // Legacy data beats the new-user check: a device with no saved user but with
            // "abc_profile" in PlayerPrefs gets m_newUser false, so the login UI is skipped.
            m_newUser = !m_legacyUser && UserData.IsNewUser();

            // Only new users see the login choice; existing users go on to Facebook login or
            // straight to LoadPlayerData.
            if (m_newUser)
            {
                if (AllowDebug)
                {
                    Debug.Log("SplashScene - new user.");
                }
                ShowLoginDialog();
            }
            else if (UserData.IsFacebookUser())
            {
                // Compares the live Facebook session with the saved id, to tell a returning
                // Facebook user from a different Facebook account on the device.
                BeldabexSocialManager socialManager = SocialManager.GetInstance<BeldabexSocialManager>();
                if (socialManager.IsLoggedIntoFacebook)
                {
                    if (socialManager.FacebookUserId == UserData.SavedFacebookId)
                    {
                        if (AllowDebug)
                        {
                            Debug.Log("SplashScene - user is logged into the same facebook user as last time: " + UserData.SavedFacebookId);
                        }

                        //since facebook is initialized at this point, this is essentially a no-op, execution will continue to OnSocialLogInComplete().
                        SocialLogIn(true);
                    }
                    else
                    {
                        if (AllowDebug)
                        {
                            Debug.LogFormat("SplashScene - facebook user has changed from {0} to {1}.", UserData.SavedFacebookId, socialManager.FacebookUserId);
                        }

                        // A different Facebook account is logged out and the login UI is shown
                        // again, so one account's saved data is not loaded under another.
                        socialManager.ForceLogOut();
                        ShowLoginDialog();
                    }
                }
                else
                {
                    if (AllowDebug)
                    {
                        Debug.Log("SplashScene - user is not logged into facebook.");
                    }

                    // The saved user used Facebook but has no session now, so an automatic login
                    // is attempted; if it fails, handleSocialLogInComplete shows no error dialog.
                    SocialLogIn(true);
                }
            }
            else
            {
                if (AllowDebug)
                {
                    Debug.Log("SplashScene - existing user not connected to facebook.");
                }

                // A saved guest user loads player data at once, with no login UI.
                LoadPlayerData();
            }
        }

        #region V5-Initialization

        /// <summary>
        /// Sends a bank-set request for the user with the JSON object {"default":0}; the result
        /// callbacks set the flags that SetDefaultBankCoroutine polls.
        /// </summary>
        private void SetDefaultBank(string userId)
        {
            ServiceSession.AddRequest<BankSetResult>(BankSet.Do(userId, "{\"default\":0}"), handleBankSetSucceeded, handleBankSetFailed);
        }

        private void handleBankSetSucceeded(BankSetResult result)
        {
            m_setDefaultBankComplete = true;
            m_setDefaultBankSuccess = true;
        }

        /// <summary>
        /// The error is always logged, not only in debug builds, and Complete is set alongside
        /// Success false so the waiting coroutine can show its retry dialog.
        /// </summary>
        private void handleBankSetFailed(System.Exception error)
        {
            Debug.LogError(string.Format("SplashScene V5 BankSet result = {0}\n{1}\n{2}\n{3}\n{4}",
                            error.ToString(),
                            error.Message,
                            error.Source,
                            error.StackTrace,
                            error.TargetSite == null ? string.Empty : error.TargetSite.ToString()));
            m_setDefaultBankComplete = true;
            m_setDefaultBankSuccess = false;
        }

        /// <summary>
        /// Same as SetDefaultBank, but sends the XP-set request and reports back through the XP
        /// flag pair.
        /// </summary>
        private void SetDefaultXP(string userId)
        {
            ServiceSession.AddRequest<XPSetResult>(XPSet.Do(userId, "{\"default\":0}"), handleXPSetSucceeded, handleXPSetFailed);
        }

        private void handleXPSetSucceeded(XPSetResult result)
        {
            m_setDefaultXPComplete = true;
            m_setDefaultXPSuccess = true;
        }

        private void handleXPSetFailed(System.Exception error)
        {
            Debug.LogError(string.Format("SplashScene V5 XPSet result = {0}\n{1}\n{2}\n{3}\n{4}",
                            error.ToString(),
                            error.Message,
                            error.Source,
                            error.StackTrace,
                            error.TargetSite == null ? string.Empty : error.TargetSite.ToString()));
            m_setDefaultXPComplete = true;
            m_setDefaultXPSuccess = false;
        }
        #endregion

        #region Social Login
        /// <summary>
        /// Swaps the loading view for the login UI, which calls back into handleGuestLoginSelected
        /// or handleFacebookLoginSelected.
        /// </summary>
        private void ShowLoginDialog()
        {
            if (AllowDebug)
            {
                Debug.Log("SplashScene - ShowLoginDialog() reached.");
            }

            m_loadingView.Hide();
            m_loginUI.Show(handleGuestLoginSelected, handleFacebookLoginSelected);
        }

        /// <summary>
        /// A login the player chose is not automatic, so if it fails with an error message that
        /// message is shown in a dialog.
        /// </summary>
        private void handleFacebookLoginSelected()
        {
            if (AllowDebug)
            {
                Debug.Log("SplashScene - handleFacebookLoginSelected() reached.");
            }

            SocialLogIn(false);
        }

        /// <summary>
        /// Guest login clears any saved Facebook id and saves the current service user id, so the
        /// next start treats this device as an existing non-Facebook user.
        /// </summary>
        private void handleGuestLoginSelected()
        {
            if (AllowDebug)
            {
                Debug.Log("SplashScene - handleGuestLoginSelected() reached.");
            }

            UserData.SavedFacebookId = string.Empty;
            UserData.SavedUserId = ServiceSession.UserID;
            m_loadingView.Show();
            LoadPlayerData();
        }

        /// <summary>
        /// Stores the automatic flag before the social manager is asked to log in, because
        /// handleSocialLogInComplete reads it to decide whether to show an error.
        /// </summary>
        private void SocialLogIn(bool automatic)
        {
            if (AllowDebug)
            {
                Debug.Log("SplashScene - SocialLogIn() reached with automatic = " + automatic);
            }

            m_automaticLogin = automatic;
            SocialManager.GetInstance<BeldabexSocialManager>().LogIn(handleSocialLogInComplete, true, automatic);
        }

        /// <summary>
        /// On success saves both ids and loads player data; on failure either shows an error dialog
        /// or, with no error text or an automatic login, falls back without one.
        /// </summary>
        private void handleSocialLogInComplete(ISocialRequestResult result)
        {
            if (AllowDebug)
            {
                Debug.Log("SplashScene - handleFacebookLoginSelected() reached with result.Success = " + result.Success);
            }

            if (result.Success)
            {
                UserData.SavedFacebookId = Singleton<SocialManager>.Instance.UserId;
                UserData.SavedUserId = ServiceSession.UserID;
                m_loadingView.Show();

                LoadPlayerData();
            }
            else
            {
                // With no error text or an automatic login, no dialog is shown: a new user gets
                // the login UI again, and an existing user's saved data is wiped.
                if (string.IsNullOrEmpty(result.Error) || m_automaticLogin)
                {
                    if (UserData.IsNewUser())
                    {
                        ShowLoginDialog();
                    }
                    else
                    {
                        m_loadingView.Show();
                        // Clearing the user data and emptying the install id means the Identify
                        // call below runs without the previous saved identity.
                        UserData.Clear();
                        ServiceSession.ServiceConfigs.InstallID = string.Empty;
                        Identify();
                    }
                }
                else
                {
                    // The error dialog's destroy event goes to ShowLogInErrorComplete, which takes
                    // the same new user or existing user fallback as the silent branch above.
                    BeldabexGenericDialog dialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true, "generic");
                    dialog.Title = "Oops!";
                    dialog.SubTitle = "Facebook login failed";
                    dialog.Description = result.Error;
                    dialog.DialogDestroyedEvent += ShowLogInErrorComplete;
                }
            }
        }

        /// <summary>
        /// Also serves as the close handler for the player version error dialog, so both failures
        /// end in the login UI or in a cleared, re-identified user.
        /// </summary>
        private void ShowLogInErrorComplete(IDialog dialog)
        {
            if (AllowDebug)
            {
                Debug.Log("SplashScene - ShowSocialLogInErrorComplete() reached.");
            }

            GenericDialog g = (GenericDialog)dialog;
            g.DialogDestroyedEvent -= ShowLogInErrorComplete;

            if (UserData.IsNewUser())
            {
                ShowLoginDialog();
            }
            else
            {
                m_loadingView.Show();
                UserData.Clear();
                ServiceSession.ServiceConfigs.InstallID = string.Empty;
                Identify();
            }
        }
        #endregion

        #region Load Player Data
        /// <summary>
        /// Resets the loading bar to zero before the load coroutine moves it through 0.8, 0.9 and
        /// 1.
        /// </summary>
        private void LoadPlayerData()
        {
            if (AllowDebug)
            {
                Debug.Log("SplashScene - LoadPlayerData() reached.");
            }

            OnLoadingProgressChanged(0f);
            StartCoroutine(LoadPlayerCoroutine());
        }

        /// <summary>
        /// Creates the player under the PlayerManager, loads it with retries, checks its saved
        /// version, seeds bank and XP once, loads tutorials, and then hands the player on and
        /// changes scene.
        /// </summary>
        private IEnumerator LoadPlayerCoroutine()
        {
            // The player is parented to the PlayerManager, and it becomes the LocalPlayer only at
            // the end of this coroutine, once every step has worked.
            GameObject localPlayerObject = ResourceManager.Inventory.CreateResourceAtPathParentedTo("Prefabs/Beldabex/Player/Player", Singleton<PlayerManager>.Instance.transform);
            Player localPlayer = localPlayerObject.GetComponent<Player>();
            localPlayer.Initialize(ServiceSession.UserID, true);

            // Force server load (server dependent on being logged in, so make sure we are loaded)
            yield return StartCoroutine(LoadPlayerCoroutine(localPlayer));

            // Compares the app version with the version saved in the player data: newer saved data
            // blocks the login, older saved data is stamped with the app version.
            VersionData appVersion = VersionData.FromString(Application.version);
            VersionData playerVersion = localPlayer.Version;

            if (AllowDebug)
            {
                Debug.LogFormat("Player data loaded with version {0}", playerVersion);
            }

            // If the data was saved by a newer app, the player object is destroyed and the user
            // logged out before the dialog appears, so no player is left behind.
            if (playerVersion > appVersion)
            {
                if (AllowDebug)
                {
                    Debug.LogError(string.Format("Saved player data is from a higher version ({0}) that this app ({1}).", playerVersion, appVersion));
                }
                yield return StartCoroutine(UnloadPlayerCoroutine(localPlayer));

                BeldabexGenericDialog dialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true, "generic");
                dialog.Title = "Oops!";
                dialog.SubTitle = "Player load failed";
                dialog.Description = string.Format("Saved player data is from a higher version ({0}) than this app ({1}).\n\nYou will need to update the app before you can log in.", playerVersion, appVersion);
                dialog.DialogDestroyedEvent += ShowLogInErrorComplete;
                yield break;
            }
            else if (localPlayer.Version < appVersion)
            {
                if (AllowDebug)
                {
                    Debug.LogFormat("Player data saved from an older version (player = {0}, current = {1}).  Updating player version...", playerVersion, appVersion);
                }

                // Older data just takes on the current app version; nothing else about the player
                // is changed here.
                localPlayer.SetVersion(appVersion);
            }

            OnLoadingProgressChanged(0.8f);

            // Seeds bank and XP only for players whose settings lack the flag, and each coroutine
            // keeps retrying until its request succeeds.
            if (!(localPlayer.Settings.GetBoolean(V5_INIT, false)))
            {
                if (AllowDebug)
                {
                    Debug.Log(string.Format("Player {0} does not have V5 bank and xp initialized.", localPlayer.playerID));
                }

                // bank and xp initialize
                yield return StartCoroutine(SetDefaultBankCoroutine(localPlayer));
                OnLoadingProgressChanged(0.9f);
                yield return StartCoroutine(SetDefaultXPCoroutine(localPlayer));

                // Reached only after both coroutines have succeeded, so a player whose seeding was
                // interrupted has it seeded again on the next load.
                localPlayer.Settings.SetBoolean(V5_INIT, true);
            }

            OnLoadingProgressChanged(1f);

            // In a debug build with the toggle on, the tutorial manager is loaded with an empty
            // string instead of downloaded tutorial data.
            if (DisableTutorials())
            {
                TutorialManager.Instance.Load(BeldabexTutorialLoader.Get(), string.Empty);
            }
            else
            {
                yield return StartCoroutine(LoadTutorial(localPlayer));
            }

            //---* Continue Loading Scene *---
            Singleton<PlayerManager>.Instance.LocalPlayer = localPlayer;
            BeldabexNativeBridge.SetCrashlyticsUserId(ServiceSession.UserID);

            // A tutorial already playing is restarted, so it runs on the data loaded just above.
            if (TutorialManager.IsPlaying)
            {
                TutorialManager.Restart();
            }
            else
            {
                TutorialManager.Play();
            }
            GoToNextScene();
        }

        /// <summary>
        /// Waits for the player component to be active and enabled before loading, then loads again
        /// after each connection error dialog until the load succeeds.
        /// </summary>
        private IEnumerator LoadPlayerCoroutine(Player player)
        {
            yield return new WaitUntil(() => player.isActiveAndEnabled);

            m_playerLoadSuccess = false;
            while (!m_playerLoadSuccess)
            {
                m_playerLoadComplete = false;
                // Complete is reset before each attempt, so the WaitUntil below waits for this
                // attempt's callback and not an earlier one.
                player.Load(63, OnLoadComplete);
                yield return new WaitUntil(() => m_playerLoadComplete);

                if (!m_playerLoadSuccess)
                {
                    if (AllowDebug)
                    {
                        Debug.Log("SplashScene.LoadPlayerData: Failed");
                    }

                    yield return StartCoroutine(ShowConnectionErrorCoroutine("Failed to load player profile. Please check your internet connection and try again."));
                }
            }
        }

        /// <summary>
        /// Called by Player.Load; the exceptions are not read, only the success value is kept for
        /// the retry loop.
        /// </summary>
        private void OnLoadComplete(bool success, System.Exception[] exceptions)
        {
            m_playerLoadComplete = true;
            m_playerLoadSuccess = success;
        }

        /// <summary>
        /// Sends the default bank request and, after each failure, waits for the connection error
        /// dialog to close before trying again, with no limit on attempts.
        /// </summary>
        private IEnumerator SetDefaultBankCoroutine(Player player)
        {
            m_setDefaultBankSuccess = false;
            while (!m_setDefaultBankSuccess)
            {
                m_setDefaultBankComplete = false;
                SetDefaultBank(player.playerID);
                yield return new WaitUntil(() => m_setDefaultBankComplete);

                if (!m_setDefaultBankSuccess)
                {
                    if (AllowDebug)
                    {
                        Debug.Log("SplashScene.SetDefaultBank: Failed");
                    }

                    yield return StartCoroutine(ShowConnectionErrorCoroutine("Failed to set default player values. Please check your internet connection and try again."));
                }
            }

            if (AllowDebug)
            {
                Debug.Log(string.Format("V5 bank successfully initialized for Player {0}.", player.playerID));
            }
        }

        /// <summary>
        /// Same retry loop as SetDefaultBankCoroutine, but for the default XP request and its
        /// flags.
        /// </summary>
        private IEnumerator SetDefaultXPCoroutine(Player player)
        {
            m_setDefaultXPSuccess = false;
            while (!m_setDefaultXPSuccess)
            {
                m_setDefaultXPComplete = false;
                SetDefaultXP(player.playerID);
                yield return new WaitUntil(() => m_setDefaultXPComplete);

                if (!m_setDefaultXPSuccess)
                {
                    if (AllowDebug)
                    {
                        Debug.Log("SplashScene.SetDefaultXP: Failed");
                    }

                    yield return StartCoroutine(ShowConnectionErrorCoroutine("Failed to set default player values. Please check your internet connection and try again."));
                }
            }

            if (AllowDebug)
            {
                Debug.Log(string.Format("V5 xp successfully initialized for Player {0}.", player.playerID));
            }
        }

        /// <summary>
        /// Chooses the player's tutorial version, downloads each deprecated older version on the
        /// upgrade chain, then downloads the version it ends on; a missing config or current
        /// version ends it without loading anything.
        /// </summary>
        private IEnumerator LoadTutorial(Player localPlayer)
        {
            if (BeldabexResources.TutorialConfig == null)
            {
                if (AllowDebug)
                {
                    Debug.LogError("SplashScene.LoadTutorial -- Tutorial Config not found.");
                }
                yield break;
            }

            if (BeldabexResources.TutorialConfig.m_currentVersion == null)
            {
                if (AllowDebug)
                {
                    Debug.LogError("SplashScene.LoadTutorial -- Tutorial Config current version not specified.");
                }
                yield break;
            }

            // A new user starts on the config's current version and has it saved; an existing user
            // with no saved flag gets version 0 saved and used.
            int ver = -1;
            if (m_newUser)
            {
                ver = BeldabexResources.TutorialConfig.m_currentVersion.m_version;
                localPlayer.Settings.SetFlag("tutorial_version", ver);
            }
            else
            {
                ver = localPlayer.Settings.GetFlag("tutorial_version", -1);
                if (ver < 0)
                {
                    localPlayer.Settings.SetFlag("tutorial_version", 0);
                    ver = 0;
                }
            }

            TutorialVersion playerTutorialVersion = BeldabexResources.TutorialConfig.GetTutorialVersion(ver);
            PreviousTutorialVersion playerPreviousTutorialVersion = playerTutorialVersion as PreviousTutorialVersion;
            // Follows the upgrade chain: if version 1 is a deprecated previous version that
            // upgrades to 2, and 2 is not, the URL for 1 is loaded, 2 is saved, and then the URL
            // for 2 is loaded.
            while (playerPreviousTutorialVersion != null && playerPreviousTutorialVersion.m_deprecated)
            {
                string previousTutorialURL = BeldabexResources.TutorialConfig.GetURL(ver);
                yield return StartCoroutine(LoadTutorialFromURL(BeldabexResources.ServicesConfig.Root + previousTutorialURL));

                ver = playerPreviousTutorialVersion.m_upgradeVersion;
                localPlayer.Settings.SetFlag("tutorial_version", ver);

                playerTutorialVersion = BeldabexResources.TutorialConfig.GetTutorialVersion(ver);
                playerPreviousTutorialVersion = playerTutorialVersion as PreviousTutorialVersion;
            }

            string currentTutorialURL = BeldabexResources.TutorialConfig.GetURL(ver);
            yield return StartCoroutine(LoadTutorialFromURL(BeldabexResources.ServicesConfig.Root + currentTutorialURL));
        }

        /// <summary>
        /// Downloads the URL until there is no error, showing a connection error dialog after each
        /// failure and waiting for it to close before the next try, with no limit on tries.
        /// </summary>
        private IEnumerator LoadTutorialFromURL(string url)
        {
            bool loaded = false;
            bool showingDlg;
            while (!loaded)
            {
                WWW www = new WWW(url);
                yield return www;

                if (!string.IsNullOrEmpty(www.error))
                {
                    BeldabexGenericDialog dlg = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, false, "generic");
                    dlg.Title = "Oops";
                    dlg.SubTitle = "Connection Error";
                    dlg.Description = "There was a problem connecting to the server. \nPlease try again.";

                    showingDlg = true;
                    // The local showingDlg is captured by this lambda, so the WaitWhile below ends
                    // when the dialog is destroyed.
                    BaseDialog.DialogInstanceEffected del = (dialog) =>
                    {
                        showingDlg = false;
                    };
                    dlg.DialogDestroyedEvent += del;

                    yield return new WaitWhile(() => showingDlg);

                    if (dlg != null)
                    {
                        dlg.DialogDestroyedEvent -= del;
                    }
                }
                else
                {
                    // The downloaded text goes to the tutorial manager together with the tutorial
                    // loader.
                    TutorialManager.Instance.Load(BeldabexTutorialLoader.Get(), www.text);
                    loaded = true;
                }
            }
        }

        /// <summary>
        /// Destroys the player object, if there is one, and then waits for the forced logout to
        /// finish, so the caller goes on only after the session has ended.
        /// </summary>
        private IEnumerator UnloadPlayerCoroutine(Player localPlayer)
        {
            if (localPlayer != null)
            {
                GameObject.Destroy(localPlayer.gameObject);
            }
            yield return StartCoroutine(ForceLogOut());
        }
        #endregion

        /// <summary>
        /// This functions triggers a logout on a client level.  Used prior to a change in data.  
        /// For example, if a player chooses to move to a new profile.
        /// </summary>
        private IEnumerator ForceLogOut()
        {
            BeldabexSocialManager socialManager = SocialManager.GetInstance<BeldabexSocialManager>();
            // After starting the logout, waits frame by frame until the V5 session has ended and
            // then until the Facebook session has ended.
            socialManager.ForceLogOut();

            while (socialManager.IsLoggedIntoV5)
            {
                yield return null;
            }

            while (socialManager.IsLoggedIntoFacebook)
            {
                yield return null;
            }
        }
        #endregion

        #region Connection Error
        private const string k_dialogPrefabPathHD = "Prefabs/Beldabex/Dialogs/ConnectionErrorDlgHD";
        private const string k_dialogPrefabPathUD = "Prefabs/Beldabex/Dialogs/ConnectionErrorDlgUD";

        /// <summary>
        /// Picks the ultra definition prefab when the device resolution is UltraDefinition, and the
        /// HD prefab at any other resolution.
        /// </summary>
        private string dialogFilePath
        {
            get
            {
                if (Alvotia.ResourceManagement.ResolutionIdentifier.GetResolution() == ResolutionLevel.UltraDefinition)
                {
                    return k_dialogPrefabPathUD;
                }
                return k_dialogPrefabPathHD;
            }
        }

        /// <summary>
        /// Loads the prefab from Resources and pushes it through the DialogManager, setting its
        /// description to the message for the failed step.
        /// </summary>
        private BaseDialog CreateConnectionErrorDialog(string description)
        {
            GameObject dialog = Resources.Load(dialogFilePath) as GameObject;

            BaseDialog dlg = Singleton<DialogManager>.Instance.PushDialog(dialog, "connection_error_dialog") as BaseDialog;
            dlg.Description = description;
            return dlg;
        }

        private bool m_errorDialogShowing;
        /// <summary>
        /// Uses the shared m_errorDialogShowing field, so only one such dialog can be waited on at
        /// a time; the coroutine ends when OnErrorDialogDestroyed clears the field.
        /// </summary>
        private IEnumerator ShowConnectionErrorCoroutine(string description)
        {
            m_errorDialogShowing = true;
            BaseDialog dlg = CreateConnectionErrorDialog(description);
            dlg.DialogDestroyedEvent += OnErrorDialogDestroyed;

            yield return new WaitUntil(() => !m_errorDialogShowing);
        }

        /// <summary>
        /// Detaches itself before clearing the flag, so each dialog clears the flag only once and
        /// then releases its waiting coroutine.
        /// </summary>
        private void OnErrorDialogDestroyed(IDialog dialog)
        {
            BaseDialog dlg = (BaseDialog)dialog;
            dlg.DialogDestroyedEvent -= OnErrorDialogDestroyed;
            m_errorDialogShowing = false;
        }
        #endregion

        #region Switch Scenes
        /// <summary>
        /// After assets are loaded we switch scenes to the title screen.
        /// </summary>
        private void GoToNextScene()
        {
            // The override, when set, receives the default scene name and can replace it; the
            // TitleLoading_ prefab is passed in as the loading screen, and the load time is logged
            // as seconds since startup.
            string nextScene = (GetNextSceneOverride != null ? GetNextSceneOverride(m_nextScene) : m_nextScene);
			SceneManager.Instance.SwitchScene(nextScene, ResourceManager.Inventory.GetResourceAtPath("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"));
            Singleton<BeldabexAnalytics>.Instance.LogGameLoaded(Time.realtimeSinceStartup);
            if (AllowDebug)
            {
                Debug.Log("SplashScene: Game loaded. Switching to: " + nextScene);
            }
        }
        #endregion
    }
}
