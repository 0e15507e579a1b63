/*
 * Holds the greenhouse inventory as a FixedSizeInventory of GreenhouseItemData and converts it to
 * and from JSON with a GreenhouseInventorySerializer built in Awake. A JSON load replaces the
 * inventory and falls back to Load when the result is null. Load fills the inventory from the
 * manifest's defaults entry when a manifest is loaded and the serializer exists, or leaves an
 * empty inventory otherwise. Each inventory created here is subscribed once, so that its size,
 * update and reset events raise FireDataChangedEvent.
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
	/// Deals with the objects representing the greenhouse inventory e.g. the flower pots, seeds, plants,etc.
	/// </summary>
	public class GreenhouseComponent : JsonableDataComponent
	{
		//-----------------------------------------------------------------------//
		// Protected
		//-----------------------------------------------------------------------//
		protected FixedSizeInventory<GreenhouseItemData> m_inventory;	
		/// <summary>
		/// Set in Awake; Load checks it, but the JSON and serialize methods use it directly.
		/// </summary>
		protected GreenhouseInventorySerializer m_serializer;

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
		protected long m_defaultInventorySize = 500;

		//=======================================================================//
		// Setters and Getters
		//=======================================================================//
		public FixedSizeInventory<GreenhouseItemData> Inventory { get { return m_inventory; } }

	
		//-- Monobehaviour Lifecycle ---------------------------------------------//
		void Awake() 
		{
			m_serializer  = new GreenhouseInventorySerializer( m_serializationKey );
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
		/// Because Load leaves an inventory on every path, this returns true even when the text
		/// fails to deserialize, with defaults loaded instead.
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
            bool loadedManifest = ( Manifest.Instance != null && Manifest.Instance.hasManifest );

            // The serializer check sends a Load made before Awake down the empty-inventory path
            // instead of failing.
            if ( loadedManifest && m_serializer != null )            
			{                               
				Dictionary<string, object> d = Manifest.Instance.GetValue< Dictionary<string, object> >(null, m_defaultsKey );
				string json = TinyJSON.JSON.Dump(d);
				
				// A first load creates and subscribes; later loads clear and refill the same
				// object so existing subscribers keep receiving events.
				if (m_inventory == null)
				{
					m_inventory = m_serializer.Deserialize( json );
					if (m_inventory == null)
					{	m_inventory = new FixedSizeInventory<GreenhouseItemData>(); }
					RegisterInventoryListener();
				}
				else
				{
					m_inventory.RemoveAll();
					FixedSizeInventory<GreenhouseItemData> defaultInventory = null;
                    defaultInventory = m_serializer.Deserialize(json);
                    if ( defaultInventory != null )
					{
						// Only the size is copied from the defaults; the hard size limit keeps
						// whatever value the inventory already had.
						m_inventory.SetSize( defaultInventory.Size);
						InventoryEntry<GreenhouseItemData>[] arrEntries;
						defaultInventory.CopyTo( out arrEntries );
						foreach (InventoryEntry<GreenhouseItemData> entry in arrEntries)
						{
							m_inventory.AddEntry(entry, false);
						}
						defaultInventory = null;
					}
				}
			}
			else
			{
				// With no manifest or no serializer the inventory is simply emptied, or created
				// empty on the first call.
				if (m_inventory == null)
				{
					m_inventory = new FixedSizeInventory<GreenhouseItemData>();					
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
		/// The next Load sees null and builds and subscribes a fresh inventory.
		/// </summary>
		public override void Unload()
		{
            m_inventory = null;
		}	
		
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
		/// Arguments are ignored; any change just marks the data as changed.
		/// </summary>
		protected void OnInventorySizeChanged(long size, FixedSizeInventory<GreenhouseItemData> inventory)
		{ FireDataChangedEvent(); }

		protected void OnInventoryUpdated(string id, int count, GameObject origin, Inventory<GreenhouseItemData> inventory)
		{ FireDataChangedEvent(); }

		protected void OnInventoryReset(Inventory<GreenhouseItemData> inventory)
		{ FireDataChangedEvent(); }

	}
}
