/*
 * Turns JSON configuration text into an AnalyticsConfigs: is_whitelist and events fill a whitelist
 * validator, and services fills the managed-service list. A null parse result gives null.
 */
using Alvotia;
using SimpleJSON;
using System.Collections.Generic;

namespace Beldabex
{
	public class AnalyticsConfigsLoader
	{
		public AnalyticsConfigsLoader()
		{
		}

		public static AnalyticsConfigs LoadConfigs(string configsJson)
		{
			AnalyticsConfigs returnConfigs = null;

			// Read in the configuration json
			JSONNode rootNode = JSON.Parse(configsJson);
			if (rootNode != null)
			{
				// The validator is built even when events is absent; its list is then not assigned
				// here.
				WhitelistValidator<string> whitelist = new WhitelistValidator<string>();
				whitelist.m_isWhitelist = rootNode["is_whitelist"].AsBool;

				JSONArray whitelistEvents = rootNode["events"].AsArray;
				if (whitelistEvents != null)
				{
					whitelist.m_list = new List<string>();
					for (int i = 0, cnt = whitelistEvents.Count; i < cnt; ++i)
					{
						whitelist.m_list.Add(whitelistEvents[i]);
					}
				}

				// Without a services array the list stays null, so IsManagedService returns false
				// for every service.
				List<string> managedServices = null;
				JSONArray services = rootNode["services"].AsArray;
				if (services != null)
				{
					managedServices = new List<string>();
					for (int i = 0, cnt = services.Count; i < cnt; ++i)
					{
						managedServices.Add(services[i]);
					}
				}

				returnConfigs = new AnalyticsConfigs(managedServices, whitelist);
			}

			return returnConfigs;
		}
	}
}
