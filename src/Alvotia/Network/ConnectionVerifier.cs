using System;
using UnityEngine;

namespace Alvotia.Network
{
    /// <summary>
    /// Whether the device can reach the internet, from the platform's reachability. The state is
    /// read afresh on each query, and connectionStateChanged fires when a query finds it changed.
    /// </summary>
    public static class ConnectionVerifier
    {
        public static event Action<ConnectionState> connectionStateChanged;

        private static ConnectionState m_lastState = ConnectionState.ONLINE;

        public static ConnectionState currentState
        {
            get
            {
                ConnectionState state = Application.internetReachability == NetworkReachability.NotReachable ? ConnectionState.OFFLINE : ConnectionState.ONLINE;
                if (state != m_lastState)
                {
                    m_lastState = state;
                    if (connectionStateChanged != null)
                    {
                        connectionStateChanged(state);
                    }
                }
                return state;
            }
        }

        public static bool isConnected
        {
            get { return currentState != ConnectionState.OFFLINE; }
        }
    }
}
