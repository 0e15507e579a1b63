/*
 * Holds the decor inventory as a FixedSizeInventory of DecorItemData and converts it to and from
 * JSON through a DecorInventorySerializer built in Awake from the inherited serialization key.
 * Loading from a string or a node replaces the inventory. When that yields null, Load rebuilds it
 * from the manifest's defaults entry, or as an empty inventory when no manifest is loaded. Each
 * inventory this component creates gets listeners that turn its size, update and reset events into
 * FireDataChangedEvent. Awake has to run first, since every load and serialize call goes through
 * the serializer.
 */
using UnityEngine;

using TinyJSON;
using Alvotia;
using Alvotia.Inventory;

using Jalnodor.Libraries.Magic;

using SimpleJSON;

using System.Collections.Generic;

namespace Beldabex
{
	/// <summary>
	/// Deals with the objects representing the decor inventory  e.g. the shop.
	/// </summary>
	public class DecorInventoryComponent : JsonableDataComponent
	{
		//-----------------------------------------------------------------------//
		// Protected
		//-----------------------------------------------------------------------//
		protected FixedSizeInventory<DecorItemData> m_inventory;	
		/// <summary>
		/// Created in Awake; every other method uses it without a null check.
		/// </summary>
		protected DecorInventorySerializer m_serializer;

        //-----------------------------------------------------------------------//
		// Public
		//-----------------------------------------------------------------------//
		public bool m_allowDebug = true;
		//-----------------------------------------------------------------------//
		// Inspector Fields
		//-----------------------------------------------------------------------//
		[SerializeField]
		protected string m_defaultsKey = "player_defaults";
		
		[SerializeField]
		protected long m_defaultInventorySize = 50;

		//=======================================================================//
		// Setters and Getters
		//=======================================================================//
		public FixedSizeInventory<DecorItemData> Inventory { get { return m_inventory; } }

	
		//-- Monobehaviour Lifecycle ---------------------------------------------//
		void Awake() 
		{
			m_serializer  = new DecorInventorySerializer( m_serializationKey );
		}

		//-- Public Delegate Methods ---------------------------------------------//
		public override string SerializeToJsonString()
		{
			return m_serializer.Serialize( m_inventory );
		}

		public override JSONNode SerializeToJsonNode()
		{
			return m_serializer.CreateInventoryNode( m_inventory );	
		}

		/// <summary>
		/// Load leaves an inventory in place on every path, so text that fails to deserialize still
		/// returns true, now holding the defaults.
		/// </summary>
		public override bool LoadFromJsonString(string json)
		{
			m_inventory = m_serializer.Deserialize( json );
			if (m_inventory == null)
			{	Load(); }
			else
			{	RegisterInventoryListener(); }
			return !( m_inventory == null );
		}	
		public override bool LoadFromJsonNode(JSONNode jsonNode)
		{
			m_inventory = m_serializer.CreateInventory( jsonNode );
			if (m_inventory == null)
			{	Load(); }
			else
			{	RegisterInventoryListener(); }
			return !( m_inventory == null );
		}

		public override bool Load()
		{
            if (Manifest.Instance != null && Manifest.Instance.hasManifest)            
			{                   
				Dictionary<string, object> d = Manifest.Instance.GetValue< Dictionary<string, object> >(null, m_defaultsKey );
				string json = TinyJSON.JSON.Dump(d);
				
				// A first load builds a new inventory and subscribes to it; later loads clear and
				// refill the existing object so the listeners already attached keep working.
				if (m_inventory == null)
				{
					m_inventory = m_serializer.Deserialize( json );
					if (m_inventory == null)
					{	m_inventory = new FixedSizeInventory<DecorItemData>(); }
					RegisterInventoryListener();
				}
				else
				{
					m_inventory.RemoveAll();
					FixedSizeInventory<DecorItemData> defaultInventory = m_serializer.Deserialize( json );
					if ( defaultInventory != null )                    
					{
						// The size is copied from the defaults before the entries are added back,
						// and the hard size limit is switched off.
						m_inventory.SetSize( defaultInventory.Size);
						m_inventory.IsHardSizeLimit = false;
						InventoryEntry<DecorItemData>[] arrEntries;
						defaultInventory.CopyTo( out arrEntries );
						foreach (InventoryEntry<DecorItemData> entry in arrEntries)
						{
							m_inventory.AddEntry(entry, false);
						}
						defaultInventory = null;
					}
				}
			}
			else
			{
				// Without a manifest the defaults are unavailable, so the result is an empty
				// inventory.
				if (m_inventory == null)
				{
					m_inventory = new FixedSizeInventory<DecorItemData>();					
					RegisterInventoryListener();
				}
				else
				{
					m_inventory.RemoveAll();	
				}
			}				
			
			return !(m_inventory == null);
		}
		
		/// <summary>
		/// The next Load finds the field null and builds and subscribes a fresh inventory.
		/// </summary>
		public override void Unload()
		{
            m_inventory = null;
		}	
		
		/// <summary>
		/// When an inventory exists, Reset empties and refills that same object rather than
		/// replacing it.
		/// </summary>
		public override void Reset()
		{
			Load();
		}	

		//-- Protected Methods ---------------------------------------------------//
		protected void RegisterInventoryListener()
		{			
			// Called only right after a new inventory is assigned, so each inventory object gets
			// one set of handlers.
			m_inventory.InventoryChangedSizeEvent	+= OnInventorySizeChanged;
			m_inventory.InventoryUpdatedEvent		+= OnInventoryUpdated;
			m_inventory.InventoryResetEvent			+= OnInventoryReset;
		}

		/// <summary>
		/// The three handlers ignore their arguments and only report that the data changed.
		/// </summary>
		protected void OnInventorySizeChanged(long size, FixedSizeInventory<DecorItemData> inventory)
		{ FireDataChangedEvent(); }

		protected void OnInventoryUpdated(string id, int count, GameObject origin, Inventory<DecorItemData> inventory)
		{ FireDataChangedEvent(); }

		protected void OnInventoryReset(Inventory<DecorItemData> inventory)
		{ FireDataChangedEvent(); }

	}
}
