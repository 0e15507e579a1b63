/*
 * Owns an OrderBoardData of OrderData created in Awake and converts it to and from JSON with an
 * OrderBoardSerializer. The board's added, removed and changed order events and its reset event
 * all raise FireDataChangedEvent. Loading parses text with SimpleJSON and has the serializer fill
 * the board by reference. Load builds nothing, so Reset only empties the board through ResetOrders
 * and keeps the same object and its subscriptions.
 */
using UnityEngine;

using TinyJSON;

using SimpleJSON;


namespace Beldabex
{
	public class OrderBoardComponent : JsonableDataComponent
	{
		//-----------------------------------------------------------------------//
		// Protected
		//-----------------------------------------------------------------------//
		protected OrderBoardData<OrderData> m_orderBoardData;
		
		protected OrderBoardSerializer<OrderData> m_serializer;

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
		public OrderBoardData<OrderData> OrderBoard { get { return m_orderBoardData; } }

		//-- Monobehaviour Lifecycle ---------------------------------------------//
		void Awake() 
		{
			// The board is created and subscribed once here, which is why Load has nothing to do.
			m_orderBoardData = new OrderBoardData<OrderData>();
			m_serializer  = new OrderBoardSerializer<OrderData>();	
			m_orderBoardData.OrderAddedEvent += OnBoardChanged;
			m_orderBoardData.OrderRemovedEvent += OnBoardChanged;
			m_orderBoardData.OrderChangedEvent += OnBoardChanged;
			m_orderBoardData.OrdersResetEvent += OnBoardReset;
		}
		
		//-- Public Delegate Methods ---------------------------------------------//
		public override string SerializeToJsonString()
		{ 
			string ret = SerializeToJsonNode().ToString();
			return ret;
		}

        public override JSONNode SerializeToJsonNode()
        {
			// An empty JSON object when the board is null, never a null node.
			JSONNode ret = new JSONClass();
            // ORDER OF OPERATION is important here...
			if( m_orderBoardData != null )
			{	m_serializer.SaveOrderBoard( ref ret, m_orderBoardData );	}

            return ret;
        }

		public override bool LoadFromJsonString(string json)
		{
			if( m_allowDebug ) Debug.Log("OrderBoardComponent.LoadFromJsonString: reached");
			JSONNode jsonData = SimpleJSON.JSON.Parse( json );

			return LoadFromJsonNode( jsonData );
		}
		public override bool LoadFromJsonNode(JSONNode jsonNode)
		{    
            // False for a null node, or when the serializer reports the board could not be loaded.
            bool ret = false;
            if( m_allowDebug ) Debug.Log("OrderBoardComponent.LoadFromJsonNode: reached");

            if( jsonNode != null )
			{
				if( m_orderBoardData != null )
				{ ret = m_serializer.LoadOrderBoard( jsonNode, ref m_orderBoardData ); }

			}	
			return ret;
		}

		public override bool Load()
		{
			// Nothing to rebuild; a board without saved data is simply the empty board from Awake.
			return true;
			
		}	
		
		public override void Unload()
		{
            // The board is emptied in place rather than dropped, so the handlers subscribed in
            // Awake still fire.
            if ( m_orderBoardData != null )
            {   m_orderBoardData.ResetOrders();    }
		}

		public override void Reset()
		{
			if( m_allowDebug ) Debug.Log("OrderBoardComponent.Reset: reached");
            Unload();
            Load();
		}	

		//-- Protected Methods ---------------------------------------------------//
		protected void OnBoardChanged(OrderData order)
		{ FireDataChangedEvent(); }

		protected void OnBoardReset()
		{ FireDataChangedEvent(); }

	}
}
