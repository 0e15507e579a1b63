/*
 * Wraps one ArrangementLayoutData in a Unity component and saves or restores it as JSON through an
 * ArrangementLayoutSerializer created in Awake. The string methods pass through the JSONNode
 * methods, which hand the data to the serializer. Unload clears and drops the data, Load installs
 * a new empty instance, and Reset runs the two in that order. The data exists from construction
 * through its field initializer, but the serializer exists only after Awake has run.
 */
using UnityEngine;
using Beldabex;

namespace Beldabex
{
    /// <summary>
    /// A component wrapper over a collection of ArrangementLayouts.
    /// </summary>
    public class ArrangementLayoutComponent : JsonableDataComponent
    {
        public          bool                            m_allowDebug          = true;

        /// <summary>
        /// Filled by its initializer, so it is usable before Load is ever called; Unload sets it to
        /// null until the next Load.
        /// </summary>
        protected       ArrangementLayoutData           m_arrangementLayoutData = new ArrangementLayoutData();

        protected       ArrangementLayoutSerializer     m_serializer;

        public ArrangementLayoutData arrangementLayoutData
        {
            get
            {
                return m_arrangementLayoutData;
            }
        }

        private void Awake()
        {
            // Create the serializer.
            m_serializer = new ArrangementLayoutSerializer();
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
            // With no data, the empty JSON object is returned as it is.
            SimpleJSON.JSONNode jsonNode = new SimpleJSON.JSONClass();

            if (m_arrangementLayoutData != null)
            {
                m_serializer.SaveArrangementLayouts(ref jsonNode, m_arrangementLayoutData);
            }

            return jsonNode;
        }

        public override bool LoadFromJsonString(string json)
        {
            if (m_allowDebug)
            {
                Debug.Log("ArrangementLayoutComponent.LoadFromJsonString: reached");
            }

            // If parsing yields null, LoadFromJsonNode returns false and leaves the data
            // unchanged.
            SimpleJSON.JSONNode jsonNode = SimpleJSON.JSON.Parse(json);
            return LoadFromJsonNode(jsonNode);
        }

        public override bool LoadFromJsonNode(SimpleJSON.JSONNode jsonNode)
        {
            if (m_allowDebug)
            {
                Debug.Log("ArrangementLayoutComponent.LoadFromJsonNode: reached");
            }

            bool success = false;

            // Gives false without touching anything when the node is null or the data has been
            // unloaded.
            if (jsonNode != null && m_arrangementLayoutData != null)
            {
                // Passed by ref, so the serializer may swap in a new data instance as well as fill
                // the existing one.
                success = m_serializer.LoadArrangementLayouts(jsonNode, ref m_arrangementLayoutData);
            }

            return success;
        }

        public override bool Load()
        {
            if (m_allowDebug)
            {
                Debug.Log("ArrangementLayoutComponent.Load: reached");
            }

            // Stub in a new ArrangementLayout.
            m_arrangementLayoutData = new ArrangementLayoutData();

            return true;
        }

        public override void Unload()
        {
            if (m_allowDebug)
            {
                Debug.Log("ArrangementLayoutComponent.Unload: reached");
            }

            // Clean up our data.
            if (m_arrangementLayoutData != null)
            {
                // Cleared before the reference is dropped, so a reference taken earlier through
                // the arrangementLayoutData getter is cleared as well.
                m_arrangementLayoutData.Clear();
                m_arrangementLayoutData = null;
            }
        }

        public override void Reset()
        {
            if (m_allowDebug)
            {
                Debug.Log("ArrangementLayoutComponent.Reset: reached");
            }

            // Unload before Load, so the old data is cleared before a new empty instance replaces
            // it.
            Unload();
            Load();
        }
    }
}
