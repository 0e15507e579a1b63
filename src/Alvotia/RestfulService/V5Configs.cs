/*
 * Supplies service settings that are chosen each time they are read, by build type and platform. A
 * debug build selects the dev token, key and secret and the staging url key; a release build
 * selects the production ones. BaseUrl asks Manifest.Instance for the address and falls back to a
 * built-in address when no manifest exists.
 */
using UnityEngine;
using Jalnodor.Libraries.Magic;

namespace Alvotia.RestfulService
{
	public static class V5Configs
	{
		public const string k_scoresLeaderboardID = "scores";
		public const string k_userToken = "user_token";
       	public const string k_userID = "user_id";
       	public const string k_userScore = "user_score";

		//Android
		const string k_devToken_anrd = "YOUR_DEV_TOKEN_ANDROID";
		const string k_prodToken_anrd = "YOUR_PROD_TOKEN_ANDROID";

		//iOS
		const string k_devToken_ios = "YOUR_DEV_TOKEN_IOS";
		const string k_prodToken_ios = "YOUR_PROD_TOKEN_IOS";

		const string k_devKey = "YOUR_DEV_KEY";
		const string k_prodKey = "YOUR_PROD_KEY";
		const string k_devSecret = "YOUR_DEV_SECRET";
		const string k_prodSecret = "YOUR_PROD_SECRET";
		const string k_gameID = "YOUR_GAME_ID";

		/// <summary>
		/// Mirrors Debug.isDebugBuild, which is true in the editor and in development builds.
		/// </summary>
		public static bool IsDebug
        {
        	get { return Debug.isDebugBuild; }
        }

		public static string V5ManifestKey { get { return "V5"; } }
		public static string UrlManifestKey { get { return IsDebug ? "staging_url" : "production_url"; } }
		public static string BaseUrl { 
			get {
				var manifest = Manifest.Instance;
				string baseUrl = "https://api-staging.example/";
				if(manifest	!= null)
				{
					// The built-in address is passed first, together with the V5 key and the
					// build-dependent url key.
					baseUrl = manifest.GetValue<string>(baseUrl, V5ManifestKey, UrlManifestKey);
				}
				
				return baseUrl;
			}
		}

		public static string GameID { get { return k_gameID; } }
		public static string Version { get { return Application.version; } }
		public static string Token { get { return IsDebug ? DevToken : ProdToken; } }
		/// <summary>
		/// Any platform other than Android or iOS, such as the editor, gets the Android value;
		/// ProdToken follows the same rule.
		/// </summary>
		public static string DevToken{
        	get{ 
				var platform = UnityEngine.Application.platform;
				
				switch (platform)
				{
					case RuntimePlatform.Android	: return k_devToken_anrd;
					case RuntimePlatform.IPhonePlayer : return k_devToken_ios;
				}
				
				//default android
				return k_devToken_anrd;
        	}
			    	
        }

        public static string ProdToken{
        	get{ 
				var platform = UnityEngine.Application.platform;
				
				switch (platform)
				{
					case RuntimePlatform.Android	: return k_prodToken_anrd;
					case RuntimePlatform.IPhonePlayer : return k_prodToken_ios;
				}
				
				//default android
				return k_prodToken_anrd;
			}
        }
		
		public static string Key { get { return IsDebug ? k_devKey : k_prodKey; } }
		public static string Secret { get { return IsDebug ? k_devSecret : k_prodSecret; } }
	}
}
