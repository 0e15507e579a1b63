/*
 * Holds the player's item inventory and fires the data-changed event whenever the inventory
 * updates or is reset. Stored JSON is read through an inventory serializer keyed by
 * m_serializationKey. If that yields nothing, Load falls back to the defaults entry in the
 * Manifest, or to an empty inventory when no manifest is loaded. Listeners are attached only when
 * a new inventory object is created or deserialized. An existing inventory is refilled in place,
 * so its listeners keep working.
 */
using Alvotia.DataManagement;
using Alvotia.Inventory;
using Jalnodor.Libraries.Magic;
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using TinyJSON;

namespace Beldabex
{
	/// <summary>
	/// The Inventory Player Component holds the counts for all of the player items in the game.
	/// <para/>
	/// Add this component to the player root GameObject.
	/// </summary>
	public class ResourcesComponent : JsonableDataComponent
	{
		public Inventory<ItemData> Resources { get { return m_inventory; } }

		public bool m_allowDebug = true;

		[SerializeField] protected string m_defaultsKey = "player_defaults";
		[SerializeField] protected int m_initialCoins = 200;
		[SerializeField] protected int m_initialGems = 15;
		[SerializeField] protected int m_initialKeys = 5;

		protected Inventory<ItemData> m_inventory;
		private BeldabexInventoryJsonSerializer<Inventory<ItemData>, ItemData> m_serializer;

		private void Awake()
		{
			// The serializer is created in Awake, so Awake must run before any serialize or load
			// call, since those methods use it without a null check.
			m_serializer = new BeldabexInventoryJsonSerializer<Inventory<ItemData>, ItemData>(m_serializationKey);
		}

		#region JsonSerializable
		public override string SerializeToJsonString()
		{
			return m_serializer.Serialize(m_inventory);
		}

		public override JSONNode SerializeToJsonNode()
		{
			return m_serializer.CreateInventoryNode(m_inventory);
		}

		public override bool LoadFromJsonString(string json)
		{
			m_inventory = m_serializer.Deserialize(json);

			if( m_inventory == null )
			{
				// Load from the defaults
				Load();
			}
			else
			{
				RegisterInventoryListener();
			}
			// This is also true after the defaults fallback, because every branch of Load leaves
			// an inventory in place.
			return ( m_inventory != null );
		}

		public override bool LoadFromJsonNode(JSONNode jsonNode)
		{
			m_inventory = m_serializer.CreateInventory(jsonNode);

			if( m_inventory == null )
			{
				// Load from the defaults
				Load();
			}
			else
			{
				RegisterInventoryListener();
			}
			return ( m_inventory != null );
		}

		public override bool Load()
		{
			bool isManifestValid = (Jalnodor.Libraries.Magic.Manifest.Instance != null && Jalnodor.Libraries.Magic.Manifest.Instance.hasManifest);
			if( isManifestValid && m_serializer != null )
			{
				// The defaults are read as a plain dictionary, dumped back to JSON with TinyJSON
				// and parsed by the same serializer, so defaults and saved data share one format.
				Dictionary<string, object> dict = Manifest.Instance.GetValue<Dictionary<string, object>>(null, m_defaultsKey);
				string json = TinyJSON.JSON.Dump(dict);
				if( m_inventory == null )
				{
					m_inventory = m_serializer.Deserialize(json);
					// If the defaults cannot be deserialized, an empty inventory is used, so the
					// method still returns true.
					if( m_inventory == null )
					{	m_inventory = new Inventory<ItemData>(); }
					RegisterInventoryListener();
				}
				else
				{
					// An inventory already exists, so it is emptied and refilled from a temporary
					// copy rather than replaced. This keeps the event handlers attached to it.
					m_inventory.RemoveAll();

					// HACK: This is to work around the non-overridable way of the BeldabexInventoryJsonSErializer.CreateEntryFromNode.
					// .. If there is a more elegant way to handle this, we should update the Beldabex Inventory Serializer
					Inventory<ItemData> item = null;
					item = m_serializer.Deserialize(json);

					if( item != null )
					{
						InventoryEntry<ItemData>[] m_entries;
						item.CopyTo(out m_entries);
						foreach( InventoryEntry<ItemData> entry in m_entries )
						{
							m_inventory.AddEntry(entry, false, null);
						}
						item = null;
					}
				}
			}
			else  if( m_inventory == null )
			{
				m_inventory = new Inventory<ItemData>();
				RegisterInventoryListener();
			}
			else
			{
				// Without a manifest, an existing inventory is only emptied.
				m_inventory.RemoveAll();
			}
			return (m_inventory != null);
		}

		public override void Unload()
		{
			// The handlers stay on the dropped inventory. The next load creates a new object and
			// attaches fresh handlers to it.
			m_inventory = null;
		}

		public override void Reset()
		{
			if( m_allowDebug ) Debug.Log("Player.ResetExperienceAsync: Player XP is reseting");
			// Reset reloads the defaults into the existing inventory, or into a new one after
			// Unload.
			Load();
		}
		#endregion

		protected void RegisterInventoryListener()
		{
			m_inventory.InventoryUpdatedEvent += OnInventoryUpdated;
			m_inventory.InventoryResetEvent += OnInventoryReset;
		}

		#region Event Handlers
		protected void OnInventoryUpdated(string id, int count, GameObject origin, Inventory<ItemData> inventory)
		{
			FireDataChangedEvent();
		}

		protected void OnInventoryReset(Inventory<ItemData> inventory)
		{
			FireDataChangedEvent();
		}
		#endregion
	}
}
