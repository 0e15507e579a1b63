/*
 * Contract for a social network session: initialization, login state, the current user with their
 * id and access token, and the friends list. Login, friend refresh, invite, share and
 * profile-picture requests each report their outcome to a SocialRequestCallback as an
 * ISocialRequestResult.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alvotia.Social
{
	public delegate void SocialRequestCallback(ISocialRequestResult result);

	/// <summary>
	/// A social network session (SocialManager is the base implementation).
	/// </summary>
	public interface ISocialManager
	{
		bool IsInitialized { get; }
		void Init();

		bool IsLoggedIn { get; }
		bool IsLoggingIn { get; }
		void LogIn(SocialRequestCallback resultCallback);
		void LogOut();

		ISocialUser Me { get; }
		string UserId { get; }
		string AccessTokenString { get; }

		IList<ISocialUser> Friends { get; }
		void RefreshFriendsList(SocialRequestCallback resultCallback);
		void Invite(SocialRequestCallback resultCallback);
		void Share(Texture2D texture, string message, SocialRequestCallback resultCallback);
		void LoadProfilePicture(ISocialUser socialUser, SocialRequestCallback resultCallback);
	}
}
