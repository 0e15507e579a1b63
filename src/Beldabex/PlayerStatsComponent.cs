/*
 * Keeps the local player's PlayerStatsData and adds elapsed server time to its play-time counters.
 * Time since m_lastLoggedDate is added and the timestamp is moved forward in three places: a
 * per-frame coroutine when its countdown runs out, each serialization, and each level-up. Every
 * change to the stats, and every coroutine flush, fires the data-changed event and restarts the
 * countdown. Load and LoadFromJsonNode attach the stats-changed and level-reached handlers, and
 * Unload detaches the level-reached handler before the data is dropped.
 */
using System;
using System.Collections;

using Alvotia.DataManagement;
using SimpleJSON;

using UnityEngine;

using Alvotia;
using Alvotia.Progression.Experience;
using Alvotia.RestfulService;

namespace Beldabex
{
	/// <summary>
	/// Controller for managing the player's overall game statistics.
	/// <para/>
	/// Add this component to the player root GameObject.
	/// </summary>
	public class PlayerStatsComponent : JsonableDataComponent
	{
		public Player player { get; private set; }
		/// <summary>
		/// Seconds of game time between periodic play-time flushes. The coroutine subtracts
		/// Time.deltaTime from m_timeUntilNextAutoSave each frame.
		/// </summary>
		private const float k_saveTimeIncrement = 20;
		private float m_timeUntilNextAutoSave;

		public bool m_allowDebug = true;
		[SerializeField] protected string m_defaultsKey = "player_defaults";

		protected PlayerStatsSerializer m_serializer;
		protected PlayerStatsData m_playerStatsData;

		public PlayerStatsData PlayerStatsData { get { return m_playerStatsData; } }

		/// <summary>
		/// Server time up to which play time has already been counted. It is set when the component
		/// is constructed, so the first flush covers the time since then.
		/// </summary>
		private DateTime m_lastLoggedDate = ServiceSession.ServerNow;

		private void Awake()
		{
			m_serializer = new PlayerStatsSerializer();
			m_playerStatsData = new PlayerStatsData();

			this.player = this.GetComponent<Player>();
			if( player == null )
			{
				throw new Exception("PlayerStatsComponent must be placed on a GameObject with a Player component.");
			}

			// Unity does not call Start on a disabled component, so the play-time coroutine runs
			// only for the local player.
			if( !player.isLocal )
			{
				this.enabled = false;
			}
		}

		private void Start()
		{
			StartCoroutine(UpdatePlayerStats_cr());
		}

#region JsonableDataComponent
		public override string SerializeToJsonString()
		{
			string newJson = SerializeToJsonNode().ToString();
			return newJson;
		}

		public override JSONNode SerializeToJsonNode()
		{
			JSONNode root = new JSONClass();

			// Serializing also records play time. The gap since the last logged time is added
			// before saving and the timestamp is advanced, so each call changes the stats it
			// writes.
			TimeSpan timeDiff = ServiceSession.ServerNow - m_lastLoggedDate;

			if( m_playerStatsData != null )
			{
				m_playerStatsData.AddPlayTimePassed((float)timeDiff.TotalSeconds);
				m_playerStatsData.AddTotalPlayTimePassed((float)timeDiff.TotalSeconds);
				m_serializer.SavePlayerStats(ref root, m_playerStatsData);
				m_lastLoggedDate = ServiceSession.ServerNow;
			}
			return root;
		}

		public override bool LoadFromJsonString(string json)
		{
			if( m_allowDebug ) Debug.Log("PlayerStatsComponent.LoadFromJsonString: reached");

			JSONNode root = JSON.Parse(json);
			return LoadFromJsonNode(root);
		}

		public override bool LoadFromJsonNode(JSONNode jsonNode)
		{
			if( m_allowDebug ) Debug.Log("PlayerStatsComponent.LoadFromJsonNode: reached");

			bool isLoaded = false;

			if( jsonNode != null && m_playerStatsData != null )
			{
				isLoaded = m_serializer.LoadPlayerStats(jsonNode, ref m_playerStatsData);
			}

			// Listeners are attached whether or not the stats parsed, so level-ups are still
			// tracked after a failed load.
			RegisterListeners();

			return isLoaded;
		}

		public override bool Load()
		{
			if( m_allowDebug ) Debug.Log("PlayerStatsComponent.Load: reached");

			m_playerStatsData = new PlayerStatsData();

			RegisterListeners();

			return true;
		}

		public override void Unload()
		{
			if( m_allowDebug ) Debug.Log("PlayerStatsComponent.Unload: reached");

			if( m_playerStatsData != null )
			{
				m_playerStatsData.Clear();
				m_playerStatsData = null;
			}

			if( player != null )
			{
				// Only the level-reached handler is removed here. The stats-changed handler stays
				// on the data object that is being dropped.
				player.Experience.LevelReachedEvent -= OnLevelUp;
			}
		}

		public override void Reset()
		{
			if( m_allowDebug ) Debug.Log("PlayerStatsComponent.Reset: reached");

			// Unload followed by Load leaves a fresh PlayerStatsData with its listeners attached.
			Unload();
			Load();
		}
		#endregion

		protected void RegisterListeners()
		{
			if( m_playerStatsData != null )
			{
				m_playerStatsData.StatsChangedEvent += OnDataChanged;

				if( player != null )
				{
					player.Experience.LevelReachedEvent += OnLevelUp;
				}
			}
		}

		#region Event Handlers

		protected void OnLevelUp(ExperienceManager<BeldabexLevelData> manager, BeldabexLevelData levelData, System.Collections.Generic.Dictionary<string, StateData> stateDiff)
		{
			if( m_playerStatsData != null )
			{
				// Play time is flushed and the analytics call is made before
				// m_playerStatsData.Reset runs.
				TimeSpan timeDiff = ServiceSession.ServerNow - m_lastLoggedDate;
				m_playerStatsData.AddPlayTimePassed((float)timeDiff.TotalSeconds);
				m_playerStatsData.AddTotalPlayTimePassed((float)timeDiff.TotalSeconds);
				m_lastLoggedDate = ServiceSession.ServerNow;

				Singleton<BeldabexAnalytics>.Instance.LogPlayerLeveledUp(player.PlayerData.PlayerStats);

				m_playerStatsData.Reset();
				OnDataChanged();
			}
			else if( m_allowDebug )
			{
				Debug.LogError("PlayerStatsComponent.OnLevelUp: PlayerStatsData was null! Did not send analytic event.");
			}
		}

		protected void OnDataChanged()
		{
			FireDataChangedEvent();

			// Any change restarts the 20-second countdown, so while stats keep changing, the
			// coroutine's periodic flush is pushed back. A change at 15 seconds moves the next
			// flush to about 35 seconds.
			m_timeUntilNextAutoSave = k_saveTimeIncrement;
		}

		#endregion

		protected IEnumerator UpdatePlayerStats_cr()
		{
			m_timeUntilNextAutoSave = k_saveTimeIncrement;
			while( true )
			{
				yield return null;

				// When the countdown reaches zero, the elapsed server time is added to both
				// counters and OnDataChanged fires the event. The countdown then starts again.
				if( m_timeUntilNextAutoSave <= 0 )
				{
					TimeSpan timespan = ServiceSession.ServerNow - m_lastLoggedDate;
					if( m_playerStatsData != null )
					{
						m_playerStatsData.AddPlayTimePassed((float)timespan.TotalSeconds);
						m_playerStatsData.AddTotalPlayTimePassed((float)timespan.TotalSeconds);
					}
					m_lastLoggedDate = ServiceSession.ServerNow;

					OnDataChanged();
					m_timeUntilNextAutoSave = k_saveTimeIncrement;
				}
				else
				{
					m_timeUntilNextAutoSave -= Time.deltaTime;
				}
			}
		}
	}
}
