/*
 * Keeps a handler subscribed to ConnectionVerifier's static connection state event from Start
 * until OnDestroy.
 */
using UnityEngine;
using Alvotia.Network;

namespace Beldabex
{
    public class BeldabexConnectionMonitor : MonoBehaviour
    {
        protected void Start() 
        {
            ConnectionVerifier.connectionStateChanged += OnConnectionStatusChanged;
        }

        protected void OnDestroy()
        {
            // The event is static, so removing the handler here stops it from holding a reference
            // to this component after it is destroyed.
            ConnectionVerifier.connectionStateChanged -= OnConnectionStatusChanged;
        }

        protected void OnConnectionStatusChanged(ConnectionState state)
        {

        }
    }
}
