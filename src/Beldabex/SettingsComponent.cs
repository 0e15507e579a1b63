/*
 * Holds the player's Settings object and fires the data-changed event whenever a setting changes.
 * The object is created and subscribed in Awake and is normally kept from then on. Loading and
 * resetting write into it by reference through the serializer. When stored JSON cannot be read,
 * Load resets the settings and applies the defaults entry from the Manifest.
 */
using Jalnodor.Libraries.Magic;
using SimpleJSON;
using UnityEngine;
using TinyJSON;
using System.Collections.Generic;
using Alvotia.DataManagement;

namespace Beldabex
{
	/// <summary>
	/// The settings component handles all of the player's settings.
	/// <para/>
	/// Add this component to the player root GameObject.
	/// </summary>
	public class SettingsComponent : JsonableDataComponent
	{
		public Alvotia.Settings Settings { get { return m_settings; } }

		public bool m_allowDebug = true;

		[SerializeField] protected string m_defaultsKey = "player_defaults";

		protected Alvotia.Settings m_settings;
		private SettingsSerializer m_serializer;

		private void Awake()
		{
			// Settings are created before the serializer, so m_settings exists and is subscribed
			// even if no load call follows.
			CreateSettings();
			m_serializer = new SettingsSerializer(m_serializationKey);
		}

		#region JsonableDataComponent
		public override string SerializeToJsonString()
		{
			return m_serializer.Serialize(m_settings);
		}

		public override JSONNode SerializeToJsonNode()
		{
			return m_serializer.CreateSettingsNode(m_settings);
		}

		public override bool LoadFromJsonString(string json)
		{
			bool isLoaded = m_serializer.Deserialize(json, ref m_settings);
			if( !isLoaded )
			{
				// Load from the defaults
				isLoaded = Load();
			}
			// The result reports whether a settings object exists, not whether parsing or the
			// defaults fallback succeeded.
			return (m_settings != null);
		}

		public override bool LoadFromJsonNode(JSONNode jsonNode)
		{
			bool isLoaded = true;
			if( !m_serializer.CreateSettings(jsonNode, ref m_settings ) )
			{
				// Load from the defaults
				isLoaded = Load();
			}

			return isLoaded;
		}

		public override bool Load()
		{
			if( m_settings == null )
			{
				CreateSettings();
			}

			// Without a manifest, the settings are left as they are, and the method still returns
			// true if an object exists.
			if( (Manifest.Instance != null && Manifest.Instance.hasManifest) && m_serializer != null )
			{
				Dictionary<string, object> dict = Manifest.Instance.GetValue<Dictionary<string, object>>(null, m_defaultsKey);
				string json = TinyJSON.JSON.Dump(dict);
				m_settings.Reset();
				m_serializer.Deserialize(json, ref m_settings);
			}

			return (m_settings != null);
		}

		public override void Unload()
		{
			// Unload resets the values but keeps the object and its change subscription.
			m_settings.Reset();
		}

		public override void Reset()
		{
			Load();
		}

		#endregion

		protected void CreateSettings()
		{
			m_settings = new Alvotia.Settings();
			m_settings.SettingsChangedEvent += OnSettingsChanged;
		}

		#region ISettingsListener

		protected void OnSettingsChanged(string key, string groupID, Alvotia.Settings settings)
		{
			FireDataChangedEvent();
		}
		#endregion
	}
}
