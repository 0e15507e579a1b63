/*****************************************************************************
* 
* 
*      MAGIC ANALYTICS
*      |-AnalyticsAPI.cs    
* 
* 
*      +What it does
*      Provides an interface to send game events and responds to Unity 
*      callbacks to track app life cycle events. Also sends session start, session end 
*      and first launch events.
  
  
*      +Implementation
      
*      Sets up its public interface for the AnalyticsAPI singleton instance to be 
*      accesed in the game with AnalyticsAPI.Instance.

*      Call the public functions from the game with AnalyticsAPI.Instance.SendAnalyticsEvent(...). Refer to the function
*      comments below for proper usage.

******************************************************************************/

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Jalnodor.Libraries.Nucleus;

namespace Jalnodor.Libraries.Magic.Analytics {

	[Serializable]
	public class AnalyticsAPI : IAnalyticsTracker
	{
		/// <summary>
		/// Stamped into the saved queue version key by SaveQueueNow; LoadQueue only reloads saves
		/// at or above its breaking-change version.
		/// </summary>
		public const string MAGIC_ANALYTICS_VERSION = "3.0.0.0";
		public const string SDK_VERSION = "MagicAnalytics::" + MAGIC_ANALYTICS_VERSION;
		private const int MAX_CUSTOM_PARAMETERS = 10;

		#region Initialization

		[NonSerialized]
		EventManager _eventManager;
		[SerializeField]
		private string _flurryAppKey;
		[SerializeField]
		private bool _logEvents;
		[SerializeField]
		private bool _canSendEvents = true;
		/// <summary>
		/// Static, so it survives across pauses within one process; only the first un-pause after
		/// PreInitialize reports a LAUNCH session.
		/// </summary>
		static bool _freshLaunch = true;

		public bool canSendEvents
		{
			get
			{
				// Before PreInitialize creates the manager, reads and writes go to the serialized
				// field so the setting can be applied later.
				return (_eventManager == null) ? _canSendEvents : _eventManager.canSendEvents;
			}
			set
			{
				_canSendEvents = value;
				if (_eventManager != null)
				{
					_eventManager.canSendEvents = value;
				}
			}
		}

		private static AnalyticsAPI _instance;
		public static AnalyticsAPI Instance { get { return _instance; } }

		[NonSerialized]
		bool _initialized;
		public bool initialized { get { return _initialized; } private set { _initialized = value; } }

		/// <summary>
		/// Must run before Initialize and only once per process; a second instance throws rather
		/// than replacing the singleton.
		/// </summary>
		public void PreInitialize()
		{
			if (AnalyticsAPI._instance != null)
			{
				throw new Exception("There is more then one instance of the AnalyticsAPI in the project");
			}
			AnalyticsAPI._instance = this;
			// The EventManager constructor loads the saved queue, so pending events from earlier
			// runs exist before anything can be sent.
			_eventManager = new EventManager();
			_eventManager.canSendEvents = _canSendEvents;
			AnalyticsAPI._freshLaunch = true;
			Magic.AddSDKVersion(SDK_VERSION);
		}

		public void Initialize(Func<IEnumerator, Coroutine> coroutine)
		{
			// Grab settings from manifest for all the values we can
			_flurryAppKey = Manifest.Instance.GetValue<string>(_flurryAppKey, new[] {"analytics", "flurryAppKey"});
			_logEvents = Manifest.Instance.GetValue<bool>(_logEvents, new[] {"analytics", "logEvents"});
			// Goes through the property so the manifest value also reaches the event manager.
			canSendEvents = Manifest.Instance.GetValue<bool>(_canSendEvents, new[] {"analytics", "canSendEvents"});

			if (_logEvents && !Debug.isDebugBuild)
			{
				Debug.LogWarning("Analytics Event Logging is ON in a non-development build!");
			}

			// Flurry Setup
			if (!String.IsNullOrEmpty(_flurryAppKey))
			{
				FlurryUtilities.InitializeFlurry(_flurryAppKey);
			}

			// Event Manager Setup
			_eventManager.Initialize(coroutine, _logEvents);
			// Because of the new EventManager system, we are guaranteed that the user cannot call
			// SendEvents before we have loaded up saved data.  Therefore we can safely set
			// Magic.analytics during initialization
			Magic.analytics = AnalyticsAPI._instance;

			// Check to see if last session ended incorrectly
			TimeSpan prevSessionLength = TimeSpan.Zero;

			// A stored session length means the last session's end was never reported, for example
			// when the app was killed.
			if (PlayerPrefs.HasKey("Jalnodor.Libraries.Magic.Analytics.SessionLength"))
			{
				prevSessionLength = TimeSpan.FromSeconds(PlayerPrefs.GetInt("Jalnodor.Libraries.Magic.Analytics.SessionLength"));
			}

			// Initialize last log props, to be sure no changes we make in sending the first launch and session events happen after the session is over.
			EventProperties.InitializeProperties();

			// Reported before the first-launch and session-start events, so the old session ends
			// ahead of the new one in the queue.
			if (prevSessionLength != TimeSpan.Zero)
			{
				SendSessionEndEvent(prevSessionLength);
			}

			// Check to see if this is our first run
			if (!PlayerPrefs.HasKey("Jalnodor.Libraries.Magic.Analytics.FirstLaunch"))
			{
				// The first-launch key is written before the event is queued, so a crash later in
				// this run will not send it twice.
				SendFirstLaunchEvent();
			}

			initialized = true;
			// Treated as a resume so the launch session start is sent through the same path as
			// later resumes.
			OnApplicationPause(false);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Sets the AB group.
		/// </summary>
		/// <param name="groupID">Group ID.</param>
		public void SetABGroup(int groupID)
		{
			EventProperties.abGroup = groupID.ToString();
		}

		/// <summary>
		/// Sends an analytics event.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="category">a type of event e.g. "boss".</param>
		/// <param name="subcategory1">An additional event specifier e.g. "mission49"</param>
		/// <param name="subcategory2">An additional event specifier e.g. "open".</param>
		/// <param name="value">An additional event specifier e.g. a number.</param>
		/// <param name="customParameters">Additional parameters to be included in the event.  Format: param1, value1, param2, value2.  Max 5 params (10 entries).</param>
		public void SendAnalyticsEvent(string eventName, string category, string subcategory1, string subcategory2, string value, params string[] customParameters)
		{
			if (Debug.isDebugBuild)
			{
				if (eventName == "iap")
				{
					Debug.LogError("Magic.Analytics: IAP_SUCCESS events must use the AnalyticsAPI.SendPurchaseEvent(...) method instead!");
				}
			}

			EventProperties eventProps = EventProperties.CreateEvent(eventName, category, subcategory1, subcategory2, value);
			if (customParameters != null && customParameters.Length > 0)
			{
				// The check runs only in debug builds; release builds pass the full array through
				// without warning.
				if (Debug.isDebugBuild && customParameters.Length > MAX_CUSTOM_PARAMETERS)
				{
					Debug.LogError("Magic.Analytics: Too many custom parameters sent on " + eventName + " event!  Some might be lost");
				}
				eventProps.setCustomParameters(customParameters);
			}
			_eventManager.AddEvent(eventProps, EventFlags.NORMAL);
		}

		/// <summary>
		/// Sends a purchase event.
		/// </summary>
		/// <param name="productID">Product ID.</param>
		/// <param name="usdPrice">The US dollar price value.</param>
		/// <param name="transactionTimeInMillis">Transaction time in millis.</param>
		/// <param name="transactionID">Transaction ID.</param>
		/// <param name="customParameters">Additional parameters to be included in the event.  Format: param1, value1, param2, value2.  Max 5 params (10 entries).</param>
		public void SendPurchaseEvent(string productID, float usdPrice, string transactionTimeInMillis, string transactionID, params string[] customParameters)
		{
			if (string.IsNullOrEmpty(transactionID))
			{
				Debug.LogWarning("Magic.Analytics: Purchase event transactionID is invalid.");
			}

			// Price is sent as the event value via float.ToString, which follows the current
			// culture's number format.
			EventProperties eventProps = EventProperties.CreateEvent("iap", productID, null, null, usdPrice.ToString());
			// Custom parameters are shifted by two so the purchase time and transaction ID always
			// take slots 0 and 1. Example: 4 custom entries give an array of 6.
			int startingCustPropInd = (customParameters == null) ? 0 : customParameters.Length;
			string[] allParams = new string[startingCustPropInd + 2];
			// purchase time in milliseconds
			allParams[0] = transactionTimeInMillis;
			// transaction ID
			allParams[1] = transactionID;
			for (int i = 2; i < allParams.Length; i++)
			{
				allParams[i] = customParameters[i - 2];
			}
			eventProps.setCustomParameters(allParams);
			// Critical, so a full queue drops ordinary events before purchases.
			_eventManager.AddEvent(eventProps, EventFlags.CRITICAL);
		}

		/// <summary>
		/// Sends the facebook user info event. 
		/// </summary>
		/// <param name="fbid">The user's Facebook ID</param>
		/// <param name="customParameters">Additional parameters to be included in the event.  Format: param1, value1, param2, value2.  Max 5 params (10 entries).</param>
		public void SendFacebookUserInfoEvent(string fbid, params string[] customParameters)
		{
			SendAnalyticsEvent("fbuser", null, null, null, fbid, customParameters);
		}

		#endregion
		#region Coroutine Methods

		public void OnApplicationPause(bool pauseStatus)
		{
			if (_initialized)
			{
				if (pauseStatus)
				{
					SendSessionEndEvent();
				}
				else
				{
					//If we quit the app, iOS will send us a pause event.  So when we come out of suspended, but was not quit, we should send the delayed data for last session
					// Check to see if last session ended incorrectly
					if (PlayerPrefs.HasKey("Jalnodor.Libraries.Magic.Analytics.SessionLength"))
					{
						TimeSpan prevSessionLength = TimeSpan.FromSeconds(PlayerPrefs.GetInt("Jalnodor.Libraries.Magic.Analytics.SessionLength"));
						if (prevSessionLength != TimeSpan.Zero)
						{
							SendSessionEndEvent(prevSessionLength);
						}
					}

					// Only the first resume after PreInitialize passes true and becomes LAUNCH;
					// every later one is RESUME.
					SendSessionStartEvent(_freshLaunch);

					//set the fresh launch to false
					_freshLaunch = false;
				}
			}
		}

		#endregion
		#region Unity Life Cycle Callbacks

		public void OnApplicationQuit()
		{
			if (_initialized)
			{
				SendSessionEndEvent();
				// Quit may give no later frame, so the queue is saved now instead of waiting for
				// LateUpdate.
				_eventManager.SaveQueueNow();
			}
		}

		public void Update()
		{
			if (_initialized)
			{
				// Session time is advanced before the manager runs, so any event flushed this
				// frame sees the current length.
				EventProperties.UpdateTimeSpans();
				_eventManager.Update();
			}
		}

		public void LateUpdate()
		{
			if (_initialized)
			{
				_eventManager.LateUpdate();
			}
		}

		#endregion

		#region Private Methods

		private void SendFirstLaunchEvent()
		{
			PlayerPrefs.SetString("Jalnodor.Libraries.Magic.Analytics.FirstLaunch", "firstlaunch");
			PlayerPrefs.Save();
			EventProperties fl = EventProperties.CreateEvent("fl", null, null, null, null);
			_eventManager.AddEvent(fl, EventFlags.CRITICAL);
			// A break marker follows, so the first-launch event goes in its own request and its
			// response can return the ID.
			_eventManager.FlushEvents(true);
		}
		private void SendSessionStartEvent(bool launch)
		{
			string subcat = "LAUNCH";
			if (!launch)
			{
				subcat = "RESUME";
			}
			// Resets the session clock so the end event measures from this start.
			EventProperties.ResetSessionLength();
			EventProperties sess = EventProperties.CreateEvent("sess", subcat, null, null, null);
			_eventManager.AddEvent(sess, EventFlags.NORMAL);

			_eventManager.FlushEvents(false);
		}

		private void SendSessionEndEvent()
		{
			SendSessionEndEvent(EventProperties.sessionLength);
		}

		private void SendSessionEndEvent(TimeSpan sessionLength)
		{
			// Length is truncated to whole seconds; for example 95.8 s is sent as "95".
			EventProperties esess = EventProperties.CreateEvent("esess", null, null, null, ((int)sessionLength.TotalSeconds).ToString());
			_eventManager.AddEvent(esess, EventFlags.NORMAL);

			_eventManager.FlushEvents(true);

			// Clears the stored length so the same session is not reported again on the next
			// launch or resume.
			EventProperties.DeleteSessionLength();
		}

		#endregion

	}

}
