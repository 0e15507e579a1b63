/*
 * Keeps an ordered list of Entity components, ticks the alive ones, lets callers find, remove and
 * notify them by tag or ID, and re-raises each member's change event as its own. Removal writes
 * null into the entity's slot rather than shrinking the list, and UpdateEntities is where those
 * nulls are compacted, so the searches and loops here check for null. Adding subscribes the
 * manager to the entity's change event and removing unsubscribes it, each followed by the matching
 * added or removed event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Alvotia.EntityManagement {
    public class EntityManager : MonoBehaviour {

        // Delegates/events
        //------------------------------
        /// <summary>
        /// Event fired when a new entity is added to the entity manager.
        /// </summary>
        public event Action<Entity> EntityAddedEvent;

        /// <summary>
        /// Event fired when an entity is removed from the entity manager.
        /// </summary>
        public event Action<Entity> EntityRemovedEvent;

        /// <summary>
        /// Event fired when one of the entities' values changes.
        /// </summary>
        public event Action<Entity> EntityChangedEvent;

        // Properties
        //------------------------------
        public List<Entity> Entities
        {
            // Returns the live list itself, including null slots not yet compacted, so a caller's
            // changes affect the manager directly.
            get { return m_entities; }
        }

        public bool AllowDebug
        {
            get
            {
                return m_allowDebug;
            }

            set
            {
                m_allowDebug = value;

                // Propagate state to entities
                foreach (Entity entity in m_entities)
                {
                    // Only entities already added receive the flag; entities added later keep
                    // their own setting. Null slots left by removals are skipped.
                    if (entity != null)
                        entity.m_allowDebug = m_allowDebug;
                }
            }
        }

        // Member data
        //------------------------------
        bool m_allowDebug;
        protected List<Entity> m_entities = new List<Entity>();
        protected List<Entity> m_entitiesToRemove = new List<Entity>();

        // Member methods
        //------------------------------
        public virtual void UpdateEntities(float deltaTime)
        {
            // With [A, null, B]: i=0 updates A; i=1 finds null, removes it, rereads the count as 2
            // and steps i back to 0, so the next pass at i=1 updates B. Entities appended during
            // the loop wait for the next tick unless a compaction rereads the count.
            int entitiesToUpdate = m_entities.Count;

            for (int i = 0; i < entitiesToUpdate; ++i)
            {                
                Entity entity = m_entities[i];

                if (entity == null)
                {
                    m_entities.RemoveAt(i);
                    entitiesToUpdate = m_entities.Count;
                    --i;
                } 
                else
                {
                    // Entities whose GameObject is inactive stay in the list but are not ticked.
                    if (entity.IsAlive)
                        entity.UpdateEntity(deltaTime);
                }
            }
        }

        public bool AddEntity(Entity entity)
        {
            bool didAdd = false;

            if (entity == null)
            {
                if(AllowDebug)
                    Debug.LogWarningFormat("EntityManager.AddEntity: null entity cannot be added to the manager");
            }
            else
            {
                // Duplicates are found by a linear search, so each add costs O(n) in the list
                // length.
                if (m_entities.Contains(entity))
                {
                    if (AllowDebug)
                        Debug.LogWarningFormat("EntityManager.AddEntity: Entity list already contains this entity");
                }
                else
                {
                    // Inserting at Count appends, so list order is insertion order, which decides
                    // the first match in the Find methods.
                    m_entities.Insert(m_entities.Count, entity);
                    // This subscription is what routes an entity's changes to the manager's
                    // EntityChangedEvent through OnEntityChanged.
                    entity.EntityChangedEvent += OnEntityChanged;
                    FireEntityAddedEvent(entity);
                    didAdd = true;
                }
            }

            return didAdd;
        }

        public bool RemoveEntity(Entity entity)
        {
            bool didRemove = m_entities.Contains(entity);

            if (didRemove)
            {
                m_entities[m_entities.IndexOf(entity)] = null; // Replace with null to keep indices pointing to correct elements
                entity.EntityChangedEvent -= OnEntityChanged;
                FireEntityRemovedEvent(entity);
            }

            return didRemove;
        }

        public void RemoveEntitiesWithTag(string tag = null)
        {
            List<Entity> entitiesToRemove;

            // Match by tag string
            if (tag != null)
            {
                entitiesToRemove = m_entities.FindAll(entity => entity != null ? (entity.tag == tag) : false);
            }
            else
            {
                // Clear entire list
                entitiesToRemove = m_entities;
            }

            // With a null tag this loop walks m_entities itself; that works because RemoveEntity
            // only nulls slots, so the captured count and indices don't shift, and the null check
            // skips emptied slots.
            for(int i = 0, count = entitiesToRemove.Count; i < count; ++i)
            {
                Entity entity = entitiesToRemove[i];
                if (entity == null)
                    continue;
                entity.EntityChangedEvent -= OnEntityChanged;
                RemoveEntity(entity);
            }
        }

        public void FindEntitiesWithTag(out List<Entity> entities, string tag = null)
        {
            entities = new List<Entity>();
            // A null tag is compared by equality here, unlike FindEntityByStateWithTag where null
            // means any tag; the caller's variable receives a new list.
            entities = m_entities.FindAll(entity => entity != null ? (entity.tag == tag) : false);
        }

        public void FindEntitiesByStateWithTag(bool isAlive, out List<Entity> entities, string tag = null)
        {
            FindEntitiesWithTag(out entities, tag);
            entities = entities.FindAll(entity => entity != null ? (entity.IsAlive == isAlive) : false);
        }

        public void FindEntityByStateWithTag(bool isAlive, out Entity entity, string tag = null)
        {
            // Returns the first match in list order, or null when none matches; a null tag matches
            // every tag.
            entity = m_entities.Find(e => e != null && e.IsAlive == isAlive && (tag == null ? true : e.tag == tag));
        }

        public void SendNotificationWithTag<T>(T notificationData, string tag = null)
        {
            // Null slots left by removals are skipped here.
            foreach (Entity entity in m_entities)
            {
                if (entity != null && entity.IsAlive)
                {
                    // A null or empty tag reaches every alive entity; adding entities from a
                    // handler changes the list during this foreach and makes the enumerator throw.
                    if (string.IsNullOrEmpty(tag) || entity.tag == tag)
                    {
                        entity.OnNotificationReceived<T>(notificationData);
                    }
                }
            }
        }

        public void RemoveEntitiesWithID(string id = null)
        {
            List<Entity> entitiesToRemove;

            // Match by ID string
            if (id != null)
            {
                // Same scheme as RemoveEntitiesWithTag, matching on ID instead of tag.
                entitiesToRemove = m_entities.FindAll(entity => entity != null ? (entity.ID == id) : false);
            }
            else
            {
                // Clear entire list
                entitiesToRemove = m_entities;
            }

            for (int i = 0, count = entitiesToRemove.Count; i < count; ++i)
            {
                Entity entity = entitiesToRemove[i];
                if (entity == null)
                    continue;
                entity.EntityChangedEvent -= OnEntityChanged;
                RemoveEntity(entity);
            }
        }

        public Entity GetEntity(string id)
        {
            // Returns the first non-null entity with this ID, or null; IDs are not checked for
            // uniqueness on add, so later duplicates are hidden.
            return m_entities.Find(e => e != null && e.ID == id);
        }

        public void FindEntitiesWithID(ref List<Entity> entities, string id = null)
        {
            // The list passed in is emptied, then the reference is pointed at a new list of
            // matches, so other holders of the old list see it empty.
            entities.Clear();
            entities = m_entities.FindAll(entity => entity != null ? (entity.ID == id) : false);
            entities.TrimExcess();
        }

        public void FindEntitiesByStateWithID(bool isAlive, ref List<Entity> entities, string id = null)
        {
            entities.Clear();
            // The result of the ID search is then narrowed to entities whose active state equals
            // isAlive.
            FindEntitiesWithID(ref entities, id);
            entities = entities.FindAll(entity => entity != null ? (entity.IsAlive == isAlive) : false);
            entities.TrimExcess();
        }

        public void FindEntityByStateWithID(bool isAlive, out Entity entity, string id = null)
        {
            // A null id matches any ID; the first match in list order wins.
            entity = m_entities.Find(e => e != null && e.IsAlive == isAlive && (id == null ? true : e.ID == id));
        }

        public void SendNotificationWithID<T>(T notificationData, string id = null)
        {
            foreach (Entity entity in m_entities)
            {
                if (entity != null && entity.IsAlive)
                {
                    if (string.IsNullOrEmpty(id) || entity.ID == id)
                    {
                        entity.OnNotificationReceived<T>(notificationData);
                    }
                }
            }
        }

        // Event Handlers
        //------------------------------
        protected void OnEntityChanged(Entity entity)
        {
            // Re-raises an entity's change as the manager's event, so listeners need only
            // subscribe to the manager.
            FireEntityChangedEvent(entity);
        }

        // Utility methods
        //------------------------------
        protected void FireEntityAddedEvent(Entity entity)
        {
            if (EntityAddedEvent != null)
            {
                EntityAddedEvent(entity);
            }
        }

        protected void FireEntityRemovedEvent(Entity entity)
        {
            if (EntityRemovedEvent != null)
            {
                EntityRemovedEvent(entity);
            }
        }

        protected void FireEntityChangedEvent(Entity entity)
        {
            if (EntityChangedEvent != null)
            {
                EntityChangedEvent(entity);
            }
        }
    }

}
