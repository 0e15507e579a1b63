/*
 * Wraps a FlowerShopData object and moves it in and out of JSON through a FlowerShopSerializer.
 * Awake creates the data and subscribes to its arrangement, reward, decor shipment and uncollected
 * experience events, each of which raises FireDataChangedEvent. Loading parses text with
 * SimpleJSON and has the serializer fill the current data object by reference. Load and Reset
 * instead put a fresh, empty object in place and subscribe to it.
 */
using UnityEngine;

using TinyJSON;

using SimpleJSON;


namespace Beldabex
{
	public class FlowerShopComponent : JsonableDataComponent
	{
		//-----------------------------------------------------------------------//
		// Protected
		//-----------------------------------------------------------------------//
		protected FlowerShopData m_flowerShopData;
		
		protected FlowerShopSerializer m_serializer;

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
		public FlowerShopData flowerShopData { get { return m_flowerShopData; } }
		//-- Monobehaviour Lifecycle ---------------------------------------------//
		void Awake() 
		{
			m_serializer  = new FlowerShopSerializer( );	
            m_flowerShopData = new FlowerShopData();
			RegisterListeners();
		}
		
		//-- Public Delegate Methods ---------------------------------------------//
		public override string SerializeToJsonString()
		{ 
			// Built from the node form so the string and node outputs always match.
			string ret = SerializeToJsonNode().ToString();
			return ret;
		}

        public override JSONNode SerializeToJsonNode()
        {
			// An empty JSON object is returned when the data has been unloaded, never null.
			JSONNode ret = new JSONClass();

			if( m_flowerShopData != null )
			{	m_serializer.SaveFlowerShop( ref ret, m_flowerShopData );	}

            return ret;
        }

		public override bool LoadFromJsonString(string json)
		{
			if( m_allowDebug ) Debug.Log("FlowerShopComponent.LoadFromJsonString: reached");
			JSONNode jsonData = SimpleJSON.JSON.Parse( json );

			return LoadFromJsonNode( jsonData );
		}
		public override bool LoadFromJsonNode(JSONNode jsonNode)
		{    
            // Stays false when the node is null or when Unload has left the data null; loads then
            // fail until Load runs.
            bool ret = false;
            if( m_allowDebug ) Debug.Log("FlowerShopComponent.LoadFromJsonNode: reached");

            if( jsonNode != null )
			{
				if( m_flowerShopData != null )
				{ ret = m_serializer.LoadFlowerShop( jsonNode, ref m_flowerShopData ); }

			}	
			return ret;
		}

		public override bool Load()
		{
			if( m_allowDebug ) Debug.Log("FlowerShopComponent.Load: reached");
            // The previous object is not unsubscribed; it is simply no longer referenced here.
            m_flowerShopData = new FlowerShopData();
			RegisterListeners();
			return true;
		}	
		
		public override void Unload()
		{
			if( m_allowDebug ) Debug.Log("FlowerShopComponent.Unload: reached");
            if ( m_flowerShopData != null )
            {
                // Cleared before being dropped, so any other holder of the same object also sees
                // it empty.
                m_flowerShopData.Clear();
                m_flowerShopData = null;
            }
		}

		public override void Reset()
		{
			if( m_allowDebug ) Debug.Log("FlowerShopComponent.Reset: reached");
			// Unload first clears and drops the old data, then Load builds and subscribes a new
			// object.
			Unload();
			Load();
		}	

		//-- Protected Methods ---------------------------------------------------//
		protected void RegisterListeners()
		{			
            if (m_flowerShopData != null)
            {
                // Adding and removing an arrangement both map to the same handler, as do the
                // reward and shipment pairs.
                m_flowerShopData.OnArrangementAdded += OnArrangementsChanged;
                m_flowerShopData.OnArrangementRemoved += OnArrangementsChanged;

                m_flowerShopData.OnArrangementRewardAdded += OnRewardsChanged;
                m_flowerShopData.OnArrangementRewardRemoved += OnRewardsChanged;

                m_flowerShopData.OnDecorShipmentAdded += OnRewardShipmentsChanged;
                m_flowerShopData.OnDecorShipmentRemoved += OnRewardShipmentsChanged;

                // Uncollected experience has only an added event here.
                m_flowerShopData.OnUncollectedExperienceAdded += OnXPCollectionChanged;
            }
		}

		/// <summary>
		/// Every handler ignores its argument and only reports that the shop data changed.
		/// </summary>
		protected void OnArrangementsChanged(ArrangementData data)
		{ FireDataChangedEvent(); }

		protected void OnRewardsChanged(ArrangementRewardData data)
		{ FireDataChangedEvent(); }

        protected void OnRewardShipmentsChanged(DecorShipmentData data)
        { FireDataChangedEvent(); }

        protected void OnXPCollectionChanged(int amount, GameObject origin)
		{ FireDataChangedEvent(); }


	}
}
