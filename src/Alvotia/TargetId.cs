/*
 * Lets scene objects be looked up by a string id through a static registry shared by every
 * TargetId component. Each component registers its GameObject in Awake and removes it in
 * OnDestroy. Other code resolves ids with Get or GetTransform, which return null for unknown ids.
 * When two objects use one id, m_overrideExistingId on the later one decides whether it takes the
 * slot or is refused.
 */
using System.Collections.Generic;
using UnityEngine;
using WELRIVEX;


namespace Alvotia
{
    public class TargetId : MonoBehaviour
    {
        /// <summary>
        /// Static, so entries stay across scene loads until their owning object is destroyed.
        /// </summary>
        static Dictionary<string, GameObject> TargetIds = new Dictionary<string, GameObject>();

        static bool Register( string id, GameObject target, bool overrideExistingId, bool logOverride )
        {
            if ( TargetIds.ContainsKey( id ) )
            {
                if ( overrideExistingId )
                {
                    if ( logOverride )
                    {
                        Debug.LogFormat( "ID {0} was previously assigned to {1} and will now be assigned to {2}.", id, TargetIds[id].GetFullName(), target.GetFullName() );
                    }

                    TargetIds[id] = target;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                TargetIds.Add( id, target );
                return true;
            }
        }

        /// <summary>
        /// Removes the entry only if it still points to this object, so destroying an object whose
        /// id was taken over does not drop the newer registration.
        /// </summary>
        static void Deregister( string id, GameObject target )
        {
            if ( TargetIds.ContainsKey( id )
                && TargetIds[id] == target
            )
            {
                TargetIds.Remove( id );
            }
        }

        [SerializeField]
        private string m_id;

        private bool m_registered;

        [SerializeField]
        private bool m_overrideExistingId = true;

        [SerializeField]
        private bool m_logDuplicateId = true;


        public string ID
        {
            get
            {
                return m_id;
            }
        }

        public static GameObject Get( string id )
        {
            if ( TargetIds.ContainsKey( id ) )
            {
                return TargetIds[id];
            }

            return null;
        }

        public static Transform GetTransform( string id )
        {
            if ( TargetIds.ContainsKey( id ) )
            {
                return TargetIds[id].transform;
            }

            return null;
        }


        void Awake()
        {
            // With override enabled Register always succeeds. With it disabled a duplicate returns
            // false and m_registered stays false, so OnDestroy leaves the other object's entry
            // alone.
            m_registered = Register( m_id, this.gameObject, m_overrideExistingId, m_logDuplicateId );
            if ( !m_registered && m_logDuplicateId )
            {
                Debug.LogError( "Failed to register the id as it was already registered: " + m_id, TargetIds[m_id] );
            }
        }

        void OnDestroy()
        {
            if ( m_registered )
            {
                Deregister( m_id, this.gameObject );
            }
        }
    }

    public static class TargetIdsExtension
	{
        /// <summary>
        /// Returns null when the GameObject has no TargetId component.
        /// </summary>
        public static string GetTargetId( this GameObject gameObject )
		{
            TargetId _t = gameObject.GetComponent<TargetId>();
            return _t != null ? _t.ID : null;
        }
	}
}
