using UnityEngine;
using System;

namespace Alvotia.EntityManagement
{
    public class Entity : MonoBehaviour
    {
        // Delegates/events
        //------------------------------

        /// <summary>
        /// Event fired when one of the entity's values changes.
        /// </summary>
        public Action<Entity> EntityChangedEvent;

        // Properties
        //------------------------------
        public bool IsAlive
        {
            // Being alive is tied directly to the GameObject's own active flag; setting it to
            // false deactivates the object, so Unity stops calling its Update.
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public bool AllowDebug
        {
            // Debug output is suppressed in release builds even when m_allowDebug is set.
            get { return m_allowDebug && Debug.isDebugBuild; }
        }

        // Member Data
        //------------------------------
        /// <summary>
        /// Unique identifier for the entity
        /// </summary>
        public string ID = string.Empty;

        /// <summary>
        /// Primitive debug flag
        /// </summary>
        public bool m_allowDebug = false;

        // Member methods
        //------------------------------

        /// <summary>
        /// Will reset all state based on derived member data
        /// </summary>
        public virtual void Reset() { }

        /// <summary>
        /// Update a tick
        /// </summary>
        public virtual void UpdateEntity(float deltaTime)
        {
            if (AllowDebug)
            {
                // Only reached through the manager, which calls this for alive entities only.
                Debug.LogFormat("Entity {0} updated with time: {1}", this.ToString(), deltaTime);
            }
        }

        /// <summary>
        /// Notification received for this entity
        /// </summary>
        public virtual void OnNotificationReceived<T>(T notificationData)
        {
            if (AllowDebug)
            {
                // Only string payloads are logged; other notification types are received silently.
                if (notificationData is string)
                {
                    Debug.LogFormat("{0} received notfication with ID={1}", this.ToString(), notificationData);
                }
            }
        }

        /// <summary>
        /// ToString() override
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Used by the test harness logs, so it shows both the ID and the Unity tag.
            return string.Format("[Entity: ID={0} Tag={1}]", ID, this.tag);
        }

        // Utility methods
        //------------------------------

        protected void FireEntityChangedEvent()
        {
            // Null check is needed because invoking a delegate field with no subscribers throws.
            if (EntityChangedEvent != null)
            {
                EntityChangedEvent(this);
            }
        }
    }
}
