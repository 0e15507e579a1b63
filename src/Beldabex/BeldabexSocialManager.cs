using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Alvotia;
using Alvotia.ResourceManagement;
using Alvotia.Social;
using Alvotia.RestfulService;
using UnityEngine;
using UnityEngine.UI;


namespace Beldabex
{
    /// <summary>
    /// Relies on base-class members such as IsLoggingIn, AllowDebug, IsLoggedIntoFacebook,
    /// AccessTokenString and UserId, which the log-in steps read and write between callbacks.
    /// </summary>
    public class BeldabexSocialManager : FacebookSocialManager
    {
        /// <summary>
        /// When true, both ForceLogOut and the confirmed log-out path blank the service install ID,
        /// so the next log-in cycle starts without one.
        /// </summary>
        [SerializeField] private bool m_clearInstallIDOnLogOut = true;
        /// <summary>
        /// Optional object shown while a request is in flight; every method that uses it checks for
        /// null, so leaving it unassigned only skips the blocking.
        /// </summary>
        [SerializeField] private GameObject m_inputBlocker;
        /// <summary>
        /// Optional text for the blocker; it is updated even when the blocker object itself is
        /// unassigned.
        /// </summary>
        [SerializeField] private TMP_Text m_inputBlockerMessage;

        private const string k_confirmLogInMessage = "Connecting your Facebook account allows you to continue your game on any device. You will be required to sign into Facebook to continue playing.\n\nAre you sure you want to connect your Facebook account to this game?";
        private const string k_confirmLogOutMessage = "If you sign out, you will need to log into Facebook to resume your progress.\n\nAre you sure you want to sign out?";

        /// <summary>
        /// Sets the text, then activates the blocker; calling it while the blocker is already up
        /// only replaces the message. Every log-in and log-out step passes the same text as the
        /// default.
        /// </summary>
        private void EnableInputBlocker(string message = "Please wait...")
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - Input blocker enabled");
            }

            if(m_inputBlockerMessage != null)
            {
                m_inputBlockerMessage.SetText(message);
            }

            if(m_inputBlocker != null)
            {
                m_inputBlocker.SetActive(true);
            }
        }

        /// <summary>
        /// Hides the blocker but leaves its message as it was; the next EnableInputBlocker call
        /// overwrites it.
        /// </summary>
        private void DisableInputBlocker()
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - Input blocker disabled");
            }

            if(m_inputBlocker != null)
            {
                m_inputBlocker.SetActive(false);
            }
        }


        /// <summary>
        /// Requires both the V5 session flag and the base Facebook state, so a player with a
        /// Facebook session but no V5 log-in, such as during the gap between the SDK log-in and the
        /// V5 reply, reads as logged out. LogOut relies on this and refuses when either half is
        /// missing.
        /// </summary>
        public override bool IsLoggedIn
        {
            get { return (IsLoggedIntoV5 && base.IsLoggedIn); }
        }
        /// <summary>
        /// Set true only by the three V5 log-in success handlers and set false only by the log-out
        /// paths.
        /// </summary>
        public bool IsLoggedIntoV5
        {
            get;
            private set;
        }

        /// <summary>
        /// The plain override asks for consent, keeps local data and shows error dialogs.
        /// </summary>
        public override void LogIn(SocialRequestCallback resultCallback)
        {
            LogIn(resultCallback, false, false, false);
        }

        public void LogIn(SocialRequestCallback resultCallback, bool discardLocalData, bool skipConfirmation)
        {
            LogIn(resultCallback, discardLocalData, skipConfirmation, false);
        }
        /// <summary>
        /// Entry point of the log-in chain. The options are stored in fields because the later
        /// steps run from dialog and request callbacks and read them there. A second call while a
        /// log-in is running fails at once through its own callback and leaves the first log-in's
        /// stored callback untouched.
        /// </summary>
        public void LogIn(SocialRequestCallback resultCallback, 
            bool discardLocalData, bool skipConfirmation, bool suppressErrorDialogs)
        {
            if (AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - LogIn() reached with discardLocalData = " + discardLocalData);
            }

            if (IsLoggingIn)
            {
                if (resultCallback != null)
                {
                    string message = "Cannot log in: Log-in already in progress.";
                    if (AllowDebug)
                    {
                        UnityEngine.Debug.LogError(message);
                    }
                    resultCallback.Invoke(new SocialRequestResult(false, message));
                }
                return;
            }
            IsLoggingIn = true;
            m_logInResultCallback = resultCallback;
            m_discardLocalData = discardLocalData;
            m_suppressErrorDialogs = suppressErrorDialogs;

            // Skipping consent enters the confirmed step directly; the null dialog argument is
            // never read there.
            if (skipConfirmation)
            {
                handleConnectConfirmed(null);
                return;
            }

            // prompt user to agree to log in
            BeldabexGenericDialog consentDialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.YesNo, false);
            consentDialog.Title = "Facebook";
            consentDialog.SubTitle = "Sign in";
            consentDialog.Description = k_confirmLogInMessage;
            consentDialog.DialogDestroyedEvent += handleConnectConfirmDialogClosed;
            consentDialog.OnYesSelectedEvent += handleConnectConfirmed;
            // The Yes handler sets this true and the destroy handler reads it, so the destroy
            // handler only sees a confirmation if the Yes event has run before the dialog is
            // destroyed.
            m_logInConfirmed = false;
        }
        /// <summary>
        /// Runs whenever the consent dialog is destroyed, whether or not Yes was chosen, and
        /// detaches both handlers so the destroyed dialog keeps no references to this manager.
        /// After a Yes the chain has already moved on and nothing more happens here.
        /// </summary>
        private void handleConnectConfirmDialogClosed(IDialog dialog)
        {
            if (AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - handleConnectConfirmDialogClosed() reached.");
            }

            BeldabexGenericDialog consentDialog = (BeldabexGenericDialog)dialog;
            consentDialog.DialogDestroyedEvent -= handleConnectConfirmDialogClosed;
            consentDialog.OnYesSelectedEvent -= handleConnectConfirmed;

            if (!m_logInConfirmed)
            {
                // player cancelled log in; stop here
                IsLoggingIn = false;
                if (m_logInResultCallback != null)
                {
                    m_logInResultCallback.Invoke(new SocialRequestResult(false, "Log-in cancelled."));
                    m_logInResultCallback = null;
                }
            }
        }

        /// <summary>
        /// Confirmed step: raises the input blocker, then runs the SDK log-in only when no Facebook
        /// session exists yet; otherwise it goes straight to the V5 request with the existing
        /// access token.
        /// </summary>
        private void handleConnectConfirmed(IDialog dialog)
        {
            if (AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - handleConnectConfirmed() reached.");
            }

            m_logInConfirmed = true;

            EnableInputBlocker("Please wait...");

            if (!IsLoggedIntoFacebook)
            {
                // Login with facebook sdk: if failure, then callback, 
                // if success then continue with V5 facebook login
                FacebookSDKLogIn();
            }
            else
            {
                V5FacebookLogIn();
            }
        }

        /// <summary>
        /// Hands off to the base Facebook log-in with handleFacebookSDKLogInComplete as its
        /// callback; the caller's callback stays stored in m_logInResultCallback meanwhile.
        /// </summary>
        private void FacebookSDKLogIn()
        {
            if (AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - FacebookSDKSignIn() reached.");
            }

            // clear the flag so the base log-in is not rejected as already in progress
            IsLoggingIn = false;

            base.LogIn(handleFacebookSDKLogInComplete);
        }

        /// <summary>
        /// On success, the in-progress flag that was cleared before the base call is raised again
        /// before the V5 step, so a new LogIn call is still refused. On failure the chain ends here
        /// with the SDK's error text.
        /// </summary>
        private void handleFacebookSDKLogInComplete(ISocialRequestResult result)
        {
            if (AllowDebug)
            {
                UnityEngine.Debug.LogFormat("BeldabexSocialManager - facebookSDKLogIn() reached with result.Success = {0}.", result.Success);
            }

            if (result.Success)
            {
                IsLoggingIn = true;
                V5FacebookLogIn();
            }
            else
            {
                DisableInputBlocker();

                // signal callback with failure result
                IsLoggingIn = false;
                if (m_logInResultCallback != null)
                {
                    m_logInResultCallback.Invoke(new SocialRequestResult(false, result.Error));
                    m_logInResultCallback = null;
                }

                // Show sign in error dialog
                if (!m_suppressErrorDialogs && !string.IsNullOrEmpty(result.Error))
                {
                    // Shown only when dialogs aren't suppressed and the SDK returned error text;
                    // with an empty error the caller still gets the failure result but no dialog
                    // appears.
                    BeldabexGenericDialog loginFailedDialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true);
                    loginFailedDialog.Description = result.Error.ToString();
                    loginFailedDialog.SubTitle = "Facebook login failed";
                }

            }
        }


        /// <summary>
        /// Sends the V5 Facebook log-in with the current access token and the overwrite flag off;
        /// the user ID is either the session's current one or empty, depending on
        /// m_discardLocalData.
        /// </summary>
        private void V5FacebookLogIn()
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.LogFormat("BeldabexSocialManager - V5FacebookLogin() reached.\n"+
                    "V5 Request: /users/login/facebook with user_id={0}",
                    (m_discardLocalData ? "\"\"" : ServiceSession.UserID));
            }

            // discard local data by signing in with empty user_id
            string userId = (m_discardLocalData ? string.Empty : ServiceSession.UserID);

            // connect to V5 service
            ServiceSession.AddRequest(
                V5FacebookLogin.Do(AccessTokenString, userId, false),
                handleV5FacebookLogInSuccess,
                handleV5FacebookLogInFailed);
        }

        /// <summary>
        /// Stores the Facebook ID and adopts the service's user ID when it differs from the saved
        /// one. With m_discardLocalData set, a changed ID is expected, so the warning only fires
        /// when local data was meant to be kept.
        /// </summary>
        private void handleV5FacebookLogInSuccess(V5FacebookLoginResult result)
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - handleV5FacebookLogInSuccess() reached.");
            }

            UserData.SavedFacebookId = UserId;
            // if V5 user ID changed during local login (e.g. player started new)
            // ...then we must update the saved user ID to remain logged in!
            if (!Alvotia.UserData.SavedUserId.Equals(ServiceSession.UserID))
            {
                if (!m_discardLocalData && AllowDebug)
                {
                    UnityEngine.Debug.LogWarning(string.Format("Player's V5 User ID changed from {0} to {1} after connecting their V5 player data.  This should NOT have changed.",
                        Alvotia.UserData.SavedUserId, ServiceSession.UserID));
                }
                Alvotia.UserData.SavedUserId = ServiceSession.UserID;
            }

            DisableInputBlocker();
            // Set before the callback runs, so IsLoggedIntoV5 is already true when the caller is
            // told of success.
            IsLoggedIntoV5 = true;

            // report success to caller
            IsLoggingIn = false;
            // Clearing IsLoggingIn before invoking lets the callback start a new log-in or log-out
            // straight away; the stored callback is then dropped so it fires once.
            if (m_logInResultCallback != null)
            {
                m_logInResultCallback.Invoke(new SocialRequestResult(true));
                m_logInResultCallback = null;
            }
        }

        /// <summary>
        /// Branches on the status parsed from the exception text. 409 means the Facebook account is
        /// already tied to another service user: that user's profile is loaded for a conflict
        /// dialog and the log-in stays in progress. Any other status, including -1 when none could
        /// be parsed, ends the log-in with a Facebook log-out, the exception message to the caller
        /// and an optional dialog.
        /// </summary>
        private void handleV5FacebookLogInFailed(Exception error)
        {
            string errorString = error.ToString();
            int statusCode = GetValueFromError(errorString, "status");

            if (statusCode == 409)
            {
                if (AllowDebug)
                {
                    UnityEngine.Debug.Log("BeldabexSocialManager - handleV5FacebookLoginFailed() reached with conflict error (409).");
                }

                // parse conflict user ID
                serverUserId = GetValueFromError(errorString, "connected_user_id");

                // initialize player whose ID conflicts with logged in Facebook user
                if (serverPlayer != null)
                {
                    // A server player left over from an earlier conflict is destroyed before a new
                    // one is created, so at most one exists.
                    Destroy(serverPlayer.gameObject);
                }
                // Created from a prefab under the player manager's transform and initialised with
                // the conflicting user ID; if that ID couldn't be parsed it is -1 and the string
                // passed is "-1".
                serverPlayer = (ResourceManager.Inventory.CreateResourceAtPathParentedTo(
                    "Prefabs/Beldabex/Player/Player", PlayerManager.Instance.transform)
                    .GetComponent<Player>());
                serverPlayer.Initialize(serverUserId.ToString());
                // Only the profile section is loaded; handleServerPlayerLoadComplete continues the
                // chain.
                serverPlayer.Load(ProfileFlags.Profile, handleServerPlayerLoadComplete);
            }
            else
            {
                // Logged whether or not AllowDebug is set.
                UnityEngine.Debug.LogError(string.Format("BeldabexSocialManager - handleV5FacebookLoginFailed() reached with exception:\n{0}\n{1}\n{2}\n{3}\n{4}", 
                    error.ToString(), error.Message, error.Source, error.StackTrace, (error.TargetSite == null ? string.Empty : error.TargetSite.ToString())));

                // log-out from facebook and ignore result: we could not login to V5 service
                base.LogOut();

                DisableInputBlocker();

                IsLoggingIn = false;

                // signal callback with failure result
                if (m_logInResultCallback != null)
                {
                    m_logInResultCallback.Invoke(new SocialRequestResult(false, error.Message));
                    m_logInResultCallback = null;
                }

                // show login failure dialog
                if (!m_suppressErrorDialogs)
                {
                    var loginFailedDialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true);
                    loginFailedDialog.SubTitle = "Facebook connect failed";
                    loginFailedDialog.Description = error.Message;
                }
            }
        }

        /// <summary>
        /// Reads the server player's garden name and level before destroying it, since the conflict
        /// dialog only needs those two values. On success the input blocker is lowered but
        /// IsLoggingIn stays true until the player picks a side or dismisses the dialog.
        /// </summary>
        private void handleServerPlayerLoadComplete(bool success, Exception[] errors)
        {
            string serverPlayerName = null;
            int serverPlayerLevel = 0;
            if (success)
            {
                // Falls back to "Local Garden" when the server profile has no garden_name tag; the
                // local player uses the same fallback below.
                string serverGardenName = serverPlayer.Settings.GetTag("garden_name", "Local Garden");

                serverPlayerName = serverGardenName;
                serverPlayerLevel = serverPlayer.Experience.Level;
            }

            // destroy server player
            Destroy(serverPlayer.gameObject);
            serverPlayer = null;

            // if player loaded successfully, show merge/replace dialog
            if (success)
            {
                // show dialog
                var mergeDialog = AccountConflictDialog.Create("Prefabs/Beldabex/Dialogs/AccountConflictDialog");
                var localPlayer = PlayerManager.Instance.LocalPlayer;
                string localGardenName = localPlayer.Settings.GetTag("garden_name", "Local Garden");
                mergeDialog.LocalPlayerName = localGardenName;
                mergeDialog.LocalLevel = localPlayer.Experience.Level;
                mergeDialog.ServerPlayerName = serverPlayerName;
                mergeDialog.ServerLevel = serverPlayerLevel;
                mergeDialog.ServerDataSelectedEvent += handleLoadFromServer;
                mergeDialog.LocalDataSelectedEvent += handleSaveToServer;
                mergeDialog.DialogDestroyedEvent += handleConflictDialogDestroyed;
                DisableInputBlocker();

                // Either choice handler sets this true, and handleConflictDialogDestroyed treats a
                // false value as a cancel.
                conflictResolutionSelected = false;
            }
            else
            {
                // Each load error is logged whether or not AllowDebug is set.
                for (int i = 0; i < errors.Length; ++i)
                {
                    UnityEngine.Debug.LogError(string.Format("BeldabexSocialManager - handleV5FacebookLoginFailed() reached with exception:\n{0}\n{1}\n{2}\n{3}\n{4}",
                        errors[i].ToString(), errors[i].Message, errors[i].Source, errors[i].StackTrace, (errors[i].TargetSite == null ? string.Empty : errors[i].TargetSite.ToString())));
                }

                // log-out from facebook and ignore result: we could not login to V5 service
                base.LogOut();

                DisableInputBlocker();

                IsLoggingIn = false;

                // signal callback with failure result
                if (m_logInResultCallback != null)
                {
                    m_logInResultCallback.Invoke(new SocialRequestResult(false, "V5 connect failed: Error loading server player data."));
                    m_logInResultCallback = null;
                }

                // show login failure dialog
                if (!m_suppressErrorDialogs)
                {
                    var loginFailedDialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true);
                    loginFailedDialog.SubTitle = "Facebook connect failed";
                    // Shows the conflicting server user ID parsed from the 409 error.
                    loginFailedDialog.Description =
                        "Error loading server player data. " +
                        "Please try again and contact support if the issue continues.\n\n" +
                        "Server Player ID = " + serverUserId;
                }
            }
        }

        /// <summary>
        /// Detaches all three handlers from the conflict dialog. When a choice was made, the chain
        /// continues in that choice's request callbacks and nothing more happens here.
        /// </summary>
        private void handleConflictDialogDestroyed(IDialog dialog)
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.LogFormat("BeldabexSocialManager - handleConflictDialogDestroyed() reached with conflictResolutionSelected={0}.", conflictResolutionSelected);
            }

            var mergeDialog = (AccountConflictDialog)dialog;
            mergeDialog.ServerDataSelectedEvent -= handleLoadFromServer;
            mergeDialog.LocalDataSelectedEvent -= handleSaveToServer;
            mergeDialog.DialogDestroyedEvent -= handleConflictDialogDestroyed;

            // Dismissal ends the chain like the other failures, but shows no dialog even when
            // dialogs aren't suppressed.
            if (!conflictResolutionSelected)
            {
                // user dismissed the popup without choosing; treat dismissal as a cancel,
                // so we log out and return a failure to the caller

                base.LogOut();
                DisableInputBlocker();
                IsLoggingIn = false;

                if (m_logInResultCallback != null)
                {
                    m_logInResultCallback.Invoke(new SocialRequestResult(false, "V5 connect failed: Player cancelled account merge."));
                    m_logInResultCallback = null;
                }
            }
        }

        /// <summary>
        /// Load-from-server choice: repeats the V5 log-in with an empty user ID and the overwrite
        /// flag off, the same request V5FacebookLogIn sends when m_discardLocalData is set.
        /// </summary>
        private void handleLoadFromServer(IDialog dialog)
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - handleLoadFromServer() reached.\nV5 Request: /users/login/facebook with user_id=\"\"");
            }

            conflictResolutionSelected = true;

            EnableInputBlocker("Please wait...");

            // user has chosen to load from server: discard local data through a force
            ServiceSession.AddRequest(
                V5FacebookLogin.Do(AccessTokenString, string.Empty, false),
                handleLoadFromServerSuccess,
                handleLoadFromServerFailed);
        }

        /// <summary>
        /// Ends the log-in like the normal success path, then switches to the splash scene with the
        /// loading prefab after the caller has been told of success.
        /// </summary>
        private void handleLoadFromServerSuccess(V5FacebookLoginResult result)
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - handleLoadFromServerSuccess() reached.");
            }

            UserData.SavedFacebookId = UserId;
            // if V5 user ID changed during local login (e.g. player started new)
            // ...then we must update the saved user ID to remain logged in!
            if (!UserData.SavedUserId.Equals(ServiceSession.UserID))
            {
                // Unlike the normal success path, a changed user ID is expected here and is logged
                // only as plain info.
                if(AllowDebug)
                {
                    UnityEngine.Debug.Log(string.Format("Player's V5 User ID changed from {0} to {1} after loading their V5 player data.",
                        UserData.SavedUserId, ServiceSession.UserID));
                }

                UserData.SavedUserId = ServiceSession.UserID;
            }

            DisableInputBlocker();
            IsLoggedIntoV5 = true;

            // report success to caller
            IsLoggingIn = false;
            if (m_logInResultCallback != null)
            {
                m_logInResultCallback.Invoke(new SocialRequestResult(true));
                m_logInResultCallback = null;
            }

            // reload game
            Alvotia.SceneManagement.SceneManager.Instance.SwitchScene(
                "SplashScene",
                ResourceManager.Inventory.GetResourceAtPath("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"));
        }

        /// <summary>
        /// Same ending as the non-conflict V5 failure: Facebook log-out, lowered blocker, failure
        /// to the caller and an optional dialog; only the log line depends on AllowDebug here.
        /// </summary>
        private void handleLoadFromServerFailed(Exception error)
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.LogError(string.Format("BeldabexSocialManager - handleLoadFromServerFailed() reached with exception:\n{0}\n{1}\n{2}\n{3}\n{4}",
                    error.ToString(), error.Message, error.Source, error.StackTrace, (error.TargetSite == null ? string.Empty : error.TargetSite.ToString())));
            }

            // log-out from facebook and ignore result: we could not login to V5 service
            base.LogOut();

            DisableInputBlocker();

            IsLoggingIn = false;

            // signal callback with failure result
            if (m_logInResultCallback != null)
            {
                m_logInResultCallback.Invoke(new SocialRequestResult(false, error.Message));
                m_logInResultCallback = null;
            }

            // show login failure dialog
            if (!m_suppressErrorDialogs)
            {
                var loginFailedDialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true);
                loginFailedDialog.SubTitle = "Facebook connect failed";
                loginFailedDialog.Description = error.Message;
            }
        }

        /// <summary>
        /// Keep-local choice: sends the V5 log-in with the current local user ID and the overwrite
        /// flag set.
        /// </summary>
        private void handleSaveToServer(IDialog dialog)
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.LogFormat("BeldabexSocialManager - handleSaveToServer() reached.\nV5 Request: /users/login/facebook with user_id={0} and force_overwrite=true", ServiceSession.UserID);
            }

            conflictResolutionSelected = true;

            EnableInputBlocker("Please wait...");
            
            // user has chosen to save to server: tell the server to overwrite
            ServiceSession.AddRequest(
                V5FacebookLogin.Do(AccessTokenString, ServiceSession.UserID, true),
                handleSaveToServerSuccess,
                handleSaveToServerFailed);
        }

        /// <summary>
        /// Same bookkeeping as the other success paths, but no scene reload follows; the game keeps
        /// running with the local player.
        /// </summary>
        private void handleSaveToServerSuccess(V5FacebookLoginResult result)
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - handleSaveToServerSuccess() reached.");
            }

            if(!UserData.SavedUserId.Equals(ServiceSession.UserID))
            {
                if(AllowDebug)
                {                
                    UnityEngine.Debug.Log(string.Format("Player's V5 User ID changed from {0} to {1} after overwriting their V5 player data.",
                        UserData.SavedUserId, ServiceSession.UserID));
                }

                UserData.SavedUserId = ServiceSession.UserID;
            }

            UserData.SavedFacebookId = UserId;

            DisableInputBlocker();
            IsLoggedIntoV5 = true;

            IsLoggingIn = false;
            if (m_logInResultCallback != null)
            {
                m_logInResultCallback.Invoke(new SocialRequestResult(true));
                m_logInResultCallback = null;
            }
        }

        /// <summary>
        /// Same ending as the other V5 failures, so a failed overwrite also leaves the player
        /// logged out of Facebook.
        /// </summary>
        private void handleSaveToServerFailed(Exception error)
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.LogError(string.Format("BeldabexSocialManager - handleSaveToServerFailed() reached with exception:\n{0}\n{1}\n{2}\n{3}\n{4}",
                    error.ToString(), error.Message, error.Source, error.StackTrace, (error.TargetSite == null ? string.Empty : error.TargetSite.ToString())));
            }

            // log-out from facebook and ignore result: we could not login to V5 service
            base.LogOut();

            DisableInputBlocker();

            IsLoggingIn = false;

            // signal callback with failure result
            if (m_logInResultCallback != null)
            {
                m_logInResultCallback.Invoke(new SocialRequestResult(false, error.Message));
                m_logInResultCallback = null;
            }

            // show login failure dialog
            if (!m_suppressErrorDialogs)
            {
                var loginFailedDialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true);
                loginFailedDialog.SubTitle = "Facebook connect failed";
                loginFailedDialog.Description = error.Message;
            }
        }

        /// <summary>
        /// Pulls an integer from loosely formatted error text. It finds the first occurrence of key
        /// as a plain substring, then the next colon and the next comma after it, and parses the
        /// trimmed text between them with surrounding quotes removed. For example, in text
        /// containing "status": 409, "connected_user_id": "123", the status gives " 409" and then
        /// 409, and the user ID gives " \"123\"", then "123", then 123. A missing key, colon or
        /// comma, or text that isn't an int, returns -1, as does a value with no comma after it.
        /// </summary>
        private int GetValueFromError(string errorString, string key)
        {
            int keyIndex = errorString.IndexOf(key);
            if (keyIndex < 0)
            {
                return -1;
            }

            int colonIndex = errorString.IndexOf(':', keyIndex);
            if (colonIndex < 0)
            {
                return -1;
            }

            int commaIndex = errorString.IndexOf(',', colonIndex);
            if (commaIndex < 0)
            {
                return -1;
            }

            // extract value
            string value = errorString.Substring(colonIndex + 1, commaIndex - colonIndex - 1).Trim().Trim(new char[] { '\"' });
            int returnValue = -1;
            if (!int.TryParse(value, out returnValue))
            {
                return -1;
            }

            return returnValue;
        }





        /// <summary>
        /// Set by the consent dialog's Yes handler; read when that dialog closes to tell a
        /// confirmation from a cancel.
        /// </summary>
        private bool m_logInConfirmed;
        /// <summary>
        /// The caller's callback for the running log-in; each step that ends the chain invokes it
        /// once if it isn't null and then sets it to null.
        /// </summary>
        private SocialRequestCallback m_logInResultCallback;
        /// <summary>
        /// When true, the first V5 request sends an empty user ID instead of the local one.
        /// </summary>
        private bool m_discardLocalData;
        /// <summary>
        /// When true, failure dialogs are skipped; the caller still gets the failure result.
        /// </summary>
        private bool m_suppressErrorDialogs;

        /// <summary>
        /// Whether the conflict dialog was closed through one of its two choices rather than
        /// dismissed.
        /// </summary>
        private bool conflictResolutionSelected;
        /// <summary>
        /// Conflicting user ID parsed from a 409 error, or -1 if parsing failed; shown in the
        /// load-failure dialog.
        /// </summary>
        private int serverUserId;
        /// <summary>
        /// Temporary player for the conflicting account, alive only between the 409 handler and the
        /// end of its profile load.
        /// </summary>
        private Player serverPlayer;

        /// <summary>
        /// Raised when the sign-out consent dialog opens and lowered on cancel or after the V5
        /// log-out finishes; LogOut refuses while it is set.
        /// </summary>
        public bool IsLoggingOut
        {
            get;
            protected set;
        }
        /// <summary>
        /// Set by the sign-out dialog's Yes handler; read when that dialog closes to tell a
        /// confirmation from a cancel.
        /// </summary>
        private bool m_logOutConfirmed;

        /// <summary>
        /// Logs out without consent, save or scene reload. The V5 log-out request is only sent when
        /// a V5 session exists, and its outcome only clears IsLoggedIntoV5. The request is built
        /// with the current user ID before the Facebook log-out, local data clear and install ID
        /// reset run, all without waiting for the reply.
        /// </summary>
        public void ForceLogOut()
        {
            if (IsLoggedIntoV5)
            {
                ServiceSession.AddRequest(
                    V5Logout.Do(ServiceSession.UserID),
                    result => { IsLoggedIntoV5 = false; },
                    error => { IsLoggedIntoV5 = false; }
                );
            }

            // don't care about result because what we want to happen is, that
            // user is logged out and later logged in with new user ID

            base.LogOut();
            Alvotia.UserData.Clear();

            if (m_clearInstallIDOnLogOut)
            {
                // next login cycle should get a new install ID
                ServiceSession.ServiceConfigs.InstallID = string.Empty;
            }
        }

        /// <summary>
        /// Refuses, with a debug-only error, when not fully logged in to both Facebook and V5,
        /// while a log-in is running, or while a log-out is already running. Otherwise it opens a
        /// consent dialog, and the rest of the log-out runs from that dialog's Yes handler.
        /// </summary>
        public override void LogOut()
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - LogOut() reached.");
            }

            if (!IsLoggedIn)
            {
                if(AllowDebug)
                {
                    UnityEngine.Debug.LogError("BeldabexSocialManager - Coult not log out because the player is not logged in.");
                }
                return;
            }
            if (IsLoggingIn)
            {
                if(AllowDebug)
                {
                    UnityEngine.Debug.LogError("BeldabexSocialManager - Could not log out because log-in is in progress.");
                }
                return;
            }
            if (IsLoggingOut)
            {
                if(AllowDebug)
                {
                    UnityEngine.Debug.LogError("BeldabexSocialManager - Log-out already in progress.");
                }
                return;
            }
            IsLoggingOut = true;

            // prompt user to agree to log out
            m_logOutConfirmed = false;
            BeldabexGenericDialog consentDialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.YesNo, false);
            consentDialog.Title = "Facebook";
            consentDialog.SubTitle = "Sign out";
            consentDialog.Description = k_confirmLogOutMessage;
            consentDialog.DialogDestroyedEvent += handleLogOutConfirmDialogClosed;
            consentDialog.OnYesSelectedEvent += handleLogOutConfirmed;
        }

        /// <summary>
        /// Detaches both handlers; if Yes wasn't chosen it clears IsLoggingOut so LogOut can be
        /// called again. After a Yes the flag stays set until handleV5LogOutSuccess.
        /// </summary>
        private void handleLogOutConfirmDialogClosed(IDialog dialog)
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - handleFacebookDialogClosed() reached.");
            }

            BeldabexGenericDialog logOutDialog = (BeldabexGenericDialog)dialog;
            logOutDialog.DialogDestroyedEvent -= handleLogOutConfirmDialogClosed;
            logOutDialog.OnYesSelectedEvent -= handleLogOutConfirmed;

            if(!m_logOutConfirmed)
            {
                IsLoggingOut = false;
            }
        }

        /// <summary>
        /// Force-saves the local player and waits for its SaveCompletedEvent before sending the V5
        /// log-out. Without a player manager or local player the save is skipped and the log-out
        /// request goes out at once.
        /// </summary>
        private void handleLogOutConfirmed(IDialog dialog)
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - handleSignOutConfirmed() reached.");
            }

            m_logOutConfirmed = true;
            
            EnableInputBlocker("Please wait...");

            // backup local player data to server
            if (PlayerManager.Instance != null &&
                PlayerManager.Instance.LocalPlayer != null)
            {
                PlayerManager.Instance.LocalPlayer.SaveCompletedEvent += handlePlayerSave;
                PlayerManager.Instance.LocalPlayer.ForceSave();
            }
            else
            {
                string messageForDev = (PlayerManager.Instance == null ?
                    "BeldabexSocialManager - Player data cannot be saved because PlayerManager.Instance is null." :
                    "BeldabexSocialManager - Player data cannot be saved because PlayerManager.Instance.LocalPlayer is null.");
                if(AllowDebug)
                {
                    UnityEngine.Debug.LogWarning(messageForDev);
                }
                handlePlayerSave(null);
            }
        }

        /// <summary>
        /// Reached from the save event or called directly with null; a non-null player has this
        /// handler removed, so a later save doesn't start another log-out.
        /// </summary>
        private void handlePlayerSave(Player player)
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - handlePlayerSave() reached.");
            }

            if (player != null)
            {
                player.SaveCompletedEvent -= handlePlayerSave;
            }

            ServiceSession.AddRequest(
                V5Logout.Do(ServiceSession.UserID),
                handleV5LogOutSuccess,
                handleV5LogOutFailed);
        }

        private void handleV5LogOutFailed(Exception error)
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.LogError(string.Format("BeldabexSocialManager - handleV5LogoutFailed() reached with exception:\n{0}\n{1}\n{2}\n{3}\n{4}",
                    error.ToString(), error.Message, error.Source, error.StackTrace, (error.TargetSite == null ? string.Empty : error.TargetSite.ToString())));
            }

            // log out anyway
            if(AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - Calling handleV5LogoutSuccess(null) from handleV5LogoutFailed");
            }
            // handleV5LogOutSuccess never reads its result, so null is accepted there.
            handleV5LogOutSuccess(null);
        }

        /// <summary>
        /// Shared end of the confirmed log-out for both V5 success and failure: Facebook log-out,
        /// local user data cleared, optional install ID reset, both session flags cleared and the
        /// blocker hidden before the splash scene is loaded.
        /// </summary>
        private void handleV5LogOutSuccess(V5LogoutResult result)
        {
            if(AllowDebug)
            {
                UnityEngine.Debug.Log("BeldabexSocialManager - handleV5LogoutSuccess() reached.");
            }

            base.LogOut();
            Alvotia.UserData.Clear();

            if (m_clearInstallIDOnLogOut)
            {
                // next login cycle should get a new install ID
                ServiceSession.ServiceConfigs.InstallID = string.Empty;
            }

            IsLoggingOut = false;
            IsLoggedIntoV5 = false;

            DisableInputBlocker();

            // reload game
            Alvotia.SceneManagement.SceneManager.Instance.SwitchScene(
                "SplashScene",
                ResourceManager.Inventory.GetResourceAtPath("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"));
        }

        /// <summary>
        /// Wraps the base share with the input blocker; the blocker is lowered inside the base
        /// callback before the caller's callback runs, and a null caller callback is skipped.
        /// </summary>
        public override void Share(Texture2D texture, string message, SocialRequestCallback resultCallback)
        {
            EnableInputBlocker("Posting photo...");

            base.Share(texture, message, result =>
            {
                DisableInputBlocker();

                if(resultCallback != null)
                {
                    resultCallback.Invoke(result);
                }
            });
        }

        /// <summary>
        /// Refreshes profile pictures every PicRefreshTime seconds. The time is re-read on each
        /// pass, so setting it to zero or below ends the loop once the current pass finishes, and a
        /// value at or below zero at the start means it never runs. While not logged in a pass is
        /// skipped, but the loop keeps waiting.
        /// </summary>
        [System.Obsolete]
        IEnumerator UpdateFriendProfilePics()
        {
            while(BeldabexResources.SocialConfig.PicRefreshTime > 0)
            {
                yield return new WaitForSeconds(BeldabexResources.SocialConfig.PicRefreshTime);

                if(!IsLoggedIn){ continue; }

                if(Me == null){ RefreshProfilePic(Me, null); }

                // Each friend in m_friends is refreshed in turn with no completion callback.
                for(int i=0; i<m_friends.Count; i++)
                {
                    RefreshProfilePic(m_friends[i], null);
                }
            }
        }

        void OnEnable()
        {
        }
    }
}
