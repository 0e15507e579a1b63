/*
 * Implements the SocialManager contract on the Facebook Unity SDK. It starts the SDK (Init, then
 * OnInitComplete, then ActivateApp, and again on resume), logs in with read permissions, fills Me
 * with name and picture, loads friends, sends app invites and uploads screenshots. LogIn,
 * LoginResult, IsLoggingIn and m_loginResultCallback work as a unit: LogIn stores the caller's
 * callback, the completion path reports to it and clears it, and then the OnLogIn,
 * OnLogInCancelled or OnLogInFailed event fires. Share asks for publish permission first and
 * remembers the grant in m_hasPublishPermissions, so later shares upload directly. Every outcome
 * reaches callers as a SocialRequestResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Facebook.Unity;
using UnityEngine;

namespace Alvotia.Social
{
	public class FacebookSocialManager : SocialManager
	{
		#region Statics

		/// <summary>
		/// Graph path used by RefreshFriendsList; its reply must hold a "data" array.
		/// </summary>
		private const string k_friendQuery = "/me/friends";
		/// <summary>
		/// {0} is a user id and {1} comes from pictureTypeString, so user "42" with Square gives
		/// "/42/picture?type=square".
		/// </summary>
		private const string k_pictureQuery = "/{0}/picture?type={1}";

		#endregion

		#region Enums

		/// <summary>
		/// pictureTypeString indexes PictureTypeStrings by this enum's int value, so the member
		/// order here must match that array's order.
		/// </summary>
		public enum PictureType
		{
			Small,
			Normal,
			Album,
			Large,
			Square
		}

		#endregion

		#region Vars

		[SerializeField]
		private bool m_allowDebug = false;

		/// <summary>
		/// Invite passes this to new Uri, which throws if the value is null or not an absolute URI.
		/// </summary>
		[SerializeField]
		private string m_appLinkURL = "https://fb.me/[16-digit-number]";

		[SerializeField]
		private string m_inviteImageURL;

		/// <summary>
		/// Holds the callback for the single login in flight. A second LogIn during a login is
		/// rejected, so this is never overwritten mid-login; it is set to null after its one call.
		/// </summary>
		private SocialRequestCallback m_loginResultCallback;

		private readonly string[] PictureTypeStrings = new string[] { "small", "normal", "album", "large", "square" };

		[SerializeField]
		private PictureType m_pictureType = PictureType.Square;

		/// <summary>
		/// Set only after a publish-permission login succeeds. Nothing in this class sets it back
		/// to false, so it stays true for the life of the component.
		/// </summary>
		private bool m_hasPublishPermissions;

		#endregion

		#region Properties

		public bool AllowDebug {
			get {
				// Debug logging needs both a debug build and the inspector flag, so release builds
				// stay silent whatever the flag says.
				return Debug.isDebugBuild && m_allowDebug;
			}
		}

		public string AppLinkURL {
			get {
				return m_appLinkURL;
			}
			set {
				m_appLinkURL = value;
			}
		}

		public string InviteImageURL {
			get {
				return m_inviteImageURL;
			}
			set {
				m_inviteImageURL = value;
			}
		}
		
		private string pictureTypeString {
			get {
				// Example: Square has value 4, so this returns "square".
				return PictureTypeStrings[(int)m_pictureType];
			}
		}

		public override bool IsInitialized {
			get {
				return FB.IsInitialized;
			}
		}

		#endregion

		#region API

		public override void Init()
		{
			// The SDK calls OnInitComplete when it finishes, whether or not init worked.
			FB.Init(OnInitComplete);
		}

		protected virtual void OnInitComplete()
		{
			// A failed init is only logged, and only when AllowDebug is true; nothing retries
			// here.
			if(FB.IsInitialized == true)
			{
				ActivateApp();
			}
			else if(AllowDebug == true)
			{
				Debug.LogError("Failed to Initialize Facebook SDK.");
			}
		}

		protected virtual void ActivateApp()
		{
			// If the SDK is not ready, Init runs instead, and its completion calls ActivateApp
			// again. Activation is therefore put off until init completes, not skipped.
			if(FB.IsInitialized == true)
			{
				FB.ActivateApp();
			}
			else
			{
				Init();
			}
		}

		protected virtual void OnApplicationPause(bool pauseStatus)
		{
			// Unity passes false when the app resumes, so activation is reported on every return
			// to the foreground.
			if(pauseStatus == false)
			{
				ActivateApp();
			}
		}

		public override bool IsLoggedIn {
			get {
				// Stays false during a login even if the SDK already holds a session, so callers
				// only see true once the login path has finished.
				return IsLoggedIntoFacebook && IsLoggingIn == false;
			}
		}

		public bool IsLoggedIntoFacebook {
			get {
				return FB.IsLoggedIn;
			}
		}

		public override string UserId
		{
			get {
				// Getter with a side effect: when the SDK has a session but Me was never built, it
				// builds Me from the current token and starts the profile requests.
				if(Me == null && FB.IsLoggedIn == true)
				{
					Me = new FacebookUser(AccessToken.CurrentAccessToken.UserId);
					GetUserProfile();
				}

				return base.UserId;
			}
		}

		public override void LogIn(SocialRequestCallback resultCallback)
		{
			if (IsLoggingIn == true)
			{
				// If no callback was given, a rejected second login returns without any signal.
				if(resultCallback != null)
				{
					string error = "Cannot log in: Log-in already in progress.";
					if(AllowDebug == true)
					{
						Debug.LogError(error);
					}
					resultCallback(new SocialRequestResult(false, error));
				}
				return;
			}

			// Set before the SDK check so the fast path and the asynchronous path both go through
			// the same flag.
			IsLoggingIn = true;
			m_loginResultCallback = resultCallback;

			// Session already present: the login completes at once. The callback and OnLogIn run
			// before LogIn returns.
			if (FB.IsLoggedIn == true)
			{
				IsLoggingIn = false;
				if(AllowDebug == true)
				{
					Debug.Log("Already logged in.");
				}
				Me = new FacebookUser(AccessToken.CurrentAccessToken.UserId);
				GetUserProfile();

				if (m_loginResultCallback != null)
				{
					m_loginResultCallback(new SocialRequestResult(true));
					m_loginResultCallback = null;
				}
				
				if(OnLogIn != null)
				{
					OnLogIn();
				}
			}
			else
			{
				if(AllowDebug == true)
				{
					Debug.Log("Logging in with read permissions: public_profile, email, user_friends");
				}
				List<string> permissions = new List<string>();
				permissions.Add("public_profile");
				permissions.Add("email");
				permissions.Add("user_friends");
				
				// Asynchronous; LoginResult receives the outcome.
				FB.LogInWithReadPermissions(permissions, LoginResult);
			}
		}

		private void LoginResult(ILoginResult loginResult)
		{
			// Cleared first so IsLoggedIn already reads true when the callback and OnLogIn run.
			IsLoggingIn = false;

			if (FB.IsLoggedIn == true)
			{
				Me = new FacebookUser(loginResult.AccessToken.UserId);
				GetUserProfile();

				if (m_loginResultCallback != null)
				{
					m_loginResultCallback(new SocialRequestResult(true));
					m_loginResultCallback = null;
				}
				
				if(OnLogIn != null)
				{
					OnLogIn();
				}
			}
			else
			{
				if(m_loginResultCallback != null)
				{
					// A cancel gives an empty error string rather than the SDK error, so callers
					// can tell it from a failure. OnLogInCancelled carries the difference too.
					m_loginResultCallback(new SocialRequestResult(false, loginResult.Cancelled ? string.Empty : loginResult.Error));
					m_loginResultCallback = null;
				}
				
				if(loginResult.Cancelled == true)
				{
					if(OnLogInCancelled != null)
					{
						OnLogInCancelled();
					}
				}
				else
				{
					if(OnLogInFailed != null)
					{
						OnLogInFailed(loginResult.Error);
					}
				}
			}
		}
		
		protected void GetUserProfile()
		{			
			// Both replies write into Me, so Me must be set before this is called, as LogIn,
			// LoginResult and UserId do.
			if (Me == null)
			{
				if(AllowDebug == true)
				{
					Debug.LogError("Unable to get the facebook profile because the FacebookSocialUser property Me has not been assigned.");
				}
				return;
			}
			
			// The two requests are independent and may finish in either order. Each fills one
			// field of Me and leaves it untouched on cancel or error.
			FB.API("/me", HttpMethod.GET, delegate(IGraphResult result)
			       {
				if (result.Cancelled)
				{
					if(AllowDebug == true)
					{
						Debug.Log("FB.API(\"/me\") cancelled.");
					}
					return;
				}
				
				if (!string.IsNullOrEmpty(result.Error))
				{
					if(AllowDebug == true)
					{
						Debug.Log("FB.API(\"/me\") returned the error: " + result.Error);
					}
					return;
				}

				// The "/me" body is read as a JSON object; only its "name" entry is used.
				var dataDictionary = (Dictionary<string, object>)Json.Deserialize(result.RawResult);
				if (dataDictionary.ContainsKey("name") == false)
				{
					if(AllowDebug == true)
					{
						Debug.Log("FB.API(\"/me\") result did not contain \"name\".\nRaw Result: " + result.RawResult);
					}
					return;
				}
				Me.Name = (string)dataDictionary["name"];
			});

			// The SDK supplies the image as result.Texture. A null texture leaves ProfileImage as
			// it was.
			FB.API("/me/picture", HttpMethod.GET, (result) =>
			{
				if (result.Cancelled)
				{
					if(AllowDebug == true)
					{
						Debug.Log("FB.API(\"/me/picture\") cancelled.");
					}
					return;
				}
				if (!string.IsNullOrEmpty(result.Error))
				{
					if(AllowDebug == true)
					{
						Debug.Log("FB.API(\"/me/picture\") returned the error: " + result.Error);
					}
					return;
				}
				if(result.Texture == null)
				{
					if(AllowDebug == true)
					{
						Debug.Log("FB.API(\"/me/picture\") result.Texture is null.");
					}
					return;
				}
				Me.ProfileImage = result.Texture;
			});
		}
		
		public override void LogOut()
		{
			// Does nothing unless the SDK has a session. Otherwise it clears Me and the friends
			// list before OnLogOut fires, so handlers see the logged-out state.
			if (FB.IsLoggedIn == true)
			{
				FB.LogOut();
				Me = null;
				m_friends.Clear();
				if(OnLogOut != null)
				{
					OnLogOut();
				}
			}
		}

		public override string AccessTokenString {
			get {
				// Returns an empty string, not null, when no token exists.
				return AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.TokenString : string.Empty;
			}
		}
		
		public override void RefreshFriendsList(SocialRequestCallback resultCallback)
		{
			FB.API(k_friendQuery, HttpMethod.GET, (result) => 
			{
				// A cancel or error returns before m_friends.Clear, so the previous friends list
				// survives a failed refresh.
				if (result.Cancelled == true)
				{
					if(resultCallback != null)
					{
						resultCallback(new SocialRequestResult(false, "Refresh Friend List cancelled."));
						resultCallback = null;
					}
					return;
				}

				if (!string.IsNullOrEmpty(result.Error))
				{
					if(resultCallback != null)
					{
						resultCallback(new SocialRequestResult(false, result.Error));
						resultCallback = null;
					}
					return;
				}
				
				// Only a successful reply replaces the list, and then it replaces it entirely.
				m_friends.Clear();

				var dataDictionary = (Dictionary<string, object>)Json.Deserialize(result.RawResult);
				// Expects a "data" array whose entries each have id and name, and may have
				// profile_pic; a missing id or name throws inside the callback.
				var friendsList = (List<object>)dataDictionary["data"];
				
				foreach (var dict in friendsList)
				{
					var friendNode = (Dictionary<string, object>)dict;
					var id = (string)friendNode["id"];
					var name = (string)friendNode["name"];
					var pictureURL = friendNode.ContainsKey("profile_pic") ? (string)friendNode["profile_pic"] : null;
					FacebookUser friend = new FacebookUser(id);
					friend.Name = name;
					friend.ProfileImageURL = pictureURL;
					// Adding to m_friends makes the user eligible for LoadProfilePicture, which
					// rejects users outside this list.
					m_friends.Add(friend);
				}

				if(resultCallback != null)
				{
					resultCallback(new SocialRequestResult(true));
					resultCallback = null;
				}
			});
		}
		
		public string FacebookUserId {
			get {
				// Reads the id from the SDK token directly, so it works even when Me has not been
				// built.
				return AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.UserId : string.Empty;
			}
		}

		[Obsolete]
		private IEnumerator GetProfilePic(ISocialUser socialUser, string profilePicURL)
		{
			WWW www = new WWW(profilePicURL);
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				if(AllowDebug == true)
				{
					Debug.Log("Successfully loaded user image: " + profilePicURL);
				}
				if(socialUser == null)
				{
					if(AllowDebug == true)
					{
						Debug.Log("Could not apply user image because user is null.");
					}
					yield break;
				}
				// The user may have been dropped by a friends refresh while the download ran; the
				// image is then discarded.
				if(m_friends.Contains(socialUser) == false)
				{
					if(AllowDebug == true)
					{
						Debug.Log("Did not apply user image because user is no longer in the friends list.");
					}
					yield break;
				}
				socialUser.ProfileImage = www.texture;
			}
			else
			{
				if(AllowDebug == true)
				{
					Debug.LogError("Failed to user image: " + profilePicURL);
				}
			}
		}
		
		[Obsolete]
		protected void RefreshProfilePic(ISocialUser socialUser, SocialRequestCallback resultCallback)
		{	
			// Example: user id "7" with the default Square type requests "/7/picture?type=square".
			string path = string.Format(k_pictureQuery, socialUser.UserID, pictureTypeString);

			FB.API(path, HttpMethod.GET, (result) => 
			{
				if (result.Cancelled == true)
				{
					if(resultCallback != null)
					{
						resultCallback(new SocialRequestResult(false, "Refresh Profile Pic cancelled."));
						resultCallback = null;
					}
					return;
				}

				if (!string.IsNullOrEmpty(result.Error))
				{
					if(resultCallback != null)
					{
						resultCallback(new SocialRequestResult(false, result.Error));
						resultCallback = null;
					}
					return;
				}

				// Assigned on any non-cancelled, error-free reply.
				socialUser.ProfileImage = result.Texture;

				if(resultCallback != null)
				{
					resultCallback(new SocialRequestResult(true));
					resultCallback = null;
				}
			});
		}

		public override void Invite(SocialRequestCallback resultCallback)
		{
			// The outcome goes only to handleInviteComplete, which logs it.
			FB.Mobile.AppInvite(
				new Uri(m_appLinkURL),
				new Uri(m_inviteImageURL),
				handleInviteComplete);
		}

		private void handleInviteComplete(IAppInviteResult result)
		{
			// Logs whatever AllowDebug says: cancel and success with Debug.Log, errors with
			// Debug.LogError.
			if(result.Cancelled)
			{
				Debug.Log("Facebook AppInvite cancelled.");
			}
			else if(!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogError("Facebook AppInvite error: " + result.Error);
			}
			else
			{
				Debug.Log("Facebook AppInvite success:\n" + result.RawResult);
			}
		}

		public override void Share(Texture2D texture, string message, SocialRequestCallback resultCallback)
		{
			// The first Share goes through the publish-permission login. After a grant, later
			// calls skip straight to the upload.
			if(m_hasPublishPermissions)
			{
				ShareWithPermission(texture, message, resultCallback);
			}
			else
			{
				CallFBLoginForPublish(texture, message, resultCallback);
			}
		}

		private void CallFBLoginForPublish(Texture2D texture, string message, SocialRequestCallback resultCallback)
		{
			// It is generally good behavior to split asking for read and publish
			// permissions rather than ask for them all at once.
			//
			// In your own game, consider postponing this call until the moment
			// you actually need it.
			var permissions = new List<string>();
			permissions.Add("publish_actions");
			FB.LogInWithPublishPermissions(permissions, (result) =>
			{
				// Checked in order: null result, error text, cancel. Only a result that passes all
				// three counts as success.
				bool success = true;
				string error = null;
				string response = null;
				if(result == null)
				{
					success = false;
					error = "Null Response";
				}
				else if(!string.IsNullOrEmpty(result.Error))
				{
					success = false;
					error = result.Error;
				}
				else if(result.Cancelled)
				{
					success = false;
					error = "Cancelled";
					response = result.RawResult;
				}
				else
				{
					response = result.RawResult;
				}

				if(success)
				{
					// On success the flag is set and the upload follows, so resultCallback is
					// called once, by ShareWithPermission. On failure it gets the error and any
					// raw response here.
					m_hasPublishPermissions = true;
					ShareWithPermission(texture, message, resultCallback);
				}
				else if(resultCallback != null)
				{
					resultCallback(new SocialRequestResult(success, error, response));
				}
			});
		}

		private void ShareWithPermission(Texture2D texture, string message, SocialRequestCallback resultCallback)
		{
			// Encode the screenshot into a PNG and name the file appropriately
			byte[] screenshot = texture.EncodeToPNG();
			// The file name is a fixed prefix, then the local time as 14 digits (year to second),
			// then ".png".
			string title = "gardenguru_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png";

			// Create a form object for sending the screenshot to Facebook
			var wwwForm = new WWWForm();
			// The form carries the PNG bytes under "image" and the caption under "message" for the
			// photos POST.
			wwwForm.AddBinaryData("image", screenshot, title);
			wwwForm.AddField("message", message);

			// Upload to Facebook
			FB.API("me/photos", HttpMethod.POST, (result) => 
            {
				// Same classification as the permission login. A cancel still passes the raw
				// response through.
				bool success = true;
				string error = null;
				string response = null;
				if(result == null)
				{
					success = false;
					error = "Null Response";
				}
				else if(!string.IsNullOrEmpty(result.Error))
				{
					success = false;
					error = result.Error;
				}
				else if(result.Cancelled)
				{
					success = false;
					error = "Cancelled";
					response = result.RawResult;
				}
				else
				{
					response = result.RawResult;
				}
				
				// With no callback the upload result is dropped.
				if(resultCallback != null)
				{
					resultCallback(new SocialRequestResult(success, error, response));
				}
			}, wwwForm);
		}

		public void ProcessInviteRewards()
		{
		}

		#endregion
	}
}
