using UnityEngine;

namespace Alvotia.Player
{
    /// <summary>
    /// Holds one Player shared by every LocalPlayer component through a static field.
    /// </summary>
    public class LocalPlayer : MonoBehaviour
    {
        /// <summary>
        /// The player object containing data for this local player.
        /// </summary>
        protected static Player m_localPlayer = null;

        /// <summary>
        /// Provides the local player object with if an object exists,  
        /// otherwise the Player object does not exist then it is created.
        /// </summary>
        /// <value>The get player.</value>
        public static Player Player
        {
            get
            {
                // Created lazily on first access; the instance survives for the lifetime of the
                // static field, across scenes.
                if (m_localPlayer == null)
                {
                    m_localPlayer = new Player ();
                }
                return m_localPlayer;
            }
        }

        //  ************************************************************************************************************************

        void Start ()
        {

        }
    
        //  ************************************************************************************************************************

        void Update ()
        {

        }
    
        //  ************************************************************************************************************************
        //  ************************************************************************************************************************
    }
}
