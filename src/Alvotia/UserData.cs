/*
 * Saves the user id and Facebook id in PlayerPrefs, reading a missing key as an empty string.
 * IsNewUser is true when no user id is stored and IsFacebookUser when a Facebook id is stored.
 * Clear deletes both keys, so afterwards the user counts as new and not a Facebook user.
 */
using Alvotia.RestfulService;

namespace Alvotia
{
    public static class UserData
    {
        private const string USER_ID_KEY = "v5_user_id";
        public static string SavedUserId
        {
            get
            {
                // A missing key and a stored empty string both read as empty, and IsNewUser treats
                // them alike.
                return UnityEngine.PlayerPrefs.GetString(USER_ID_KEY, string.Empty);
            }
            set
            {
                UnityEngine.PlayerPrefs.SetString(USER_ID_KEY, value);
            }
        }

        private const string FACEBOOK_ID_KEY = "facebook_id";
        public static string SavedFacebookId
        {
            get
            {
                return UnityEngine.PlayerPrefs.GetString(FACEBOOK_ID_KEY, string.Empty);
            }
            set
            {
                UnityEngine.PlayerPrefs.SetString(FACEBOOK_ID_KEY, value);
            }
        }

        /// <summary>
        /// The user is considered new if we do not have an id saved locally.
        /// </summary>
        /// <returns></returns>
        public static bool IsNewUser()
        {
            return string.IsNullOrEmpty(SavedUserId);
        }

        public static bool IsFacebookUser()
        {
            return !string.IsNullOrEmpty(SavedFacebookId);
        }

        public static void Clear()
        {
            UnityEngine.PlayerPrefs.DeleteKey(USER_ID_KEY);
            UnityEngine.PlayerPrefs.DeleteKey(FACEBOOK_ID_KEY);
        }
    }
}
