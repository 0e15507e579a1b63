/*
 * Fetches, caches and serves a server-driven JSON configuration called the manifest. Initialize
 * restores the last saved copy from PlayerPrefs and a file under persistentDataPath, derives the
 * request URL, keys and expiry period, builds the HMAC and may start a check. CheckForUpdate runs
 * UpdateRoutine through the coroutine starter given to Initialize. UpdateRoutine sends a signed
 * GET, parses the reply in HandleResponse and saves it when it changed. On completion, the QA
 * user-type settings are refreshed and then listeners are notified, including the handler that
 * re-reads the URL and expiry. Game code reads values with GetValue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

using Jalnodor.Libraries.Nucleus;

using TinyJSON;

namespace Jalnodor.Libraries.Magic {
    public delegate void CheckInitiatedEventHandler(Manifest manifest);
	/// <summary>
	/// error is true when the request failed or the reply could not be handled. manifestChanged is
	/// true only when the server sent a new manifest.
	/// </summary>
	public delegate void CheckCompletedEventHandler(Manifest manifest, bool error, string errorReason, bool manifestChanged);

	[Serializable]
	public class Manifest {
        public enum UsertypeMethod {
            Override,
            Additive
        }

		public static bool VERBOSE = false;

		private const string DEFAULT_QA_MANIFEST_URL = "http://v5-api-staging.example/manifest/";
		private const string DEFAULT_PROD_MANIFEST_URL = "https://v5-api.gameserver.example/manifest/";

		private const string MANIFEST_QA_SIGNATURE_KEY = "YOUR_QA_SIGNATURE_KEY";
		private const string MANIFEST_QA_MCS_KEY = "YOUR_QA_MCS_KEY";

		private const string MANIFEST_PROD_SIGNATURE_KEY = "YOUR_PROD_SIGNATURE_KEY";
		private const string MANIFEST_PROD_MCS_KEY = "YOUR_PROD_MCS_KEY";

		/// <summary>
		/// Fixed value sent as mcs-timestamp. Its HMAC is the mcs-signature, so every request made
		/// with the same secret carries the same signature.
		/// </summary>
		private const string MANIFEST_TIMESTAMP = "1438276695";

		private const string TIMESTAMP_MF_KEY = "timestamp";
		private const string NEW_MANIFEST_MF_KEY = "new_manifest";
		private const string MANIFEST_MF_KEY = "manifest";
		private const string MANIFEST_HASH_MF_KEY = "manifest_hash";
        private const string USERTYPES_MF_KEY = "usertypes";
        private const string MID_MF_KEY = "mid";
		private const string PID_MF_KEY = "pid";
		private const string QA_MF_KEY = "qa";
        private const string QA_USERTYPES_KEY = "usertypes";
        private const string QA_USERTYPES_VALUES_KEY = "values";
        private const string QA_USERTYPES_METHOD_KEY = "method";
        private const string QA_USERTYPES_ALLOWOVERRIDE_KEY = "allowOverride";

		private const string MANIFEST_HASH_PREFS_KEY = "Jalnodor.Libraries.Magic.Manifest.Hash";
        private const string USERTYPES_PREFS_KEY = "Jalnodor.Libraries.Magic.Manifest.UserTypes";
		private const string LAST_CHECK_TIME_PREFS_KEY = "Jalnodor.Libraries.Magic.Manifest.timeOfLastCheck";
		private const string LAST_SERVER_TIME_PREFS_KEY = "Jalnodor.Libraries.Magic.Manifest.lastServerTimestamp";
		private const string MANIFEST_EXPIRY_PREFS_KEY = "Jalnodor.Libraries.Magic.Manifest.manifestExpiryTimestamp";
		private const string MANIFEST_SAVE_FILENAME = "Jalnodor.Libraries.Magic.Manifest";
		private const long MANIFEST_EXPIRY_PERIOD_DEFAULT = 7 * 24 * 60 * 60; // 1 week in seconds

		/// <summary>
		/// HMAC-SHA256 keyed with _secret. It is created in Initialize, so UpdateRoutine depends on
		/// Initialize having run.
		/// </summary>
		private static HMACSHA256 HASHER;

        [NonSerialized]
        private string _manifestURL;
        [NonSerialized]
        private string _secret;
        [NonSerialized]
        private string _mcsKey;

        [NonSerialized]
        private List<string> _userTypesQA = new List<string>();
        [NonSerialized]
        private List<string> _userTypes = new List<string>();
        /// <summary>
        /// Gates AddUserType, RemoveUserType and SetUserTypeMethod. It is refreshed from
        /// qa.usertypes.allowOverride and defaults to true.
        /// </summary>
        private bool _usertypesAllowOverride = true;

        [NonSerialized]
        private string _localManifestHash;
		[NonSerialized]
		private ProxyObject _localManifest;
        [NonSerialized]
        private UsertypeMethod _userTypesMethod;

		[NonSerialized]
		private bool _initialized;

		[NonSerialized]
		private bool _checkingForUpdate;

		[NonSerialized]
		private DateTime? _timeOfLastCheck;
		[NonSerialized]
		private DateTime? _lastServerTimestamp;
		/// <summary>
		/// Supplied to Initialize, and UpdateRoutine runs only through it. CheckForUpdate before
		/// Initialize invokes a null delegate and throws NullReferenceException.
		/// </summary>
		[NonSerialized]
		Func<System.Collections.IEnumerator, Coroutine> StartCoroutine;

		[NonSerialized]
		private DateTime manifestExpiryTime;
		[NonSerialized]
		private long MANIFEST_EXPIRY_PERIOD = MANIFEST_EXPIRY_PERIOD_DEFAULT;
		public bool autoCheckOnLaunch = true;
        private static Manifest _instance = null;
		#region Events
		public event CheckInitiatedEventHandler ManifestCheckInitiated;
		public event CheckCompletedEventHandler ManifestCheckCompleted;
		#endregion

        public static Manifest Instance {
            get { return _instance; }
        }
        public bool initialized {
			get { return _initialized; }
			private set { _initialized = value; }
		}
		public bool hasManifest {
			get { return (_localManifest != null); }
		}

		public bool checkingForUpdate {
			get { return _checkingForUpdate; }
			private set { _checkingForUpdate = value; }
		}
		public DateTime? timeOfLastCheck {
			get { return _timeOfLastCheck; }
			private set { _timeOfLastCheck = value; }
		}
		public DateTime? lastServerTimestamp {
			get { return _lastServerTimestamp; }
			private set { _lastServerTimestamp = value; }
		}
		/// <summary>
		/// Estimates server time as the last server timestamp plus the local time elapsed since
		/// that check. Example: the server said 10:02 at a check made at 10:00 UTC, and it is now
		/// 10:05 UTC, giving 10:07. Returns null if either value is missing, if the clock went
		/// backwards, or if either stored time lies more than one calendar year back.
		/// </summary>
		public DateTime? currentServerTimestamp {
			get {
				if(timeOfLastCheck != null && lastServerTimestamp != null) {
					TimeSpan sinceLastCheck = DateTime.UtcNow - timeOfLastCheck.Value;
					if(sinceLastCheck.TotalSeconds >= 0 && DateTime.UtcNow.Year - timeOfLastCheck.Value.Year <= 1 && DateTime.UtcNow.Year - lastServerTimestamp.Value.Year <= 1) {
						return lastServerTimestamp.Value.Add(sinceLastCheck);
					}
				}
				return null;
			}
		}

        /// <summary>
        /// Registers this object as the singleton behind Instance. A second instance throws, so
        /// this must run exactly once, before anything reads Instance.
        /// </summary>
        public void PreInitialize() {
            if (_instance != null) {
                throw new Exception("There is more then one instance of the Manifest in the project");
            }
            _instance = this;
        }
        public void Initialize(Func<System.Collections.IEnumerator, Coroutine> StartCoroutine) {
            this._userTypes = new List<string>();
			this.StartCoroutine = StartCoroutine;
			// Restores saved times, expiry and manifest before anything reads values from them.
			LoadManifest();
            UpdateUsertypesValuesFromManifest(this, false, null, false);
			UpdateValuesFromManifest(this, false, null, false);
			// Built only after UpdateValuesFromManifest has set _secret. Reordering these calls
			// would leave _secret null, and Encoding.GetBytes would throw ArgumentNullException.
			HASHER = new HMACSHA256(Encoding.ASCII.GetBytes(_secret));
			// Subscribed only after the direct call above, so it refreshes the URL and expiry on
			// each later completed check.
			ManifestCheckCompleted += UpdateValuesFromManifest;

			initialized = true;

			if(ShouldAutoCheckOnLaunch()) {
				CheckForUpdate();
			}
		}
		/// <summary>
		/// Drops only the hash. The in-memory manifest stays usable and the next request omits
		/// saved_hash. On the next launch, LoadManifest skips the saved file because the hash key
		/// is gone.
		/// </summary>
		public void InvalidateManifest() {
			_localManifestHash = null;
			PlayerPrefs.DeleteKey(MANIFEST_HASH_PREFS_KEY);
		}
		/// <summary>
		/// Treats keys as a path into the manifest, e.g. GetValue(600L, "manifest",
		/// "expiryPeriod"). Passing no keys converts the whole manifest. With no manifest, or when
		/// lookup or conversion throws, defaultValue is returned.
		/// </summary>
		public T GetValue<T>(T defaultValue, params string[] keys) {
			T value = defaultValue;
			try {
				if(hasManifest) {
					if(keys == null || keys.Length == 0) {
						value = ((Variant)_localManifest).Make<T>();
					}
					else {
						value = _localManifest.GetValueForKeys(keys).Make<T>();
					}
				}
			}
			catch(Exception) {
				value = defaultValue;
			}
			return value;
		}

		public void CheckForUpdate() {
			// Keeps one check in flight. Calls made while UpdateRoutine runs are ignored and raise
			// no event.
			if(!checkingForUpdate) {
				checkingForUpdate = true;
				NotifyListenersCheckInitiated();
				StartCoroutine(UpdateRoutine());
			}
		}
		System.Collections.IEnumerator UpdateRoutine() {
			string url = RequestURL();
			// The HMAC yields 32 bytes, which are sent as 64 lowercase hex characters.
			byte[] timeStamp = HASHER.ComputeHash(Encoding.ASCII.GetBytes(MANIFEST_TIMESTAMP));
			string timestampHash = BytesToHex(timeStamp, false);
			Dictionary<string, string> headers = new Dictionary<string, string> {
				{ "mcs-key", _mcsKey },
				{ "mcs-signature", timestampHash },
				{ "mcs-build-id", Magic.gameVersion },
				{ "mcs-timestamp", MANIFEST_TIMESTAMP },
				{ "mcs-install-id", "1" }
			};

			if(VERBOSE) {
				Dictionary<string, string> loggedHeaders = new Dictionary<string, string>(headers);
				loggedHeaders["mcs-key"] = "***";
				loggedHeaders["mcs-signature"] = "***";
				string header_str = JSON.Dump(loggedHeaders, EncoderOptions.PrettyPrint);
				Debug.Log("UpdateRoutine() - Request:\nurl: " + url + "\nheaders " + header_str + "\n");
			}

			WWW www = new WWW(url, null, headers);
			bool success = false;
			string errorReason = "";
			bool manifestChanged = false;
			if(www != null) {
				yield return www;
				// In this routine, success is true when something failed. It is passed on as the
				// error argument of ManifestCheckCompleted.
				if(www != null && !String.IsNullOrEmpty(www.error)) {
					success = true;
					errorReason = www.error;
					Debug.LogError("Magic.Manifest:: Unable to GET manifest update: " + errorReason + "\n" + url);
				}
				else {
					string text = www.text.Trim();
					if (VERBOSE) 
						Debug.Log("Manifest response: " + text);
					bool handled = HandleResponse(text, out manifestChanged, out errorReason);
					// Set once any reply arrives, even one that fails to parse. It reaches
					// PlayerPrefs only through SaveManifest, which runs here only when the
					// manifest changed.
					timeOfLastCheck = DateTime.UtcNow;
					if(handled) {
						if(manifestChanged) {
							SaveManifest();
						}
					}
					else {
						Debug.LogError("Magic.Manifest:: Unable to handle response: " + errorReason + "\n" + text);
						success = true;
					}
				}
			}
			else {
				success = true;
				errorReason = "www object failed to create.";
			}

			checkingForUpdate = false;

			NotifyListenersCheckCompleted(success, errorReason, manifestChanged);

			// The expiry moves one period forward only after an error-free check. A failed check
			// keeps the old expiry, so a later launch can still auto-check.
			if(!success) {
				UpdateManifestExpiry();
			}
		}
		bool HandleResponse(string response, out bool newManifest, out string errorReason) {
			bool success = true;
			newManifest = false;
			errorReason = "";
			ProxyObject root = null;
			if(!String.IsNullOrEmpty(response)) {
				root = JSON.Load(response) as ProxyObject;
			}

			if(root == null) {
				success = false;
				newManifest = false;

				errorReason = "Invalid JSON response.";
			}
			else if(!root.ContainsKey(TIMESTAMP_MF_KEY) || !root.ContainsKey(NEW_MANIFEST_MF_KEY) || (root[NEW_MANIFEST_MF_KEY] && (!root.ContainsKey(MANIFEST_MF_KEY) || !root.ContainsKey(MANIFEST_HASH_MF_KEY)))) {
				success = false;

				errorReason = "Missing required keys in JSON response.";
			}
			else {
				lastServerTimestamp = ((long) root[TIMESTAMP_MF_KEY]).FromUTCUnixTimestamp();
				newManifest = root[NEW_MANIFEST_MF_KEY];
				if(newManifest) {
					_localManifestHash = root[MANIFEST_HASH_MF_KEY];
					// If manifest is not a JSON object, the cast yields null and hasManifest
					// becomes false.
					_localManifest = root[MANIFEST_MF_KEY] as ProxyObject;
				}
				if(root.ContainsKey(PID_MF_KEY)) {
					string pid = root[PID_MF_KEY];
					if(!String.IsNullOrEmpty(pid)) {
						// Only a non-empty pid replaces Magic.platformID. A missing or empty pid
						// keeps the current value.
						Magic.platformID = pid;
					}
				}

                if (root.ContainsKey(USERTYPES_MF_KEY)) {
					List<string> usertypes = root[USERTYPES_MF_KEY].Make<List<string>>();
                    if (usertypes != null && usertypes.Count > 0) {
                        _userTypes = usertypes;
                    }
                }
			}

			return success;
		}
		string RequestURL() {
			// Example: with one SDK entry, saved hash abc and user ID 42, the URL is
			// <base><token>/<version>?sdkvers[]=<escaped entry>&saved_hash=abc&userID=42. Token
			// and version come from Magic, so InitializeMagic must have run.
			string url = _manifestURL + Magic.gameToken + "/" + Magic.gameVersion + "?";
            bool first = true;
            foreach(string sdk in Magic.sdkVersions) {
                url += (first ? String.Empty : "&") + "sdkvers[]=" + WWW.EscapeURL(sdk);
                first = false;
            }

			if(!String.IsNullOrEmpty(_localManifestHash))
				url += "&saved_hash=" + _localManifestHash;

			if(!String.IsNullOrEmpty(Magic.userID))
				url += "&userID=" + Magic.userID;

            // Sent only when QA user types exist, e.g. &usertype[]=a&usertype[]=b&method=Additive.
            if (_userTypesQA != null && _userTypesQA.Count > 0) {
                foreach (string ut in _userTypesQA) {
                    url += "&usertype[]=" + ut;
                }
                url += "&method=" + _userTypesMethod.ToString();
            }

			return url;
		}
		string BytesToHex(byte[] bytes, bool upperCase) {
			StringBuilder sb = new StringBuilder(bytes.Length * 2);
			foreach(byte b in bytes) {
				sb.Append(b.ToString(upperCase ? "X2" : "x2"));
			}
			return sb.ToString();
		}

		#region PLAYERPREFS
		void LoadManifest() {
			string manifest_hash = null;
			ProxyObject manifest = null;

			if(PlayerPrefs.HasKey(LAST_CHECK_TIME_PREFS_KEY)) {
				// Times are stored as DateTime.ToBinary strings, which FromBinary turns back into
				// the same DateTime, kind included.
				timeOfLastCheck = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(LAST_CHECK_TIME_PREFS_KEY)));
			}
			if(PlayerPrefs.HasKey(LAST_SERVER_TIME_PREFS_KEY)) {
				lastServerTimestamp = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(LAST_SERVER_TIME_PREFS_KEY)));
			}
			if(PlayerPrefs.HasKey(MANIFEST_EXPIRY_PREFS_KEY)) {
				manifestExpiryTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(MANIFEST_EXPIRY_PREFS_KEY)));
			}
			else {
				// On first launch no expiry is stored, so one is started from now using the
				// current period.
				UpdateManifestExpiry();
			}
			// The file is read only when a hash was saved. Read failures are logged and leave the
			// manifest unloaded, and the hash is adopted only with a parsed manifest.
			if(PlayerPrefs.HasKey(MANIFEST_HASH_PREFS_KEY)) {
				manifest_hash = PlayerPrefs.GetString(MANIFEST_HASH_PREFS_KEY);
				string manifest_text = null;
				try {
					using (FileStream stream = File.OpenRead(Application.persistentDataPath + "/" + MANIFEST_SAVE_FILENAME))
						using (StreamReader reader = new StreamReader(stream))
							manifest_text = reader.ReadToEnd();
				}
				catch(Exception ex) {
					Debug.LogException(ex);
				}
				if (!String.IsNullOrEmpty(manifest_text)) {
					manifest = JSON.Load(manifest_text) as ProxyObject;
				}
			}
			if(manifest != null) {
				_localManifestHash = manifest_hash;
				_localManifest = manifest;
			}
		}
		/// <summary>
		/// Runs only after a changed manifest. File.Create overwrites the previous file.
		/// </summary>
		void SaveManifest() {
			if(timeOfLastCheck != null)
				PlayerPrefs.SetString(LAST_CHECK_TIME_PREFS_KEY, timeOfLastCheck.Value.ToBinary().ToString());
			if(lastServerTimestamp != null)
				PlayerPrefs.SetString(LAST_SERVER_TIME_PREFS_KEY, lastServerTimestamp.Value.ToBinary().ToString());
			PlayerPrefs.SetString(MANIFEST_HASH_PREFS_KEY, _localManifestHash);
			if(_localManifest != null) {
				string manifest_text = JSON.DumpVariant(_localManifest);
				using (FileStream stream = File.Create(Application.persistentDataPath + "/" + MANIFEST_SAVE_FILENAME))
					using (StreamWriter writer = new StreamWriter(stream))
						writer.WriteLine(manifest_text);
			}
		}
		void UpdateManifestExpiry() {
			// Uses local time. Example: the default period of 604800 seconds sets the expiry one
			// week from now.
			manifestExpiryTime = DateTime.Now.AddSeconds(MANIFEST_EXPIRY_PERIOD);
			PlayerPrefs.SetString(MANIFEST_EXPIRY_PREFS_KEY, manifestExpiryTime.ToBinary().ToString());
		}
		bool ShouldAutoCheckOnLaunch() {
			// Compares local times, matching UpdateManifestExpiry. autoCheckOnLaunch alone forces
			// a check on every Initialize.
			return (autoCheckOnLaunch || DateTime.Compare(DateTime.Now, manifestExpiryTime) >= 0);
		}
		#endregion PLAYERPREFS

		#region Events
		void NotifyListenersCheckInitiated() {
			if(ManifestCheckInitiated != null)
				ManifestCheckInitiated(this);
		}
		void NotifyListenersCheckCompleted(bool error, string errorReason, bool manifestChanged) {
            // User types are refreshed before listeners run, even after an error, so handlers see
            // the current QA settings.
            UpdateUsertypesValuesFromManifest(this, error, errorReason, manifestChanged);
            if (ManifestCheckCompleted != null)
				ManifestCheckCompleted(this, error, errorReason, manifestChanged);
		}

		void UpdateValuesFromManifest(Manifest manifest, bool error, string errorReason, bool manifestChanged) {
			if(!error) {
				_manifestURL = manifest.GetValue(Magic.isDebugBuild ? DEFAULT_QA_MANIFEST_URL : DEFAULT_PROD_MANIFEST_URL, MANIFEST_MF_KEY, "url");
				// Only the two built-in URLs are accepted. Any other value from manifest.url is
				// logged and replaced by the default for the current build type.
				if(_manifestURL != DEFAULT_QA_MANIFEST_URL && _manifestURL != DEFAULT_PROD_MANIFEST_URL) {
					Debug.LogError("Magic.Manifest:: Failed to set manifest URL to: " + _manifestURL);
					_manifestURL = Magic.isDebugBuild ? DEFAULT_QA_MANIFEST_URL : DEFAULT_PROD_MANIFEST_URL;
				}
				// A missing or unconvertible expiryPeriod falls back to 604800 seconds (7 × 24 ×
				// 60 × 60).
				MANIFEST_EXPIRY_PERIOD = manifest.GetValue(MANIFEST_EXPIRY_PERIOD_DEFAULT, MANIFEST_MF_KEY, "expiryPeriod");

				_secret = Magic.isDebugBuild ? MANIFEST_QA_SIGNATURE_KEY : MANIFEST_PROD_SIGNATURE_KEY;
				_mcsKey = Magic.isDebugBuild ? MANIFEST_QA_MCS_KEY : MANIFEST_PROD_MCS_KEY;
			}
		}
		#endregion



        public IList<string> userTypesQA {
            // AsReadOnly wraps the current list. After the list is replaced, a wrapper obtained
            // earlier still shows the old list.
            get { return _userTypesQA.AsReadOnly(); }
        }
        public IList<string> userTypes {
            get { return _userTypes.AsReadOnly(); }
        }
        void UpdateUsertypesValuesFromManifest(Manifest manifest, bool error, string errorReason, bool manifestChanged) {
            // Starts empty, so local AddUserType edits are lost on each completed check unless the
            // manifest supplies qa.usertypes.values.
            _userTypesQA.Clear();

            List<string> tempUsertypes = manifest.GetValue<List<string>>(null, QA_MF_KEY, QA_USERTYPES_KEY, QA_USERTYPES_VALUES_KEY);
            if(tempUsertypes != null) {
                _userTypesQA = tempUsertypes;
            }

            _userTypesMethod = manifest.GetValue(UsertypeMethod.Override, QA_MF_KEY, QA_USERTYPES_KEY, QA_USERTYPES_METHOD_KEY);
            // Any value not named in UsertypeMethod falls back to Override.
            if (!Enum.IsDefined(typeof(UsertypeMethod), _userTypesMethod)) {
                _userTypesMethod = UsertypeMethod.Override;
            }

            _usertypesAllowOverride = manifest.GetValue(true, QA_MF_KEY, QA_USERTYPES_KEY, QA_USERTYPES_ALLOWOVERRIDE_KEY);
        }


        /// <summary>
        /// Returns false without change when overrides are disallowed. A duplicate is skipped but
        /// still returns true. The change takes effect in the next request's usertype[] list.
        /// </summary>
        public bool AddUserType(string ut) {
            bool result = true;
            if (_usertypesAllowOverride) {
                if (!_userTypesQA.Contains(ut))
                    _userTypesQA.Add(ut);
            } else {
                result = false;
            }
            return result;
        }
        public bool RemoveUserType(string ut) {
            bool result = true;
            if (_usertypesAllowOverride) {
                _userTypesQA.Remove(ut);
            } else {
                result = false;
            }
            return result;
        }


        public UsertypeMethod usertypeMethod {
            get { return _userTypesMethod; }
        }
        public bool SetUserTypeMethod(UsertypeMethod type) {
            bool result = true;
            if (_usertypesAllowOverride) {
                _userTypesMethod = type;
            } else {
                result = false;
            }
            return result;
        }
    }
}
