/*
 * Adds a JSON contract to the data component base: subclasses write their data to a string or a
 * SimpleJSON node and read it back, returning a bool for success. The serialization key is set in
 * the Unity inspector, exposed read-only, and stays empty unless assigned.
 */
using UnityEngine;

namespace Beldabex
{
    public abstract class JsonableDataComponent : DataComponent
    {
        [SerializeField]
        protected       string      m_serializationKey = string.Empty;

        public abstract string SerializeToJsonString();
        public abstract SimpleJSON.JSONNode SerializeToJsonNode();

        public abstract bool LoadFromJsonString(string json);
        public abstract bool LoadFromJsonNode(SimpleJSON.JSONNode node);

        protected JsonableDataComponent() { }

        //--
        // Get/Sets
        //--

        public string SerializationKey
        {
            get
            {
                return m_serializationKey;
            }
        }
    }
}
