using System;

namespace Alvotia.Network
{
    /// <summary>
    /// A WWW request came back with an error.
    /// </summary>
    public class WWWErrorException : Exception
    {
        public WWWErrorException(string message) : base(message)
        {
        }
    }
}
