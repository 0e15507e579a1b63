/*
 * Holds the local player's PrestigeLeagueData and turns its league and reward events into
 * data-changed events. The serializer is built on first use and only for the local player, and
 * every load path returns false while it is missing. When stored JSON does not yield league data,
 * Load builds fresh data for the player. A failed parse therefore still ends with usable data and
 * a true result.
 */
using System;
using Alvotia.DataManagement;
using SimpleJSON;
using UnityEngine;
using Alvotia;

namespace Beldabex
{
	/// <summary>
	/// Controller for managing the player's Prestige league data.
	/// <para/>
	/// Add this component to the player root GameObject.
	/// </summary>
	public class PrestigeLeagueComponent : JsonableDataComponent
	{
		public Player m_player { get; private set; }
		
		public bool m_allowDebug = true;

		[SerializeField] protected string m_defaultsKey = "player_defaults";

		private PrestigeLeagueSerializer m_serializer;
		public PrestigeLeagueData m_leagueData;
		
		private void Awake()
		{
			m_player = this.GetComponent<Player>();

			if( m_player == null )
			{
				throw new Exception("PrestigeLeagueComponent must be placed on a GameObject with a Player component.");
			}

			if( !m_player.isLocal )
			{
				this.enabled = false;
			}
		}

		/// <summary>
		/// <para>Lazy validation method. Ensures that the serializer will always persist.</para>
		/// <para>Player components load BEFORE their associated details (name, etc) load</para>
		/// </summary>
		private void ValidateSerializer()
		{
			if( m_serializer == null && m_player.isLocal )
			{
				// The serializer is keyed by m_serializationKey and given a contestant that wraps
				// this player.
				m_serializer = new PrestigeLeagueSerializer(m_serializationKey, new BeldabexLeagueContestant(m_player));
			} 
		}

		#region JsonableDataComponent
		public override string SerializeToJsonString()
		{
			ValidateSerializer();

			string json = string.Empty;
			// With no league data, an empty string is returned without calling the serializer.
			if( m_leagueData != null )
			{
				json = m_serializer.Serialize(m_leagueData);
			}
			return json;
		}

		public override JSONNode SerializeToJsonNode()
		{
			ValidateSerializer();

			JSONNode root = null;
			if( m_leagueData != null )
			{
				root = m_serializer.SerializeToJsonNode(m_leagueData);
			}

			return root;
		}

		public override bool LoadFromJsonString(string json)
		{
			ValidateSerializer();
			// For a remote player the serializer stays null.
			if( m_serializer == null )
			{
				return false;
			}
			m_leagueData = m_serializer.Deserialize(json);

			if( m_leagueData == null )
			{
				// Failed to load, try from defaults
				Load();
			}
			else
			{
				RegisterForCallbacks();
			}

			// This is also true after the fallback, because Load leaves m_leagueData set.
			return (m_leagueData != null);
		}

		public override bool LoadFromJsonNode(JSONNode jsonNode)
		{
			ValidateSerializer();
			if( m_serializer == null )
			{
				return false;
			}

			m_leagueData = m_serializer.DeserializeFromJsonNode(jsonNode);

			if( m_leagueData == null )
			{
				// Failed to load, try from defaults
				Load();
			}
			else
			{
				RegisterForCallbacks();
			}

			return (m_leagueData != null);
		}

		public override bool Load()
		{
			ValidateSerializer();
			if( m_serializer == null )
			{
				return false;
			}

			// Any existing data object is replaced, and RegisterForCallbacks then attaches the
			// handlers to the new one.
			m_leagueData = new PrestigeLeagueData(new BeldabexLeagueContestant(m_player), null);
			RegisterForCallbacks();
			return true;
		}

		/// <summary>
		/// Unload leaves m_leagueData and its handlers as they are.
		/// </summary>
		public override void Unload()
		{
		}

		public override void Reset()
		{
			// The existing object is changed in place, so handlers attached earlier stay on it.
			// Remote players and missing data are left alone.
			if( m_leagueData != null && m_player != null && m_player.isLocal )
			{
				m_leagueData.Reset(new BeldabexLeagueContestant(m_player), null);
			}
		}
		#endregion

		protected void RegisterForCallbacks()
		{
			if(m_leagueData != null)
			{
				// Both reward events go to the same handler. The reward id and tournament data are
				// not used, and each handler only fires the data-changed event.
				m_leagueData.ActiveLeagueChangedEvent += OnLeagueChanged;
				m_leagueData.RewardsCollectedEvent += OnRewardsChanged;
				m_leagueData.RewardsPendingEvent += OnRewardsChanged;
			}
		}

		public void OnRewardsChanged(int id)
		{
			FireDataChangedEvent();
		}

		public void OnLeagueChanged(TournamentData data)
		{
			FireDataChangedEvent();
		}
	}
}
