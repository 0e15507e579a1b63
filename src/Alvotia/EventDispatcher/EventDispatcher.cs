using System.Collections.Generic;

namespace Alvotia.EventDispatcher
{
    /// <summary>
    /// Named events that any code can push and any code can listen to. A listener is added for
    /// an event name, either for every sender or for one sender id.
    /// </summary>
    public static class EventDispatcher
    {
        public delegate void EventCallback(string eventName, string senderId, params object[] args);

        private static Dictionary<string, List<EventCallback>> m_anySenderListeners = new Dictionary<string, List<EventCallback>>();
        private static Dictionary<string, Dictionary<string, List<EventCallback>>> m_senderListeners = new Dictionary<string, Dictionary<string, List<EventCallback>>>();

        /// <summary>
        /// Calls the listeners of the event that take every sender, then those added for this
        /// sender id. Listeners added or removed while it runs take effect from the next push.
        /// </summary>
        public static void PushEvent(string eventName, string senderId = null, params object[] args)
        {
            List<EventCallback> toCall = new List<EventCallback>();

            List<EventCallback> listeners;
            if (m_anySenderListeners.TryGetValue(eventName, out listeners))
            {
                toCall.AddRange(listeners);
            }

            Dictionary<string, List<EventCallback>> bySender;
            if (senderId != null && m_senderListeners.TryGetValue(eventName, out bySender) && bySender.TryGetValue(senderId, out listeners))
            {
                toCall.AddRange(listeners);
            }

            foreach (EventCallback callback in toCall)
            {
                callback(eventName, senderId, args);
            }
        }

        public static void AddListener(string eventName, EventCallback callback)
        {
            GetList(m_anySenderListeners, eventName).Add(callback);
        }

        public static void AddListener(string eventName, string senderId, EventCallback callback)
        {
            Dictionary<string, List<EventCallback>> bySender;
            if (!m_senderListeners.TryGetValue(eventName, out bySender))
            {
                bySender = new Dictionary<string, List<EventCallback>>();
                m_senderListeners[eventName] = bySender;
            }
            GetList(bySender, senderId).Add(callback);
        }

        public static void RemoveListener(string eventName, EventCallback callback)
        {
            List<EventCallback> listeners;
            if (m_anySenderListeners.TryGetValue(eventName, out listeners))
            {
                listeners.Remove(callback);
            }
        }

        public static void RemoveListener(string eventName, string senderId, EventCallback callback)
        {
            Dictionary<string, List<EventCallback>> bySender;
            List<EventCallback> listeners;
            if (m_senderListeners.TryGetValue(eventName, out bySender) && bySender.TryGetValue(senderId, out listeners))
            {
                listeners.Remove(callback);
            }
        }

        private static List<EventCallback> GetList(Dictionary<string, List<EventCallback>> lists, string key)
        {
            List<EventCallback> list;
            if (!lists.TryGetValue(key, out list))
            {
                list = new List<EventCallback>();
                lists[key] = list;
            }
            return list;
        }
    }
}
