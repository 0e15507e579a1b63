namespace Alvotia
{
    using System;

    /// <summary>
    /// Counts values sent by dispatched events and raises ThresholdReachedEvent once the running
    /// value reaches the trigger value.
    /// </summary>
    public class ThresholdEvent
    {
        public enum CoreArgIndex
        {
            TriggerAtVal = 0,
            InitAtVal,
            MaxEventCount,
        }

        public enum EventArgIndex
        {
            IncrementWithVal = 0,
            PreviousValMultiplier,
        }

        public delegate void CoreThresholdVals(float triggerAtVal, float initAtVal, float valueTriggeredAt, int remainingEvents);
        public event CoreThresholdVals ThresholdReachedEvent;

        public delegate void ThresholdEventArgs(string eventName, string senderId, params object[] args);

        private string m_eventName;

        private float m_triggerAtVal = -1.0f;
        private float m_initAtVal = -1.0f;
        private int m_remainingEvents = -1;

        /// <summary>
        /// The current value starts at -1 and is set from initAtVal when the core values are
        /// applied.
        /// </summary>
        private float m_currentVal = -1.0f;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="eventName">The name of the event to listen to to update the current value.</param>
        /// <param name="args">
        /// All variable arguements to set up the check. Here are the order of the args.
        /// * `triggerAtVal` float: The value at where the `ThresholdReachedEvent` will be fired.
        /// * `initAtVal` float: The value to initialize the current value to if it's not within the range of `triggerAtVal` value.
        /// * `maxEventCount` int: The number of times to dispatch `ThresholdReachedEvent`. Specify -1 for unlimited events.
        /// </param>
        public ThresholdEvent(string eventName, params object[] args)
        {
            // This listener is never removed, so the dispatcher keeps this instance alive.
            EventDispatcher.EventDispatcher.AddListener(eventName, OnEvent);
            m_eventName = eventName;

            ApplyCoreVals(args);
        }

        /// <summary>
        /// Constructor. This is for when you want to track multiple events with one instance.
        /// </summary>
        /// <param name="action">
        /// Receives the handler that updates the current value, so it can be hooked up to any number of events.
        /// </param>
        /// <param name="args">
        /// All variable arguements to set up the check. Here are the order of the args.
        /// * `triggerAtVal` float: The value at where the `ThresholdReachedEvent` will be fired.
        /// * `initAtVal` float: The value to initialize the current value to if it's not within the range of `triggerAtVal` value.
        /// * `maxEventCount` int: The number of times to dispatch `ThresholdReachedEvent`. Specify -1 for unlimited events.
        /// </param>
        public ThresholdEvent(Action<ThresholdEventArgs> action, params object[] args)
        {
            // The caller gets the handler and wires it to whatever events it wants. No listener is
            // registered here.
            action(delegate(string eventName, string senderId, object[] args2) 
            {
                OnEvent(eventName, senderId, args2);
            });

            ApplyCoreVals(args);
        }

        private void OnEvent(string eventName, string senderId, params object[] args)
        {
            ApplyEventVals(args);
        }

        private void ApplyCoreVals(object[] args)
        {
            if (args != null && args.Length > 0)
            {
                for (int i = 0; i < args.Length; ++i)
                {
                    // Arguments are positional and unboxed by exact type. Passing an int where a
                    // float is expected throws InvalidCastException. Extra arguments beyond the
                    // third are ignored.
                    switch (i)
                    {
                    case (int)CoreArgIndex.TriggerAtVal:
                        m_triggerAtVal = (float)args[i];
                        break;

                    case (int)CoreArgIndex.InitAtVal:
                        m_initAtVal = (float)args[i];
                        m_currentVal = m_initAtVal;
                        break;

                    case (int)CoreArgIndex.MaxEventCount:
                        m_remainingEvents = (int)args[i];
                        break;
                    }
                }
            }

            CheckThreshold();
        }

        private void ApplyEventVals(object[] args)
        {
            if (args != null && args.Length > 0)
            {
                float incrementVal = 0.0f;

                for (int i = 0; i < args.Length; ++i)
                {
                    switch (i)
                    {
                    case (int)EventArgIndex.IncrementWithVal:
                        incrementVal = (float)args[i];
                        break;

                    // The multiplier is applied before the increment. For example, current 4 with
                    // args (2f, 0.5f) gives 4*0.5+2 = 4.
                    case (int)EventArgIndex.PreviousValMultiplier:
                        m_currentVal *= (float)args[i];
                        break;
                    }
                }

                m_currentVal += incrementVal;
            }

            CheckThreshold();
        }

        private void CheckThreshold()
        {
            // Fires while the current value has reached the trigger and events remain.
            if (m_currentVal >= m_triggerAtVal && m_remainingEvents != 0)
            {
                if (ThresholdReachedEvent != null)
                {
                    ThresholdReachedEvent(m_triggerAtVal, m_initAtVal, m_currentVal, m_remainingEvents);

                    // A count of -1 means unlimited and is never decremented.
                    if(m_remainingEvents > 0)
                    {
                        --m_remainingEvents;
                    }
                    // Minor optimization so it doesn't keep dispatching events every tick.
                    m_currentVal = 0.0f;
                }
            }
        }
    }
}
