/*
 * Holds the player's SocialData and writes it to and reads it from JSON through
 * SocialDataSerializer. Awake creates empty data, Load replaces it with a new empty object, and
 * Unload clears and drops it. String loading parses the text and passes the node to
 * LoadFromJsonNode.
 */
using UnityEngine;
using Alvotia.DataManagement;
using SimpleJSON;
using Alvotia;

namespace Beldabex
{
	/// <summary>
	/// Controller for managing the player's social data.
	/// <para/>
	/// Social data is things such as Facebook information, who the player has visited, personal best trys, etc.
	/// </summary>
	public class SocialComponent : JsonableDataComponent
	{
		public bool m_allowDebug = true;

		public SocialData socialData { get { return m_socialData; } }

		[SerializeField] protected string m_defaultsKey = "player_defaults";
		protected SocialData m_socialData;
		protected SocialDataSerializer m_serializer;

		private void Awake()
		{
			m_serializer = new SocialDataSerializer();
			m_socialData = new SocialData();
			// RegisterListeners has no body inside its null check, so this call attaches nothing.
			RegisterListeners();
		}

#region JsonableDataComponent
		public override string SerializeToJsonString()
		{
			string newJson = SerializeToJsonNode().ToString();
			return newJson;
		}

		public override JSONNode SerializeToJsonNode()
		{
			// With no data, an empty JSON object is returned.
			JSONNode root = new JSONClass();

			if( m_socialData != null )
			{
				m_serializer.SaveSocialData(ref root, m_socialData);
			}
			return root;
		}

		public override bool LoadFromJsonString(string json)
		{
			if( m_allowDebug ) Debug.Log("SocialComponent.LoadFromJsonString: reached");

			JSONNode root = JSON.Parse(json);
			return LoadFromJsonNode(root);
		}

		public override bool LoadFromJsonNode(JSONNode jsonNode)
		{
			if( m_allowDebug ) Debug.Log("SocialComponent.LoadFromJsonNode: reached");

			bool isLoaded = false;

			// After Unload without a following Load, m_socialData is null, so this returns false
			// without reading the node. A null node also gives false.
			if( jsonNode != null && m_socialData != null )
			{
				isLoaded = m_serializer.LoadSocialData(jsonNode, ref m_socialData);
			}
			return isLoaded;
		}

		public override bool Load()
		{
			if( m_allowDebug ) Debug.Log("SocialComponent.Load: reached");

			// Load starts from a new, empty SocialData and always returns true.
			m_socialData = new SocialData();

			RegisterListeners();
			return true;
		}

		public override void Unload()
		{
			if( m_allowDebug ) Debug.Log("SocialComponent.Unload: reached");
			if( m_socialData != null )
			{
				m_socialData.Clear();
				m_socialData = null;
			}
		}

		public override void Reset()
		{
			if( m_allowDebug ) Debug.Log("SocialComponent.Reset: reached");

			// Unload followed by Load leaves a new, empty SocialData.
			Unload();
			Load();
		}
#endregion

		protected void RegisterListeners()
		{
			if( m_socialData != null )
			{
			}
		}
	}

}
