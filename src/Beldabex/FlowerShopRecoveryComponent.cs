/*
 * Keeps a FlowerShopRecoveryData object and converts it to and from JSON with a
 * FlowerShopRecoverySerializer built in Awake. Loading parses text into a SimpleJSON node and has
 * the serializer fill the existing data object by reference. Serializing returns an empty JSON
 * object when the data is null. Unload clears and drops the data and Load puts a new empty object
 * in place, so Reset leaves a blank state. No events of the data are subscribed, so this component
 * never raises FireDataChangedEvent itself.
 */
using UnityEngine;

using TinyJSON;

using SimpleJSON;


namespace Beldabex
{
	public class FlowerShopRecoveryComponent : JsonableDataComponent
	{
		//-----------------------------------------------------------------------//
		// Protected
		//-----------------------------------------------------------------------//
	
		protected FlowerShopRecoveryData m_flowerShopRecoveryData = new FlowerShopRecoveryData();
		
		/// <summary>
		/// Created in Awake; the field initializer above supplies the data before any Load.
		/// </summary>
		protected FlowerShopRecoverySerializer m_serializer;

        //-----------------------------------------------------------------------//
		// Public
		//-----------------------------------------------------------------------//
		public bool m_allowDebug = true;
	
		//=======================================================================//
		// Setters and Getters
		//=======================================================================//
		public FlowerShopRecoveryData flowerShopRecoveryData { get { return m_flowerShopRecoveryData; } }
		//-- Monobehaviour Lifecycle ---------------------------------------------//
		void Awake() 
		{
			m_serializer  = new FlowerShopRecoverySerializer( );	
		}
		
		//-- Public Delegate Methods ---------------------------------------------//
		public override string SerializeToJsonString()
		{ 
			string ret = SerializeToJsonNode().ToString();
			return ret;
		}

        public override JSONNode SerializeToJsonNode()
        {
			JSONNode ret = new JSONClass();
            // ORDER OF OPERATION is important here...
			if( m_flowerShopRecoveryData != null )
			{	m_serializer.SaveFlowerShopRecovery( ref ret, m_flowerShopRecoveryData );	}

            return ret;
        }

		public override bool LoadFromJsonString(string json)
		{
			if( m_allowDebug ) Debug.Log("FlowerShopRecoveryComponent.LoadFromJsonString: reached");
			JSONNode jsonData = SimpleJSON.JSON.Parse( json );

			return LoadFromJsonNode( jsonData );
		}
		public override bool LoadFromJsonNode(JSONNode jsonNode)
		{    
            // Stays false for a null node, or after Unload until Load has created new data.
            bool ret = false;
            if( m_allowDebug ) Debug.Log("FlowerShopRecoveryComponent.LoadFromJsonNode: reached");

            if( jsonNode != null )
			{
				if( m_flowerShopRecoveryData != null )
				{ ret = m_serializer.LoadFlowerShopRecovery( jsonNode, ref m_flowerShopRecoveryData ); }

			}	
			return ret;
		}

		public override bool Load()
		{
			if( m_allowDebug ) Debug.Log("FlowerShopRecoveryComponent.Load: reached");
            // Replaces the object rather than clearing it, so the serializer's next load fills the
            // new one.
            m_flowerShopRecoveryData = new FlowerShopRecoveryData();
			return true;
		}	
		
		public override void Unload()
		{
			if( m_allowDebug ) Debug.Log("FlowerShopRecoveryComponent.Unload: reached");
            if ( m_flowerShopRecoveryData != null )
            {
                m_flowerShopRecoveryData.Clear();
                m_flowerShopRecoveryData = null;
            }
		}

		public override void Reset()
		{
			if( m_allowDebug ) Debug.Log("FlowerShopRecoveryComponent.Reset: reached");
			Unload();
			Load();
		}			

	}
}
