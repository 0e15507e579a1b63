/*
 * Keeps one AdViewTracker inside a Unity component and saves or restores it as JSON through an
 * AdViewTrackerSerializer. Awake creates both objects, so the component needs Awake to have run
 * before anything is serialized or loaded. The string methods go through the JSONNode methods,
 * which hand the tracker to the serializer. Unload clears the tracker's views and drops it, and
 * Load puts a new empty tracker in its place. Reset runs Unload and then Load, so a reset leaves
 * an empty tracker rather than null.
 */
using UnityEngine;
using Beldabex;
using Alvotia.Ads;

namespace Beldabex
{
    /// <summary>
    /// A component wrapper over a collection of AdViews.
    /// Manages the logic of displaying views as they pertain to
    /// idle time, other views playing, etc.
    /// </summary>
    public class AdTrackerComponent : JsonableDataComponent
    {
        /// <summary>
        /// When true, each load, unload and reset call writes a line to the Unity console.
        /// </summary>
        public          bool                        m_allowDebug    = true;

        [SerializeField]
        protected       string                      m_defaultsKey   = "player_defaults";

        /// <summary>
        /// Null between Unload and the next Load, so the getter can return null, and the serialize
        /// and load paths check for null before use.
        /// </summary>
        protected       AdViewTracker               m_adViewTracker;

        protected       AdViewTrackerSerializer     m_serializer;

        public AdViewTracker adViewTracker
        {
            get
            {
                return m_adViewTracker;
            }
        }

        private void Awake()
        {
            // Create the serializer.
            m_serializer = new AdViewTrackerSerializer();

            // Create the AdTracker
            m_adViewTracker = new AdViewTracker();

            // Register for events
            RegisterListeners();
        }

        //
        // DataComponent
        //

        public override string SerializeToJsonString()
        {
            string json = SerializeToJsonNode().ToString();
            return json;
        }

        public override SimpleJSON.JSONNode SerializeToJsonNode()
        {
            // Starts as an empty JSON object, so with no tracker loaded the result is still a
            // valid, empty object.
            SimpleJSON.JSONNode jsonNode = new SimpleJSON.JSONClass();

            if (m_adViewTracker != null)
            {
                m_serializer.SaveAdViews(ref jsonNode, m_adViewTracker);
            }

            return jsonNode;
        }

        public override bool LoadFromJsonString(string json)
        {
            if (m_allowDebug)
            {
                Debug.Log("AdTrackerComponent.LoadFromJsonString: reached");
            }

            // If parsing yields null, LoadFromJsonNode returns false and does not touch the
            // tracker.
            SimpleJSON.JSONNode jsonNode = SimpleJSON.JSON.Parse(json);
            return LoadFromJsonNode(jsonNode);
        }

        public override bool LoadFromJsonNode(SimpleJSON.JSONNode jsonNode)
        {
            if (m_allowDebug)
            {
                Debug.Log("AdTrackerComponent.LoadFromJsonNode: reached");
            }

            bool success = false;

            // Gives false, with the tracker left as it is, when there is no node or when Unload
            // has cleared the tracker; a Load is needed before JSON can be applied again.
            if (jsonNode != null && m_adViewTracker != null)
            {
                // The tracker is passed by ref, so the serializer may replace the field's instance
                // as well as fill it.
                success = m_serializer.LoadAdViews(jsonNode, ref m_adViewTracker);
            }

            return success;
        }

        /// <summary>
        /// Replaces any current tracker with a new empty one without clearing the old one; only
        /// Unload clears views.
        /// </summary>
        public override bool Load()
        {
            if (m_allowDebug)
            {
                Debug.Log("FlowerShopComponent.Load: reached");
            }

            // Stub in a new AdTracker
            m_adViewTracker = new AdViewTracker();

            // Re-register for events (if needed).
            RegisterListeners();

            return true;
        }

        public override void Unload()
        {
            if (m_allowDebug)
            {
                Debug.Log("FlowerShopComponent.Unload: reached");
            }

            if (m_adViewTracker != null)
            {
                m_adViewTracker.ClearViews();
                m_adViewTracker = null;
            }
        }

        /// <summary>
        /// Unload must come first so the old tracker's views are cleared before Load swaps in a new
        /// instance.
        /// </summary>
        public override void Reset()
        {
            if (m_allowDebug)
            {
                Debug.Log("FlowerShopComponent.Reset: reached");
            }

            Unload();
            Load();
        }

        //
        // Protected Methods.
        //

        protected void RegisterListeners()
        {
            if(m_adViewTracker != null)
            {
            }
        }
    }
}
