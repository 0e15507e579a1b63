/*
 * Holds an ItemAquisitionData object and converts it to and from JSON through an
 * ItemAquisitionSerializer built in Awake. Loading parses text with SimpleJSON and has the
 * serializer fill the current data object by reference. The object's StateDataChangedEvent raises
 * FireDataChangedEvent. Unload only logs, so Reset comes down to Load putting a new, empty data
 * object in place and subscribing to it.
 */
using UnityEngine;

using TinyJSON;

using SimpleJSON;


namespace Beldabex
{
	public class ItemAquisitionComponent : JsonableDataComponent
	{
		//-----------------------------------------------------------------------//
		// Protected
		//-----------------------------------------------------------------------//
		protected ItemAquisitionSerializer m_serializer;
	    protected ItemAquisitionData m_itemAquisitionData;

        //-----------------------------------------------------------------------//
		// Public
		//-----------------------------------------------------------------------//
		public bool m_allowDebug = true;

        
		//=======================================================================//
		// Setters and Getters
		//=======================================================================//		
        public ItemAquisitionData ItemAquisitionData  {  get { return m_itemAquisitionData; } }

		//-- Monobehaviour Lifecycle ---------------------------------------------//
		void Awake() 
		{
			m_serializer  = new ItemAquisitionSerializer( );	
            // Listened to from the start: a saved player's items are loaded into this data, not
            // through Load, and their changes must mark the player dirty too.
            m_itemAquisitionData = new ItemAquisitionData();
            RegisterListeners();
		}
		
		//-- Public Delegate Methods ---------------------------------------------//
		public override string SerializeToJsonString()
		{ 
			// Built from the node form so both outputs agree; the node is an empty JSON object if
			// the data is null.
			string ret = SerializeToJsonNode().ToString();
			return ret;
		}

        public override JSONNode SerializeToJsonNode()
        {
			JSONNode ret = new JSONClass();
            // ORDER OF OPERATION is important here...
			if( m_itemAquisitionData != null )
			{	m_serializer.SaveItemAquisitionData( ref ret, m_itemAquisitionData );	}

            return ret;
        }

		public override bool LoadFromJsonString(string json)
		{
			if( m_allowDebug ) Debug.Log("ItemAquisitionComponent.LoadFromJsonString: reached");
			JSONNode jsonData = SimpleJSON.JSON.Parse( json );

			return LoadFromJsonNode( jsonData );
		}
		public override bool LoadFromJsonNode(JSONNode jsonNode)
		{    
            // False when the node is null or the serializer reports failure.
            bool ret = false;
            if( m_allowDebug ) Debug.Log("ItemAquisitionComponent.LoadFromJsonNode: reached");

            if( jsonNode != null )
			{
				if( m_itemAquisitionData != null )
				{ ret = m_serializer.LoadItemAquisitionData( jsonNode, ref m_itemAquisitionData ); }
			}	
			return ret;
		}

		public override bool Load()
		{
			if( m_allowDebug ) Debug.Log("ItemAquisitionComponent.Load: reached");
            // The old object is replaced, not cleared; its handler stays on it, but it is no
            // longer referenced here.
            m_itemAquisitionData = new ItemAquisitionData();
			RegisterListeners();
			return true;
		}	
		
		public override void Unload()
		{
			// Nothing is released, so the data stays readable until Load replaces it.
			if( m_allowDebug ) Debug.Log("ItemAquisitionComponent.Unload: reached");
		}

		public override void Reset()
		{
			if( m_allowDebug ) Debug.Log("ItemAquisitionComponent.Reset: reached");
			Unload();
			Load();
		}	

		//-- Protected Methods ---------------------------------------------------//
		protected void RegisterListeners()
		{			
            // The only event watched; every state change of the data marks this component's data
            // as changed.
            m_itemAquisitionData.StateDataChangedEvent += OnStateDataChanged;
		}

		protected void OnStateDataChanged()
		{ FireDataChangedEvent(); }

	}
}
