using Alvotia;
using System.Collections.Generic;

namespace Beldabex
{
    /// <summary>
    /// Answers two questions for analytics code: whether an event may be logged, decided by an
    /// optional whitelist validator, and whether a service is managed, decided by looking up the
    /// service's string name in a list.
    /// </summary>
    public class AnalyticsConfigs
    {
        public const string k_unityAnalytics = "unity";
        public const string k_magicAnalytics = "magic";

        public enum AnalyticsServices
        {
            Undefined = -1,
            Unity,
            Magic
        }

        public AnalyticsConfigs(List<string> services, WhitelistValidator<string> whitelist)
        {
            m_servicesList = services;
            m_whitelist = whitelist;
        }

        /// <summary>
        /// With no validator, every event passes.
        /// </summary>
        public bool ShouldLogEvent(string eventName)
        {
            bool validEvent = true;

            if (m_whitelist != null)
            {
                validEvent = m_whitelist.IsWhitelisted(eventName);
            }

            return validEvent;
        }

        /// <summary>
        /// With no list, no service is managed; Undefined maps to an empty string, so it matches
        /// only if the list holds an empty string.
        /// </summary>
        public bool IsManagedService(AnalyticsServices service)
        {
            bool managedService = false;

            if (m_servicesList != null)
            {
                managedService = m_servicesList.Contains(AnalyticsServicesToString(service));
            }

            return managedService;
        }

        /// <summary>
        /// Any value other than Unity or Magic gives an empty string.
        /// </summary>
        public static string AnalyticsServicesToString(AnalyticsServices service)
        {
            switch (service)
            {
                case AnalyticsServices.Unity: return k_unityAnalytics;
				
				case AnalyticsServices.Magic: return k_magicAnalytics;
            }

            return string.Empty;
        }

        protected List<string> m_servicesList;
        protected WhitelistValidator<string> m_whitelist;
    }

}
