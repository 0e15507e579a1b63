/*****************************************************************************
* 
* 
*      MAGIC ANALYTICS
*      |-EventManager.cs    
* 
* 
*      +What it does
*      Provides functionality to track analytics events and to manage a persistent queue to send these events anytime the device on online


*****************************************************************************/
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TinyJSON;
using System.Text;
using Jalnodor.Libraries.Nucleus;

namespace Jalnodor.Libraries.Magic.Analytics
{
	public class EventManager
	{
		#region Constants

		/// <summary>
		/// The same options are used for saving and for sending, so saved and sent events share one
		/// JSON layout.
		/// </summary>
		const EncoderOptions MAGIC_ENCODER_OPTIONS = EncoderOptions.IncludePublicProperties | EncoderOptions.EnforceHierarchyOrder | EncoderOptions.EnumAsInt | EncoderOptions.UseToJson;
		/// <summary>
		/// Applies to the length of one event's JSON string; it only triggers a debug warning and
		/// never rejects the event.
		/// </summary>
		const int VERY_LARGE_JSON_SIZE = 1000;

		#endregion

		#region Constant Fields

		private const string SAVED_QUEUE_KEY = "Jalnodor.Libraries.Magic.Analytics.PendingEvents";
		private const string SAVED_QUEUE_VERSION_KEY = "Jalnodor.Libraries.Magic.Analytics.PendingEvents.Version";

		/// <summary>
		/// Saves older than this version are discarded on load instead of being parsed.
		/// </summary>
		private static readonly Version LAST_BREAKING_CHANGES_INTRODUCED = new Version("2.0.0.0");

		#endregion

		#region Private Fields

		private string analyticsURL;
		private List<MagicEvent> pendingEvents;
		private bool flushing = false;
		private DateTime? timeOfLastFlush = null;
		private DateTime? timeOfNextFlush = null;
		// used for determining how long to wait until trying to resend events after network failures
		private int networkFailures = 0;
		// used for local debugging
		private bool verboseLogging = false;
		// dirty bit used for only saving after there are changes
		private bool dirty = false;

		// From Manifest
		private static int MAX_QUEUE_SIZE;
		private static int NUM_EVENTS_TO_TRIGGER_FLUSH;
		private static int MAX_NUM_EVENTS_TO_SEND;
		private static int TIME_INTERVAL_TO_TRIGGER_FLUSH;
		private static int EXPONENTIAL_BACKOFF_TIMESLOT;
		private static int SERVER_TO_LOCAL_TIME_DIFFERENCE_MINIMUM;
		private List<string> eventExcludes;
		private Func<IEnumerator, Coroutine> StartCoroutine;

		#endregion

		#region Public Properties

		private bool _trackingEvents = true;
		public bool trackingEvents
		{
			get
			{
				return _trackingEvents;
			}
			set
			{
				// Turning tracking off drops the queue and the saved copy together and stops
				// sending; turning it back on does not restore them.
				if (_trackingEvents && value == false)
				{
					// Clear events
					pendingEvents.Clear();
					ClearSave();
					canSendEvents = false;
				}
				_trackingEvents = value;
			}
		}

		private bool _canSendEvents = true;
		public bool canSendEvents
		{
			get
			{
				return _canSendEvents;
			}
			set
			{
				_canSendEvents = value;
			}
		}

		#endregion

		#region Constructor

		public EventManager()
		{
			LoadQueue();
		}

		#endregion

		#region Public Methods

		public void Initialize(Func<IEnumerator, Coroutine> coroutine, bool logVerbosely = false)
		{
			this.verboseLogging = logVerbosely;
			StartCoroutine = coroutine;
			UpdateValuesFromManifest(Manifest.Instance, false, null, false);
			Manifest.Instance.ManifestCheckCompleted += UpdateValuesFromManifest;
		}

		public bool AddEvent(MagicEvent e)
		{
			// Early out if not tracking
			if (!trackingEvents)
			{
				return false;
			}

			bool added = true;

			// Only replaceable events of the same type and url are removed, so the same event can
			// still wait for several endpoints.
			if ((e.eventFlags & EventFlags.REPLACEABLE) == EventFlags.REPLACEABLE)
			{
				// For replacable events, remove any previous version thats sitting in the queue
				// Note: "replacable" would be redundant if not for events of the same type to different endpoints
				pendingEvents.RemoveAll(old => old.type == e.type && old.url == e.url && ((old.eventFlags & EventFlags.REPLACEABLE) == EventFlags.REPLACEABLE));
			}

			// A limit of zero or less disables the cap. When full, the oldest non-critical event
			// is dropped first, and a critical one only when nothing else is left.
			while (pendingEvents.Count >= MAX_QUEUE_SIZE && MAX_QUEUE_SIZE > 0)
			{
				// Too many pending events, toss one out
				// Prefer to toss out non-critical events
				MagicEvent oldEventToRemove = null;
				foreach (MagicEvent oldEvent in pendingEvents)
				{
					if ((oldEvent.eventFlags & EventFlags.CRITICAL) != EventFlags.CRITICAL)
					{
						oldEventToRemove = oldEvent;
						break;
					}
				}
				if (oldEventToRemove == null)
				{
					// If there were only critical events, toss the oldest
					oldEventToRemove = pendingEvents[0];
				}

				if (verboseLogging)
				{
					Debug.LogWarning("Magic.Analytics.EventManager:: Max event queue size reached, tossing event: " + oldEventToRemove.type + (oldEventToRemove.type == MagicEventType.ANALYTICS_EVENT ? " n: " + oldEventToRemove.eventProps.Name : string.Empty) + "\n" + oldEventToRemove.eventProps);
				}
				pendingEvents.Remove(oldEventToRemove);
			}

			// Still guarded because the loop is skipped for a non-positive limit, and then every
			// add is refused.
			if (pendingEvents.Count < MAX_QUEUE_SIZE)
			{
				if (verboseLogging)
				{
					Debug.Log("Magic.Analytics.EventManager:: Adding event: " + e.type + (e.type == MagicEventType.ANALYTICS_EVENT ? " n: " + e.eventProps.Name : string.Empty) + "\n" + e.eventProps);
				}
				pendingEvents.Add(e);
				SaveQueueLater();
			}
			else
			{
				added = false;
			}

			return added;
		}

		public bool AddEvent(EventProperties eventProps, EventFlags eventFlags = EventFlags.NONE)
		{
			// Early out if not tracking
			if (!trackingEvents)
			{
				return false;
			}

			bool added = false;

			if (IsEventValid(eventProps))
			{
				AddEvent(MagicEvent.CreateAnalyticsEvent(this.analyticsURL, eventProps, eventFlags));
				added = true;
			}

			return added;
		}

		public void FlushEvents(bool addBreak = false)
		{
			// Tell the queue to break here, requiring a new http request to send events after the marker (for high priority events)
			if (addBreak)
			{
				AddEvent(MagicEvent.CreateBreakMarker());
			}

			// Nothing is sent until the manifest has loaded and a coroutine runner exists; events
			// stay queued until a later call.
			if (pendingEvents.Count > 0 && canSendEvents)
			{
				if (!flushing)
				{
					if (Manifest.Instance.hasManifest && StartCoroutine != null)
					{
						flushing = true;
						timeOfNextFlush = null;
						timeOfLastFlush = DateTime.UtcNow;
						StartCoroutine(FlushEventsRoutine());
					}
				}
				else
				{
					// Since we were already flushing, we might have just added some new events to the queue that need flushing
					timeOfNextFlush = DateTime.UtcNow;
				}
			}
		}

		public void Update()
		{
			// check to see if we should flush
			bool shouldFlushNow = false;
			if (pendingEvents.Count > 0)
			{
				if (!flushing)
				{
					// A scheduled retry time takes priority; the count and interval triggers apply
					// only when none is set.
					if (timeOfNextFlush != null)
					{
						if (DateTime.UtcNow > timeOfNextFlush)
						{
							shouldFlushNow = true;
						}
					}
					else if (pendingEvents.Count >= NUM_EVENTS_TO_TRIGGER_FLUSH || (timeOfLastFlush != null && DateTime.UtcNow > ((DateTime) timeOfLastFlush).AddSeconds(TIME_INTERVAL_TO_TRIGGER_FLUSH)))
					{
						shouldFlushNow = true;
					}
				}
			}
			if (shouldFlushNow)
			{
				FlushEvents();
			}
		}

		public void LateUpdate()
		{
			// Save after everything is finished
			if (dirty)
			{
				SaveQueueNow();
			}
		}

		public void SaveQueueLater()
		{
			dirty = true;
		}

		public void SaveQueueNow()
		{
			// Save the queue
			if (trackingEvents)
			{
				// Disposable events stay in memory but are never written to the saved queue.
				List<MagicEvent> copy = pendingEvents.FindAll(me => (me.eventFlags & EventFlags.DISPOSABLE) != EventFlags.DISPOSABLE);
				PlayerPrefs.SetString(SAVED_QUEUE_KEY, JSON.Dump(copy, MAGIC_ENCODER_OPTIONS));
				// Written as a literal, so it must match MAGIC_ANALYTICS_VERSION by hand.
				PlayerPrefs.SetString(SAVED_QUEUE_VERSION_KEY, "3.0.0.0");
			}
			dirty = false;
		}

		#endregion

		#region Private Methods

		private IEnumerator FlushEventsRoutine()
		{
			List<MagicEvent> eventsToSend = new List<MagicEvent>();
			bool flushAgain = false;
			// Check for breakMarker so we can remove it later
			MagicEvent breakMarker = null;
			// Check for freezeMarker so we can remove it later
			MagicEvent freezeMarker = null;
			// First event in the queue
			MagicEvent firstEvent = null;
			// Where we can put the freeze marker if necessary
			int freezeLoc = 0;
			// Builds one batch from the head of the queue: it stops at any marker, at a change of
			// type or url, or at MAX_NUM_EVENTS_TO_SEND.
			foreach (MagicEvent me in pendingEvents)
			{
				// Set firstEvent
				if (firstEvent == null)
				{
					firstEvent = me;
				}

				// Too many events, must split up request
				// Or we found a break marker
				if (me.type == MagicEventType.BREAK_MARKER)
				{
					flushAgain = true;
					breakMarker = me;
					break;
				}
				// Or we found a freeze marker
				else if (me.type == MagicEventType.FREEZE_MARKER)
				{
					flushAgain = true;
					freezeMarker = me;
					break;
				}
				// Or too many events to be safely send with one post
				// Or found a new event type
				// Or found a new endpoint
				else if (firstEvent.type != me.type || firstEvent.url != me.url || eventsToSend.Count >= MAX_NUM_EVENTS_TO_SEND)
				{
					flushAgain = true;
					break;
				}
				else
				{
					// We can send this one
					eventsToSend.Add(me);
					freezeLoc++;
				}

			}

			// Format the request
			// Create WWW object
			WWW www = null;
			string eventDetails = null;
			if (firstEvent.type == MagicEventType.ANALYTICS_EVENT)
			{
				List<EventProperties> analyticEvents = new List<EventProperties>();
				eventsToSend.ForEach(me => analyticEvents.Add(me.eventProps));
				// Create the json string off the event props
				Dictionary<string, object> requestData = constructRequestData(analyticEvents);
				string postDataString = JSON.Dump(requestData, MAGIC_ENCODER_OPTIONS);
				// Prepare it for the WWW request
				byte[] postData = Encoding.ASCII.GetBytes(postDataString);
				Dictionary<string, string> headers = new Dictionary<string, string>{
					{ "Content-Type", "application/json" },
					{ "Content-Length", postData.Length.ToString() } 
				};
				// An event with no url goes to the current manifest url.
				www = new WWW(firstEvent.url == null ? analyticsURL : firstEvent.url, postData, headers);
				eventDetails = postDataString;
				// Make sure we have a freeze marker
				if (freezeMarker == null)
				{
					// Send a freeze marker along so in case this fails, the next iteration knows to check for a magic id
					freezeMarker = MagicEvent.CreateFreezeMarker();
					// The freeze marker sits right after the batch and is saved with it, so if the
					// app dies mid-request, ID and time fixes never go back past the batch in
					// flight.
					pendingEvents.Insert(freezeLoc, freezeMarker);
					SaveQueueLater();
				}
			}
			// Otherwise is a marker
			else if (firstEvent.type == MagicEventType.BREAK_MARKER || firstEvent.type == MagicEventType.FREEZE_MARKER)
			{
				// Simply remove this event
				pendingEvents.Remove(firstEvent);
				SaveQueueLater();
				// Starts no new coroutine while flushing is still true, so it only sets the next
				// flush time for Update.
				FlushEvents();
			}

			// Only send this request when we had a valid event type
			if (www != null)
			{
				// Send request
				yield return www;

				// Handle response
				// If there was an error, then back-off and try again using what we have saved
				if (www == null || !String.IsNullOrEmpty(www.error))
				{
					// Error, Magic exponential backoff
					Debug.LogError("Magic.Analytics.EventManager:: Unable to post event: " + www.error + "\n" + firstEvent.type + "\n" + firstEvent.url + "\n" + eventDetails);

					networkFailures++;
					// The delay doubles per failure: with a 10 s slot, the 1st, 2nd and 3rd
					// failures wait 10, 30 and 70 s.
					timeOfNextFlush = DateTime.UtcNow.AddSeconds((Math.Pow(2, networkFailures) - 1) * EXPONENTIAL_BACKOFF_TIMESLOT);
				}
				else
				{
					// No error,-yay.
					string response = www.text.Trim();

					// Pull Jalnodor ID out of response
					bool success = handleResponse(eventsToSend, response);
					if (success)
					{
						if (verboseLogging)
						{
							string analyticEventNames = String.Empty;
							// If analytics events, give a nice log
							if (firstEvent.type == MagicEventType.ANALYTICS_EVENT)
							{
								StringBuilder sb = new StringBuilder();
								foreach (MagicEvent tempMe in eventsToSend)
								{
									sb.AppendFormat(tempMe.eventProps.Name + ", ");
								}
								analyticEventNames = " n: " + sb.ToString(0, sb.Length - 2);// remove the last two symbols of the string (", ")
							}
							Debug.Log("Magic.Analytics.EventManager:: Successfully sent event.\n" + firstEvent.type + analyticEventNames + "\n" + eventDetails + "\n Response:\n" + response);
						}
						// Remove the events sent from the saved list
						pendingEvents.RemoveAll(me => eventsToSend.Contains(me));
						if (breakMarker != null)
						{
							pendingEvents.Remove(breakMarker);
						}
						if (freezeMarker != null)
						{
							pendingEvents.Remove(freezeMarker);
						}

						SaveQueueLater();
						networkFailures = 0;

						// Check to see if we should flush again to send more events
						if (flushAgain)
						{
							FlushEvents();
						}
					}
					else
					{
						// Failure, Magic exponential backoff
						Debug.LogError("Magic.Analytics.EventManager:: Unable to handle response: " + response + "\nEvent Type: " + firstEvent.type + "\n" + firstEvent.url + "\n" + eventDetails);

						networkFailures++;
						timeOfNextFlush = DateTime.UtcNow.AddSeconds((Math.Pow(2, networkFailures) - 1) * EXPONENTIAL_BACKOFF_TIMESLOT);
					}
				}
			}
			flushing = false;
		}

		private bool IsEventValid(EventProperties eventProps)
		{
			bool valid = true;

			if (eventExcludes != null && eventExcludes.Contains(eventProps.Name))
			{
				valid = false;
				if (verboseLogging)
				{
					Debug.Log("Magic.Analytics.EventManager:: Filtering event: " + eventProps.Name);
				}
			}
			else if (Debug.isDebugBuild)
			{
				// check event data length
				string eventJSON = JSON.Dump(eventProps, MAGIC_ENCODER_OPTIONS);
				if (eventJSON.Length > VERY_LARGE_JSON_SIZE)
				{
					Debug.LogWarning("Magic.Analytics.EventManager:: Event JSON is really long!\n" + eventJSON);
				}
			}

			return valid;
		}

		/// <summary>
		/// Constructs the request data. Request data is formatted to take advantage of json array compression.
		/// </summary>
		/// <returns>The request data.</returns>
		/// <param name="events">Events.</param>
		private Dictionary<string, object> constructRequestData(List<EventProperties> events)
		{
			if (events == null || events.Count < 1) return null;

			// User fields come from the newest event in the batch and are removed from each event,
			// so they are sent only once.
			Dictionary<string, object> userInfo = events[events.Count - 1].GetUserData();
			List<Dictionary<string, object>> parsedEvents = new List<Dictionary<string, object>>();

			foreach (EventProperties eventProp in events)
			{
				string hashJSON = JSON.Dump(eventProp, MAGIC_ENCODER_OPTIONS);
				Dictionary<string, object> hash = JSON.Load(hashJSON).Make<Dictionary<string, object>>();
				foreach (string key in userInfo.Keys)
				{
					hash.Remove(key);
				}
				parsedEvents.Add(hash);
			}

			Dictionary<string, object> requestData = new Dictionary<string, object>(){
				{ "token", Magic.gameToken },
				{ "user", userInfo },
				{ "events", parsedEvents }
			};

			return requestData;
		}

		/// <summary>
		/// If the event queue sent a fl event, pull the jalnodor_id out of the response and distribute it to the remaining events in the queue.
		/// </summary>
		/// <returns>Whether the response was handled.</returns>
		/// <param name="eventsSent">List of events sent.</param>
		/// <param name="response">Response from server.</param>
		private bool handleResponse(List<MagicEvent> eventsSent, string response)
		{
			bool success = true;
			foreach (MagicEvent me in eventsSent)
			{
				ProxyObject po = null;
				if (!String.IsNullOrEmpty(response))
				{
					// The response is parsed inside the loop, once for each event sent.
					po = JSON.Load(response) as ProxyObject;
				}

				// Handle for fl events that haven't set the JalnodorID yet
				// If there is no Jalnodor ID, there was a session where the user had no connection and we need to grab the mid from there to re-save the futurue events 
				if (me.type == MagicEventType.ANALYTICS_EVENT && me.eventProps.Name == "fl" && String.IsNullOrEmpty(me.eventProps.JalnodorID))
				{
					// Read back all future data and set it (also, save the JalnodorID so we won't need to do this again)
					if (po != null && po.ContainsKey("jalnodor_id"))
					{
						SetJalnodorID((string) po["jalnodor_id"]);
					}
					else
					{
						Debug.LogError("Magic.Analytics.EventManager:: Fl event with no mid!");
						success = false;
						break;
					}
				}
			}
			return success;
		}

		// Sets the JalnodorID on the pending events queued after the last freeze marker.
		private void SetJalnodorID(string magID)
		{
			Magic.jalnodorID = magID;
			// Walks from the newest event back to the nearest freeze marker, so events from
			// earlier batches keep their ID.
			for (int i = pendingEvents.Count - 1; i >= 0; i--)
			{
				MagicEvent me = pendingEvents[i];

				// We dont wanna do prior to freeze markers
				if (me.type == MagicEventType.FREEZE_MARKER)
				{
					break;
				}

				if (me.type == MagicEventType.ANALYTICS_EVENT)
				{
					me.eventProps.JalnodorID = magID;
				}
			}
		}
		
		private void SetTimeDifference(TimeSpan newDiff)
		{
			// Example: a stored difference of 100 s and a new one of 1,100 s give a change of
			// 1,000 s; with the minimum at 900, queued timestamps shift by 1,000 s.
			TimeSpan localDiff = newDiff - EventProperties.getTimeDifference();
			if (localDiff != TimeSpan.Zero)
			{
				// This event is queued before the timestamps are changed, so it gets shifted too.
				AnalyticsAPI.Instance.SendAnalyticsEvent("_td", null, null, null, newDiff.TotalSeconds.ToString("0.00"), new string[]{ EventProperties.getTimeDifference().TotalSeconds.ToString("0.00"), localDiff.TotalSeconds.ToString("0.00") });
				// now we need to adjust the timestamp for all the current events
				if (Math.Abs(localDiff.TotalSeconds) >= SERVER_TO_LOCAL_TIME_DIFFERENCE_MINIMUM)
				{
					for (int i = pendingEvents.Count - 1; i >= 0; i--)
					{
						MagicEvent me = pendingEvents[i];
		
						// We dont wanna do prior to freeze markers
						if (me.type == MagicEventType.FREEZE_MARKER)
						{
							break;
						}

						if (me.type == MagicEventType.ANALYTICS_EVENT)
						{
							// Remove the time difference from the event so that we end up with the timestamp we would have had if we knew the correct time at the time of the event.
							me.eventProps.Timestamp = DateTimeEx.ToUTCUnixTimestamp(DateTimeEx.FromUTCUnixTimestamp(Int64.Parse(me.eventProps.Timestamp)).Add(localDiff)).ToString();
						}
					}
					// The stored difference is updated only after a shift at or above the minimum;
					// smaller changes keep the old one and are reported again.
					EventProperties.setTimeDifference(newDiff);
				}
			}
		}

		private void UpdateValuesFromManifest(Manifest manifest, bool error, string errorReason, bool manifestChanged)
		{
			if (!error)// it doesnt matter if it changed because we would often not hit the first branch the first time.
			{
				// Check if its ON
				bool on = manifest.GetValue<bool>(true, new[] { "analytics", "enabled" });
				if (!on)
				{
					// Turning analytics off leaves the other limits as they were.
					trackingEvents = false;
				}
				else
				{
					MAX_QUEUE_SIZE = manifest.GetValue<int>(255, new[] { "analytics", "maxqueuesize" });
					NUM_EVENTS_TO_TRIGGER_FLUSH = manifest.GetValue<int>(10, new[] { "analytics", "numeventstriggerflush" });
					MAX_NUM_EVENTS_TO_SEND = manifest.GetValue<int>(20, new[] { "analytics", "maxnumeventstosend" });
					TIME_INTERVAL_TO_TRIGGER_FLUSH = manifest.GetValue<int>(300, new[] { "analytics", "flushtimeinterval" });
					EXPONENTIAL_BACKOFF_TIMESLOT = manifest.GetValue<int>(10, new[] { "analytics", "expbackoffts" });
					SERVER_TO_LOCAL_TIME_DIFFERENCE_MINIMUM = manifest.GetValue<int>(900, new[] { "analytics", "timediffmin" });
					analyticsURL = manifest.GetValue<string>("http://events-collector.example/v2/collect.php", new[] { "analytics", "analyticsurl" });
					eventExcludes = manifest.GetValue<List<string>>(null, new[] { "analytics", "eventfilters", "excludes" });
					// Filter the queue in case a new exclusion list was specified
					bool filterOldEvents = manifest.GetValue<bool>(false, new[] { "analytics", "eventfilters", "filteroldevents" });
					if (filterOldEvents)
					{
						FilterEventQueue();
					}
					if (manifest.currentServerTimestamp != null)
					{
						// Positive when the server clock is ahead of the device.
						TimeSpan serverTime = ((DateTime)manifest.currentServerTimestamp) - DateTime.UtcNow;
						SetTimeDifference(serverTime);
					}
				}
			}
		}

		private void FilterEventQueue()
		{
			// Remove events from the excludes list if they exist
			if (eventExcludes != null && eventExcludes.Count > 0)
			{
				// Can't remove while iterating, just remove an whole batch at once
				pendingEvents.RemoveAll(me => me.type == MagicEventType.ANALYTICS_EVENT && me.eventProps != null && eventExcludes.Contains(me.eventProps.Name));
			}
		}

		private void LoadQueue()
		{
			Version lastSaveVersion = null;
			string queueKey = null;
			if (PlayerPrefs.HasKey(SAVED_QUEUE_VERSION_KEY))
			{
				lastSaveVersion = new Version(PlayerPrefs.GetString(SAVED_QUEUE_VERSION_KEY));
				queueKey = SAVED_QUEUE_KEY;
			}

			// With no version key or an older version, a saved queue is ignored and later replaced
			// by the next save.
			if (lastSaveVersion != null && lastSaveVersion.CompareTo(LAST_BREAKING_CHANGES_INTRODUCED) >= 0 && PlayerPrefs.HasKey(queueKey))
			{
				ProxyArray copy = JSON.Load(PlayerPrefs.GetString(queueKey)) as ProxyArray;
				pendingEvents = copy.Make<List<MagicEvent>>();
			}
			else
			{
				pendingEvents = new List<MagicEvent>();
			}
			if (pendingEvents == null)
			{
				Debug.LogError("Magic.Analytics.EventManager: Failed to load event queue!");
				pendingEvents = new List<MagicEvent>();
			}
		}

		private void ClearSave()
		{
			// Clear any persistent data
			PlayerPrefs.DeleteKey(SAVED_QUEUE_KEY);
			PlayerPrefs.DeleteKey(SAVED_QUEUE_VERSION_KEY);
		}

		#endregion

		#region TinyJSON Functions

		/// <summary>
		/// Keeps this method and the enum types it names through code stripping, so TinyJSON can
		/// handle them on ahead-of-time platforms.
		/// </summary>
		[UnityEngine.Scripting.Preserve]
		private void _AdditionalAOTSupportForTinyJSON()
		{
			JSON.SupportTypeForAOT<MagicEventType>();
			JSON.SupportTypeForAOT<EventFlags>();
		}

		#endregion
	}

}
