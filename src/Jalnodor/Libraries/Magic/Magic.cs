/*
 * Keeps the game's backend identity and configuration in static state: game and user IDs, dev and
 * prod tokens, build version, debug flag and SDK version strings. InitializeMagic has to run
 * first; it fills these fields, appends SDK_VERSION and sets initialized. Manifest reads
 * gameToken, gameVersion, userID, isDebugBuild and sdkVersions to build its request, and it sets
 * platformID from the server reply. userID is persisted in PlayerPrefs, and jalnodorID is
 * persisted in PlayerPrefs and also passed to NativeUtilities, so both survive restarts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Jalnodor.Libraries;
using Jalnodor.Libraries.Nucleus;
using Nucleus;
using Nucleus.Hive;
using TinyJSON;

namespace Jalnodor.Libraries.Magic {
    public class Magic {

        public const string SDK_VERSION = "MagicCore::3.2.0.0";
        public const string PREFSKEY_MAGMICID = "Jalnodor.Libraries.Magic.Analytics.JalnodorID";
        public const string PREFSKEY_USERID = "Jalnodor.Libraries.UserID";

        private static List<string> _sdkVersions = new List<string>();
        private static bool _checkedCachedMID = false;

        private static string _jalnodorID;
        private static string _deviceID;
        private static string _userID = "";
        private static string _gameVersion;

        private static string _devToken;
        private static string _prodToken;

        public static bool initialized { get; private set; }

        public static List<string> sdkVersions {
            get { return _sdkVersions; }
        }
        public static IAnalyticsTracker analytics {
            get;
            set;
        }
        public static string jalnodorID {
            get {
                // The lookup runs once. Example: with no saved pref on a non-iOS platform,
                // NativeUtilities returns null. The flag is already set, so later reads return
                // null without retrying until the setter assigns a value.
                if(String.IsNullOrEmpty(_jalnodorID) && !_checkedCachedMID) {
                    _checkedCachedMID = true;

                    if(PlayerPrefs.HasKey(PREFSKEY_MAGMICID))
                        _jalnodorID = PlayerPrefs.GetString(PREFSKEY_MAGMICID);
                    else
                        _jalnodorID = NativeUtilities.GetJalnodorID();
                }

                return _jalnodorID;
            }
            set {
                _jalnodorID = value;
                NativeUtilities.SaveJalnodorID(_jalnodorID);
                PlayerPrefs.SetString(PREFSKEY_MAGMICID, _jalnodorID);
            }
        }
        public static string userID {
            get {
                // Falls back to the persisted value only while the field is empty. The setter
                // stores whatever it gets, including an empty string.
                if (string.IsNullOrEmpty(_userID) && PlayerPrefs.HasKey(PREFSKEY_USERID))
                    _userID = PlayerPrefs.GetString(PREFSKEY_USERID);
                return _userID;
            }
            set {
                _userID = value;
                PlayerPrefs.SetString(PREFSKEY_USERID, _userID);
            }
        }
        public static string deviceID {
            get {
                // Retried on every read while empty. Outside iOS, NativeUtilities returns "Unity "
                // followed by the engine version.
                if(String.IsNullOrEmpty(_deviceID))
                    _deviceID = NativeUtilities.GetDeviceID();
                return _deviceID;
            }
        }
        public static string gameVersion {
            get { return _gameVersion; }
        }
        public static string platformID {
            get;
            set;
        }
        public static string gameID {
            get;
            set;
        }
        public static bool isDebugBuild {
            get;
            private set;
        }
        public static string gameToken {
            get {
                // Chosen by the debug flag set in InitializeMagic. Both tokens are null until that
                // call.
                return isDebugBuild ? _devToken : _prodToken;
            }
        }

        public static void InitializeMagic(string gameID, string userID, string devToken, string prodToken) {
            InitializeMagic(gameID, userID, devToken, prodToken, HiveManager.instance.bundleVersion, Debug.isDebugBuild);
        }
        public static void InitializeMagic(string gameID, string userID, string devToken, string prodToken, string gameVersion, bool isDebug) {
            Magic.gameID = gameID;
            Magic.userID = userID;
            _devToken = devToken;
            _prodToken = prodToken;
            _gameVersion = gameVersion;
            isDebugBuild = isDebug;
            // Appends without checking for duplicates, so each InitializeMagic call adds another
            // sdkvers[] entry to manifest requests.
            AddSDKVersion(SDK_VERSION);
            initialized = true;
        }

        public static void AddSDKVersion(string sdkver) {
            sdkVersions.Add(sdkver);
        }
   }
}
