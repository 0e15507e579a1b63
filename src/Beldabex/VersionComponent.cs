/*
 * Holds the player's game version as a VersionData and writes it to and reads it from JSON through
 * VersionSerializer. It starts at 0.0.0, Load sets it from the running build's
 * Application.version, and Unload returns it to 0.0.0. Only assignment through the Version
 * property fires the data-changed event.
 */
using System;
using Alvotia.DataManagement;
using SimpleJSON;
using UnityEngine;
using Alvotia;

namespace Beldabex
{
	/// <summary>
	/// Controller for managing the player's game version
	/// <para/>
	/// Add this component to the player root GameObject.
	/// </summary>
	public class VersionComponent : JsonableDataComponent
	{
		public Player player { get; private set; }

		public bool m_allowDebug = true;

		protected VersionData m_version = new VersionData(0,0,0);
		public VersionData Version { 
			get { return m_version; }
			set {
				m_version = value;
				// Load and the JSON loads assign m_version directly, so they fire no event.
				FireDataChangedEvent();
			}
		}

		protected VersionSerializer m_serializer;

		private void Awake()
		{
			m_serializer = new VersionSerializer();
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

			m_serializer.Serialize(ref root, m_version, false);
			return root;
		}

		public override bool LoadFromJsonString(string json)
		{
			if( m_allowDebug ) Debug.Log("VersionComponent.LoadFromJsonString: reached");

			JSONNode root = JSON.Parse(json);
			return LoadFromJsonNode(root);
		}

		public override bool LoadFromJsonNode(JSONNode jsonNode)
		{
			if( m_allowDebug ) Debug.Log("VersionComponent.LoadFromJsonNode: reached");

			bool isLoaded = false;

			// Any non-null node counts as loaded, whatever VersionSerializer returns.
			if( jsonNode != null )
			{
				// The version is replaced and the load is reported as successful.
				m_version = m_serializer.Deserialize(jsonNode);
				isLoaded = true;
			}
			return isLoaded;
		}

		public override bool Load()
		{
			if( m_allowDebug ) Debug.Log("VersionComponent.Load: reached");

			m_version = VersionData.FromString(Application.version);

			return true;
		}

		public override void Unload()
		{
			if( m_allowDebug ) Debug.Log("VersionComponent.Unload: reached");

			// Defaults to 0
			m_version = new VersionData(0, 0, 0);
		}

		public override void Reset()
		{
			if( m_allowDebug ) Debug.Log("FlowerShopComponent.Reset: reached");

			Unload();
			// Unload followed by Load sets the version to Application.version.
			Load();
		}
#endregion
	}
}
