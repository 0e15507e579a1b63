/*
 * An immutable record of one log message with its filter, system name and optional type
 * identifier, all set in the constructor and read through getters.
 */
using System;

namespace Jalnodor.UnfuddleSystem
{
    public class LogInfo
    {
        private TypeIdentifier _typeID;
        private MessageFilter _filterID;
        private string _systemName;
        private string _message;

        public LogInfo(string message, MessageFilter id, string system = "", TypeIdentifier typeID = null)
        {
            _message = message;
            _filterID = id;
            // System names are stored lower-cased, so names that differ only in case are kept the
            // same.
            _systemName = system.ToLower();
            _typeID = typeID;
        }

        /// <summary>
        /// Private so that instances are built only through the public constructor.
        /// </summary>
        private LogInfo()
        {
        }

        public TypeIdentifier typeID
        {
            get
            {
                return _typeID;
            }
        }

        public MessageFilter filterID
        {
            get
            {
                return _filterID;
            }
        }

        public string systemName
        {
            get
            {
                return _systemName;
            }
        }

        public string message
        {
            get
            {
                return _message;
            }
        }
    }
}
