using System;

namespace Alvotia.Network
{
    /// <summary>
    /// A request failed because there was no network connection.
    /// </summary>
    public class NetworkConnectionException : Exception
    {
        public NetworkConnectionException(string message) : base(message)
        {
        }
    }
}
