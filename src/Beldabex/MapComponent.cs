/*
 * Serializes and restores the map's entities through a MapCtrl supplied from outside via the
 * MapCtrl property, using a MapEntitySerializer built in Awake. Until a controller is assigned,
 * serializing returns null and JSON loads return false. Assigning a different controller
 * subscribes to its entity added, removed and changed events, each raising FireDataChangedEvent.
 * Load reads the map defaults from the manifest under the defaults key and then this component's
 * serialization key, and loads them into the current controller. Reset unloads the controller
 * before that.
 */
using UnityEngine;

using TinyJSON;
using Alvotia.EntityManagement;
using Jalnodor.Libraries.Magic;

using SimpleJSON;

using System.Collections.Generic;

namespace Beldabex
{
	public class MapComponent : JsonableDataComponent
	{
		//-----------------------------------------------------------------------//
		// Protected
		//-----------------------------------------------------------------------//
		protected MapCtrl m_mapCtrl;
		protected MapEntitySerializer m_serializer;

        //-----------------------------------------------------------------------//
		// Public
		//-----------------------------------------------------------------------//
		public bool m_allowDebug = true;

		//-----------------------------------------------------------------------//
		// Inspector Fields
		//-----------------------------------------------------------------------//
		[SerializeField]
		protected string m_defaultsKey = "player_defaults";

		//=======================================================================//
		// Setters and Getters
		//=======================================================================//
		public MapCtrl MapCtrl { 
			get{ return m_mapCtrl; }
			// Re-assigning the same controller does nothing, so its handlers are not added twice;
			// assigning null stores it and subscribes nothing.
			set {
				if( m_mapCtrl != value )
				{ 
					m_mapCtrl = value;
					RegisterListeners();
				}
			} 
		}
		
		//-- Monobehaviour Lifecycle ---------------------------------------------//
		void Awake() 
		{				
			m_mapCtrl = null;
			m_serializer = new MapEntitySerializer();
		}
		
		//-- Public Delegate Methods ---------------------------------------------//
		public override string SerializeToJsonString()
		{ 
			JSONNode node = SerializeToJsonNode();
			string ret = node != null ? node.ToString() : null;
			return ret;
		}

		public override JSONNode SerializeToJsonNode()
		{
			// Stays null while no controller is assigned, so SerializeToJsonString then
			// returns null as well.
			JSONNode ret = null;
			if( m_mapCtrl != null )
			{ ret = m_serializer.SaveMap( m_mapCtrl ); }
			if( m_allowDebug ) Debug.LogFormat("<color=brown>MapComponent</color>.SerializeToJsonNode: reached \n{0}", ret != null ? ret.ToString() : "null");
			return ret;
		}

		public override bool LoadFromJsonString(string json)
		{
			if( m_allowDebug ) Debug.Log("MapComponent.LoadFromJsonString: reached");
			JSONNode jsonData = SimpleJSON.JSON.Parse( json );
				
			return LoadFromJsonNode( jsonData );
		}

		public override bool LoadFromJsonNode(JSONNode jsonNode)
		{   
			if( m_allowDebug ) Debug.LogFormat("<color=brown>MapComponent</color>.LoadFromJsonNode: reached \n{0}", jsonNode != null ? jsonNode.ToString() : "null");
			bool ret = false;
			// Both a node and a controller are needed; without a controller there is nothing to
			// load into.
			if( jsonNode != null && m_mapCtrl != null )
			{
				ret = m_serializer.LoadMap( jsonNode , m_mapCtrl );	
			}
			return ret;
		}

		public override bool Load()
		{

			if( m_allowDebug ) Debug.Log("MapComponent.Load: reached");
			bool ret = false;
            // The map defaults sit under the defaults key and, inside it, under this component's
            // serialization key.
            string json = TinyJSON.JSON.Dump(Manifest.Instance.GetValue<Dictionary<string, object>>(null, m_defaultsKey, m_serializationKey ));
			JSONNode jsonData = SimpleJSON.JSON.Parse( json );
			if ( m_serializer != null )
			{	
				ret = m_serializer.LoadMap( jsonData , m_mapCtrl );	
			}
			return ret;
			
		}	
		
		public override void Unload()
		{
			// Unloading goes to the controller; the controller reference itself is kept for the
			// following Load.
			if( m_mapCtrl != null) 	
			{	m_mapCtrl.Unload();		}
		}

		public override void Reset()
		{
			if( m_allowDebug ) Debug.Log("MapComponent.Reset: reached");
			// Order matters: the controller is emptied before the defaults are loaded into it.
			Unload();
			Load();
		}	

		//-- Protected Methods ---------------------------------------------------//
		protected void RegisterListeners()
		{			
			if ( m_mapCtrl != null )
			{
				m_mapCtrl.EntityAddedEvent		+= OnMapChanged;
				m_mapCtrl.EntityRemovedEvent	+= OnMapChanged;
				m_mapCtrl.EntityChangedEvent	+= OnMapChanged;
			}
		}

		/// <summary>
		/// The changed entity is ignored; any add, remove or change counts as a data change.
		/// </summary>
		protected void OnMapChanged(Entity entity ) 
		{ FireDataChangedEvent(); }


	}
}
