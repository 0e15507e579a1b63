using System.Runtime.InteropServices;
using UnityEngine;

namespace Jalnodor.Libraries.Magic {
	public class NativeUtilities {
#if UNITY_IOS
		[DllImport ("__Internal")]
		private static extern string _Magic_GetJalnodorID();
		[DllImport ("__Internal")]
		private static extern void _Magic_SaveJalnodorID(string mid);
		[DllImport ("__Internal")]
		private static extern string _Magic_GetDeviceID();
		[DllImport ("__Internal")]
		private static extern string _Magic_GetCountryCode();
		[DllImport ("__Internal")]
		private static extern bool _Magic_IsSimulator();
#endif


		public static string GetJalnodorID() {
			string jalnodorID = null;

			switch (Application.platform) {
#if UNITY_IOS
			case RuntimePlatform.IPhonePlayer:
				jalnodorID = _Magic_GetJalnodorID();
				if(string.IsNullOrEmpty(jalnodorID))
					jalnodorID = null;
				break;
#endif
			}

			return jalnodorID;
		}
		public static void SaveJalnodorID(string mid) {
			switch (Application.platform) {
#if UNITY_IOS
			case RuntimePlatform.IPhonePlayer:
				_Magic_SaveJalnodorID(mid);
				break;
#endif
			}
		}

		public static string GetDeviceID() {
			string deviceID = "Unity " + Application.unityVersion;

			switch (Application.platform) {
#if UNITY_IOS
			case RuntimePlatform.IPhonePlayer:
				deviceID = _Magic_GetDeviceID();
				break;
#endif
			}

			return deviceID;
		}
		public static string GetCounrtyCode() {
			string countryCode = "Jalnodor";
			
			switch (Application.platform) {
#if UNITY_IOS
			case RuntimePlatform.IPhonePlayer:
				countryCode = _Magic_GetCountryCode();
				break;
#endif
			}
			
			return countryCode;
		}
		public static bool IsSimulator() {
			bool isSimulator = false;
			
			switch (Application.platform) {
#if UNITY_IOS
			case RuntimePlatform.IPhonePlayer:
				isSimulator = _Magic_IsSimulator();
				break;
#endif
			}
			
			return isSimulator;
		}
	}
}
