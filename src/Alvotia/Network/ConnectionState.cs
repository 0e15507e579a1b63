/*
 * Two states ConnectionVerifier derives from the platform's internet reachability.
 */
namespace Alvotia.Network
{
    public enum ConnectionState
    {
        OFFLINE,
        ONLINE
    }
}
