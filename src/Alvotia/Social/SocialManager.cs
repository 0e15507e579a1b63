/*
 * Abstract base for social-network back ends, reached as the Singleton<SocialManager> instance.
 * Subclasses supply init, login, friends, invite and share; this class keeps the friends list, the
 * login events and a profile-picture downloader. LoadProfilePicture gathers all callers for one
 * user onto a single coroutine tracked in m_profilePicDownloads. DownProfilePic sets the image,
 * removes the entry and calls every waiting callback. OnDisable fails all pending entries with
 * "Download cancelled". Awake calls Init when m_initOnAwake is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Alvotia.Social
{
	/// <summary>
	/// Social manager for handling social network calls. Each platform should have a subclass of this implemented.
	/// </summary>
	public abstract class SocialManager : Singleton<SocialManager>, ISocialManager
	{
		// ------------------------------------------------------------
		// VARIABLES
		// ------------------------------------------------------------

		[SerializeField]
		private bool m_initOnAwake = true;

		/// <summary>
		/// Filled by subclasses. LoadProfilePicture only serves users found in this list, compared
		/// by reference or the user type's Equals.
		/// </summary>
		protected List<ISocialUser> m_friends = new List<ISocialUser>();

		/// <summary>
		/// Public delegate fields that subclasses invoke after login state changes. Each one is
		/// null-checked before it is called.
		/// </summary>
		public System.Action OnLogIn = null;
		public System.Action OnLogOut = null;
		public System.Action OnLogInCancelled = null;
		public Action<string> OnLogInFailed = null;

		/// <summary>
		/// The dictionary stores a copy of this struct, but callbacks is a list reference, so
		/// adding through the indexer changes the shared list.
		/// </summary>
		private struct ProfilePicDownload
		{
			public ISocialUser socialUser;
			public Coroutine downloadCoroutine;
			public List<SocialRequestCallback> callbacks;
		}

		/// <summary>
		/// One entry per user, so at most one download runs for each user at a time.
		/// </summary>
		private Dictionary<ISocialUser, ProfilePicDownload> m_profilePicDownloads = new Dictionary<ISocialUser, ProfilePicDownload>();

		// ------------------------------------------------------------
		// PROPERTIES
		// ------------------------------------------------------------
		
		public abstract bool IsInitialized
		{
			get;
		}
		public abstract void Init();

		public abstract bool IsLoggedIn
		{
			get;
		}
		public virtual bool IsLoggingIn
		{
			get;
			protected set;
		}
		public abstract void LogIn(SocialRequestCallback resultCallback);
		public abstract void LogOut();

		public virtual ISocialUser Me
		{
			get;
			protected set;
		}

		public virtual string UserId
		{
			get {
				return Me != null ? Me.UserID : string.Empty;
			}
		}

		public abstract string AccessTokenString
		{
			get;
		}

		public virtual IList<ISocialUser> Friends
		{
			get {
				// A read-only wrapper over the live list, so it reflects later refreshes. It does
				// not take a snapshot.
				return m_friends.AsReadOnly ();
			}
		}
		public abstract void RefreshFriendsList(SocialRequestCallback resultCallback);

		public abstract void Invite(SocialRequestCallback resultCallback);

		public abstract void Share(Texture2D texture, string message, SocialRequestCallback resultCallback);

		// ------------------------------------------------------------
		// PUBLIC METHODS
		// ------------------------------------------------------------
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SocialManager"/> class.
		/// </summary>
		protected SocialManager()
			: base()
		{
		}

		/// <summary>
		/// Gets the instance of the social manager with an explicit cast to avoid needing to do so on the consumer side of things.
		/// </summary>
		/// <returns>The instance.</returns>
		public static T GetInstance<T>() where T :SocialManager
		{
			// Returns null both when no instance exists and when the instance is not a T.
			SocialManager baseManager = SocialManager.Instance;
			if(baseManager == null)
			{
				return null;
			}
			return baseManager as T;
		}

		protected virtual void Awake()
		{
			if(m_initOnAwake == true)
			{
				// Init runs in Awake, before any Start, when the serialized flag is on.
				Init();
			}

		}

		protected virtual void OnDisable()
		{
			CancelAllProfilePicDownloads();
		}

		/// <summary>
		/// Each rejection reports failure to the callback at once, before any coroutine starts. A
		/// null callback just joins without notice.
		/// </summary>
		public void LoadProfilePicture(ISocialUser socialUser, SocialRequestCallback resultCallback)
		{
			if(socialUser == null)
			{
				if(resultCallback != null)
				{
					resultCallback(new SocialRequestResult(false, "SocialUser is null."));
				}
				return;
			}
			if(m_friends.Contains(socialUser) == false)
			{
				if(resultCallback != null)
				{
					resultCallback(new SocialRequestResult(false, "SocialUser is no longer in the friends list."));
				}
				return;
			}
			// StartCoroutine needs an active, enabled behaviour, so that is checked before the
			// download begins.
			if(isActiveAndEnabled == false)
			{
				if(resultCallback != null)
				{
					resultCallback(new SocialRequestResult(false, "SocialManager cannot load profile picture because it is not active and enabled."));
				}
				return;
			}

			// Only the first request for a user starts a coroutine; later requests only add
			// callbacks to it.
			if (m_profilePicDownloads.ContainsKey (socialUser) == false) 
			{
				ProfilePicDownload download = new ProfilePicDownload();
				download.socialUser = socialUser;
				download.callbacks = new List<SocialRequestCallback>();
				download.downloadCoroutine = StartCoroutine(DownProfilePic(socialUser));
				m_profilePicDownloads.Add(socialUser, download);
			}
			if(resultCallback != null)
			{
				m_profilePicDownloads[socialUser].callbacks.Add(resultCallback);
			}
		}
		
		protected virtual IEnumerator DownProfilePic(ISocialUser socialUser)
		{
			WWW www = new WWW(socialUser.ProfileImageURL);
			yield return www;
			
			bool success = false;
			string error = null;
			if(string.IsNullOrEmpty(www.error))
			{
				// Success passes the user as Data. A failure sets ProfileImage to null and passes
				// the WWW error.
				socialUser.ProfileImage = www.texture;
				success = true;
			}
			else
			{
				socialUser.ProfileImage = null;
				error = www.error;
			}

			// The entry may already be gone if CancelAllProfilePicDownloads ran; then no callback
			// fires here. It is removed before the callbacks run, so a callback that asks again
			// starts a fresh download.
			if(m_profilePicDownloads.ContainsKey(socialUser))
			{
				ProfilePicDownload download = m_profilePicDownloads[socialUser];
				m_profilePicDownloads.Remove(socialUser);
				for(int i=0;i < download.callbacks.Count;++i)
				{
					download.callbacks [i] (new SocialRequestResult(success, error, socialUser));
				}
				download.callbacks.Clear();
			}
		}

		private void CancelAllProfilePicDownloads()
		{
			// Keys are copied first because removing from a Dictionary while enumerating it
			// throws.
			List<ISocialUser> keys = new List<ISocialUser>(m_profilePicDownloads.Keys);
			foreach(ISocialUser key in keys)
			{
				ProfilePicDownload download = m_profilePicDownloads[key];
				for(int j=0;j < download.callbacks.Count;++j)
				{
					download.callbacks [j] (new SocialRequestResult(false, "Download cancelled", key ));
				}
				download.callbacks.Clear();
				m_profilePicDownloads.Remove(key);
			}
			m_profilePicDownloads.Clear();
		}

	}
}
