using UnityEngine;
using System.Collections.Generic;

namespace Alvotia.EntityManagement
{
	public class EntityManagementTest : MonoBehaviour
	{
        // Member data
        public GameObject m_entityPrototype;
        /// <summary>
        /// Must be assigned in the inspector; Update dereferences it every frame.
        /// </summary>
        public EntityManager m_entityManager;

        private Entity m_lastEntityCreated = null;
        private bool m_outputNextUpdate;
        /// <summary>
        /// Added to Time.deltaTime on every update so the arrow keys can speed up or slow down the
        /// simulated time step.
        /// </summary>
        private float m_timeCtrl = 0.0f;
        
        /// <summary>
        /// Example: three presses of the up arrow add 0.75 seconds to every tick; pressing down can
        /// make the step negative.
        /// </summary>
        private float m_incrementVal = 0.25f;

        // Use this for initialization
        void Start () 
		{
		
		}
		
		// Update is called once per frame
		void Update () 
		{
            // Check input
            CheckInput();

            // Update entity manager
            m_entityManager.AllowDebug = m_outputNextUpdate;
            // Debug output is only enabled for the one update after Left Ctrl+8, then reset on the
            // next line.
            m_entityManager.UpdateEntities(Time.deltaTime + m_timeCtrl);
            m_outputNextUpdate = false;
        }

        // Handle key board input
        void CheckInput()
        {
            // Find all entities with friendly tag
            if (Input.GetKey(KeyCode.RightControl) && Input.GetKeyDown(KeyCode.Alpha1))
            {
                FindAllEntitiesWithTag("friendly");
            }            

            // Find all entities with enemy tag
            if (Input.GetKey(KeyCode.RightControl) && Input.GetKeyDown(KeyCode.Alpha2))
            {
                FindAllEntitiesWithTag("enemy");
            }

            // Add one new entity with friendly tag
            if (Input.GetKey(KeyCode.RightControl) && Input.GetKeyDown(KeyCode.Alpha3))
            {
                // Right Ctrl with 1–6 search or add by tag; Left Ctrl with the number keys does
                // alive-state searches, re-adds, clears, stress tests and notifications.
                AddEntity(null, "friendly", true);
            }

            // Add one new entity with friendly tag set to isAlive false
            if (Input.GetKey(KeyCode.RightControl) && Input.GetKeyDown(KeyCode.Alpha4))
            {
                AddEntity(null, "friendly", false);
            }

            // Add one new entity with enemy tag
            if (Input.GetKey(KeyCode.RightControl) && Input.GetKeyDown(KeyCode.Alpha5))
            {
                AddEntity(null, "enemy", true);
            }

            // Add one new entity with enemy tag set to isAlive false
            if (Input.GetKey(KeyCode.RightControl) && Input.GetKeyDown(KeyCode.Alpha6))
            {
                AddEntity(null, "enemy", false);
            }

            // Find all alive entities with friendly tag
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Alpha1))
            {
                FindAllAliveEntities(true, "friendly");
            }

            // Find all non-alive entities with friendly tag
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Alpha2))
            {
                FindAllAliveEntities(false, "friendly");
            }


            // Find all alive entities with enemy tag
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Alpha3))
            {
                FindAllAliveEntities(true, "enemy");
            }

            // Find all non-alive entities with enemy tag
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Alpha4))
            {
                FindAllAliveEntities(false, "enemy");
            }

            // Add last entity created
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Alpha5))
            {
                // Re-adding the last entity exercises the duplicate check in the manager, which
                // refuses it and logs a warning.
                AddEntity(m_lastEntityCreated);
            }

            // Remove all entities with the last created entity's tag
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Alpha6))
            {
                // Guarded because no entity has been created yet until an add succeeds.
                if (m_lastEntityCreated != null)
                {
                    ClearEntities(m_lastEntityCreated.tag);
                }
            }

            // Remove all entities
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Alpha7))
            {
                ClearEntities();
            }

            // Output next update
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Alpha8))
            {
                m_outputNextUpdate = true;
            }

            // Stress test
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Alpha9))
            {
                StressTest();
            }

            // Send notification
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Alpha0))
            {
                SendNotification();
            }

            // Control time
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.UpArrow))
            {
                m_timeCtrl += m_incrementVal;
            }

            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.DownArrow))
            {
                m_timeCtrl -= m_incrementVal;
            }
        }

        void FindAllEntitiesWithTag(string tag)
        {
            // Search for one or more entities with tag
            List<Entity> entities;
            // The out list is always a new list, so it is never null even when nothing matches.
            m_entityManager.FindEntitiesWithTag(out entities, tag);

            Debug.LogFormat("The following entities were found:");

            foreach (Entity entity in entities)
            {
                Debug.Log(entity.ToString());
            }
        }

        void FindAllAliveEntities(bool isAlive = true, string tag = null)
        {
            // Search for one or more entities with tag
            List<Entity> entities;
            // A null tag matches only entities whose tag compares equal to null, because the
            // manager compares tags directly.
            m_entityManager.FindEntitiesByStateWithTag(isAlive, out entities, tag);

            Debug.LogFormat("The following entities were found:");

            foreach (Entity entity in entities)
            {
                Debug.LogFormat("{0} IsAlive={1}", entity.ToString(), entity.IsAlive);
            }
        }

        void AddEntity(Entity entity = null, string tag = "", bool isAlive = true)
        {
            Entity entityToAdd = entity;

            if (entityToAdd == null)
            {
                // Instantiate the prototype so we have an object to use
                GameObject gameObject = (GameObject)GameObject.Instantiate(m_entityPrototype);
                entityToAdd = gameObject.GetComponent<Entity>();
                // Time.time is the same for every entity made within one frame, so IDs from a
                // stress test are not unique.
                entityToAdd.ID = Time.time.ToString();
                // Unity requires the tag to exist in the project's tag list, or assigning it
                // throws.
                entityToAdd.tag = tag;
                // Set after tagging so an entity created dead is already deactivated before it
                // reaches the manager.
                entityToAdd.IsAlive = isAlive;
            }

            bool entityAdded = m_entityManager.AddEntity(entityToAdd);

            if (entityAdded)
            {
                Debug.LogFormat("AddEntity: Adding entity {0} was successful", entityToAdd.ToString());

                // Set last entity created to the entity we just added
                m_lastEntityCreated = entityToAdd;
            }
            else
            {
                // Alert that the entity could not be added
                Debug.LogFormat("AddEntity: Entity {0} was already added to the manager", entityToAdd.ToString());
            }
        }

        void ClearEntities(string tag = "")
        {
            // The empty string is mapped to null, which the manager treats as "remove everything".
            m_entityManager.RemoveEntitiesWithTag(tag == string.Empty ? null : tag);

            string message = string.Empty;

            if (tag == string.Empty)
            {
                message = "ClearEntities: All entities cleared. Entities left:";
            }
            else
            {
                message = string.Format("ClearEntities: Entities with tag \"{0}\" were cleared. Entities left:", tag);
            }

            // Show all entities left on the entity manager
            Debug.LogFormat("{0}", message);
            // Removed entries are left as nulls until the next update compacts the list, so this
            // loop can see null slots; the format shows one as an empty name.
            foreach (Entity entity in m_entityManager.Entities)
            {
                Debug.LogFormat("Entity {0}", entity);
            }
        }

        void StressTest()
        {
            // Adds 2000 entities in one frame, all sharing the "neutral" tag and the same
            // time-based ID.
            for (int i = 0; i < 2000; ++i)
            {
                AddEntity(null, "neutral", true);
            }
        }

        void SendNotification()
        {
            // Turned on just around the send so entities log what they receive, then turned off
            // again.
            m_entityManager.AllowDebug = true;

            m_entityManager.SendNotificationWithTag<string>("Test Notification");

            m_entityManager.AllowDebug = false;
        }
    }
}
