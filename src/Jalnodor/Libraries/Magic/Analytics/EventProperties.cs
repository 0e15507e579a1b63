/*
 * Builds analytics event payloads from a mix of shared static session state and per-event values.
 * InitializeProperties reads the country code, time in game and server-to-device time difference,
 * storing whole seconds in PlayerPrefs, and starts a new session ID. UpdateTimeSpans then advances
 * the counters each time it is called. CreateEvent takes a snapshot of this state into a new
 * instance, together with platform, device, game and user identifiers from Magic and Manifest,
 * plus the event's name, categories and value. GetUserData returns the user-level subset of the
 * fields, and ToString dumps the instance as JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Jalnodor.Libraries.Nucleus;
using TinyJSON;
using Jalnodor.Libraries.Magic;


namespace Jalnodor.Libraries.Magic.Analytics
{
    public class EventProperties
    {
        /// <summary>
        /// PlayerPrefs keys whose values are stored as whole seconds in ints.
        /// </summary>
        public const string PREFSKEY_FIRSTLAUNCH = "Jalnodor.Libraries.Magic.Analytics.FirstLaunch";
        public const string PREFSKEY_TIME_IN_GAME = "Jalnodor.Libraries.Magic.Analytics.TimeInGame";
        public const string PREFSKEY_SESSION_LENGTH = "Jalnodor.Libraries.Magic.Analytics.SessionLength";
        public const string PREFSKEY_TIME_DIFF = "Jalnodor.Libraries.Magic.Analytics.TimeDiff";

        /// <summary>
        /// Static state shared by all events. CreateEvent copies the current values into fields, so
        /// later assignments here do not change events already created. sessionID and countyCode
        /// stay null until InitializeProperties runs.
        /// </summary>
        public static string countyCode;
        public static string abGroup;
        public static string sessionID;
        public static TimeSpan sessionLength;
        public static TimeSpan timeInGame;
        private static TimeSpan serverToDeviceTimeDifference;

        /// <summary>
        /// Filled by CreateEvent. GetUserData uses these field names as its dictionary keys.
        /// </summary>
        private string mid;
        private string api;
        private string pid;
        private string did;
        private string os;
        private string d;
        private string a;
        private string ver;
        private string c;
        private string lg;
        private string ab;
        private string uid;
        private string sid;
        private string tz;
        private string ts;
        private string tig;
        private string n;
        private string st1;
        private string st2;
        private string st3;
        private string v;
        private string[] ut;
        private string[] cp;

        public EventProperties()
        {
        }

        public string JalnodorID
        {
            get { return mid; }
            set { mid = value; }
        }

        public string Name
        {
            get { return n; }
        }

        /// <summary>
        /// cp is set only here, and GetUserData does not include it.
        /// </summary>
        public void setCustomParameters(string[] p)
        {
            cp = p;
        }

        public string Timestamp
        {
            get { return ts; }
            set { ts = value; }
        }

        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder("[EventProperties: ");
            builder.Append(JSON.Dump(this, (EncoderOptions)60));
            builder.Append("]");
            return builder.ToString();
        }

        /// <summary>
        /// Returns only the identity fields; ts, tig, n, st1 to st3, v and cp are left out. ut is
        /// null when the manifest had no user types.
        /// </summary>
        public Dictionary<string, object> GetUserData()
        {
            Dictionary<string, object> userData = new Dictionary<string, object>();
            userData.Add("mid", mid);
            userData.Add("api", api);
            userData.Add("pid", pid);
            userData.Add("did", did);
            userData.Add("os", os);
            userData.Add("d", d);
            userData.Add("a", a);
            userData.Add("ver", ver);
            userData.Add("c", c);
            userData.Add("lg", lg);
            userData.Add("ab", ab);
            userData.Add("uid", uid);
            userData.Add("sid", sid);
            userData.Add("tz", tz);
            userData.Add("ut", ut);
            return userData;
        }

        public static EventProperties CreateEvent(string name, string cat, string subcat, string subsubcat, string value)
        {
            EventProperties properties = new EventProperties();
            properties.mid = Magic.jalnodorID;
            properties.api = "3.0.0.0";
            properties.pid = getCurrentPlatformID();
            properties.did = Magic.deviceID;
            properties.os = getDeviceOS();
            properties.d = getDeviceString();
            properties.a = Magic.gameID;
            properties.ver = getGameVersion();
            properties.c = countyCode;
            properties.lg = getLanguage();
            properties.ab = abGroup;
            properties.uid = Magic.userID;
            properties.sid = sessionID;
            properties.tz = getTimeZone();
            properties.ts = getTimestamp();
            // Time in game is truncated to whole seconds, so 125.9 seconds is sent as "125".
            properties.tig = getTimeInGame();
            properties.n = name;
            properties.st1 = cat;
            properties.st2 = subcat;
            properties.st3 = subsubcat;
            properties.v = value;

            // The user types are copied into a new array, so later changes to the manifest list do
            // not alter this event. A null list leaves ut null.
            IList<string> userTypes = Manifest.Instance.userTypes;
            if (userTypes != null)
            {
                properties.ut = new string[userTypes.Count];
                for (int i = 0; i < userTypes.Count; i++)
                {
                    properties.ut[i] = userTypes[i];
                }
            }
            return properties;
        }

        /// <summary>
        /// Starts a new session. Each call makes a fresh GUID session ID and zeroes the in-memory
        /// session length. The stored session length key is not read back. Time in game and the
        /// time difference fall back to zero when their keys are missing.
        /// </summary>
        public static void InitializeProperties()
        {
            countyCode = NativeUtilities.GetCounrtyCode();
            sessionLength = TimeSpan.Zero;

            if (PlayerPrefs.HasKey(PREFSKEY_TIME_IN_GAME))
            {
                timeInGame = TimeSpan.FromSeconds(PlayerPrefs.GetInt(PREFSKEY_TIME_IN_GAME));
            }
            else
            {
                timeInGame = TimeSpan.Zero;
            }

            sessionID = Guid.NewGuid().ToString();

            if (PlayerPrefs.HasKey(PREFSKEY_TIME_DIFF))
            {
                serverToDeviceTimeDifference = TimeSpan.FromSeconds(PlayerPrefs.GetInt(PREFSKEY_TIME_DIFF));
            }
            else
            {
                serverToDeviceTimeDifference = TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Adds the current frame's Time.deltaTime to the counters. Session length only advances
        /// while its PlayerPrefs key exists: ResetSessionLength creates the key and
        /// DeleteSessionLength removes it. Time in game is written on every call. The in-memory
        /// values keep fractions of a second, but the stored ints drop them.
        /// </summary>
        public static void UpdateTimeSpans()
        {
            TimeSpan delta = TimeSpan.FromSeconds(Time.deltaTime);

            if (PlayerPrefs.HasKey(PREFSKEY_SESSION_LENGTH))
            {
                sessionLength = sessionLength.Add(delta);
                PlayerPrefs.SetInt(PREFSKEY_SESSION_LENGTH, (int)sessionLength.TotalSeconds);
            }

            timeInGame = timeInGame.Add(delta);
            PlayerPrefs.SetInt(PREFSKEY_TIME_IN_GAME, (int)timeInGame.TotalSeconds);
        }

        public static void ResetSessionLength()
        {
            sessionLength = TimeSpan.Zero;
            PlayerPrefs.SetInt(PREFSKEY_SESSION_LENGTH, (int)sessionLength.TotalSeconds);
        }

        public static void DeleteSessionLength()
        {
            PlayerPrefs.DeleteKey(PREFSKEY_SESSION_LENGTH);
        }

        /// <summary>
        /// The difference is stored as whole seconds. A difference of 2.7 seconds keeps its
        /// fraction until the next InitializeProperties, which reads back 2.
        /// </summary>
        public static void setTimeDifference(TimeSpan newDiff)
        {
            serverToDeviceTimeDifference = newDiff;
            PlayerPrefs.SetInt(PREFSKEY_TIME_DIFF, (int)serverToDeviceTimeDifference.TotalSeconds);
        }

        public static TimeSpan getTimeDifference()
        {
            return serverToDeviceTimeDifference;
        }

        /// <summary>
        /// On iOS the ID is "100" in a simulator and "0" otherwise. On Android it is "101" in a
        /// simulator and Magic.platformID otherwise. Every other platform gets "99".
        /// </summary>
        private static string getCurrentPlatformID()
        {
            string platformID = 99.ToString();

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (NativeUtilities.IsSimulator())
                {
                    platformID = 100.ToString();
                }
                else
                {
                    platformID = 0.ToString();
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (NativeUtilities.IsSimulator())
                {
                    platformID = 101.ToString();
                }
                else
                {
                    platformID = Magic.platformID;
                }
            }
            return platformID;
        }

        private static string getDeviceOS()
        {
            return SystemInfo.operatingSystem;
        }

        private static string getDeviceString()
        {
            return SystemInfo.deviceModel;
        }

        private static string getGameVersion()
        {
            return Magic.gameVersion;
        }

        private static string getCountryCode()
        {
            return countyCode;
        }

        private static string getLanguage()
        {
            return Application.systemLanguage.ToString();
        }

        private static string getSessionLength()
        {
            return ((int)sessionLength.TotalSeconds).ToString();
        }

        private static string getTimeInGame()
        {
            return ((int)timeInGame.TotalSeconds).ToString();
        }

        private static string getTimeZone()
        {
            // The "zzz" format gives the local UTC offset, such as "+02:00".
            return DateTime.Now.ToString("zzz");
        }

        private static string getTimestamp()
        {
            // The stored server-to-device difference is added to device UTC time before the Unix
            // conversion. With a difference of 30 seconds, the timestamp is 30 more than the
            // device clock alone would give.
            return DateTimeEx.ToUTCUnixTimestamp(DateTime.UtcNow.Add(serverToDeviceTimeDifference)).ToString();
        }
    }
}
