/*
 * Tutorial action that asks the BeldabexAnalytics singleton to enable analytics of the type given
 * at construction, skipping the call when no instance exists.
 */
using UnityEngine;
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_EnableAnalytics : ITutorialAction
    {
        private readonly string m_type;

        private GTA_EnableAnalytics() { }

        public GTA_EnableAnalytics(string type)
        {
            m_type = type;
        }

        public void Invoke()
        {
            if (Singleton<BeldabexAnalytics>.Instance != null)
            {
                Singleton<BeldabexAnalytics>.Instance.EnableAnalytics(m_type);
            }
        }
    }
}
