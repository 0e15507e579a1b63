/*
 * Tutorial action that asks the BeldabexAnalytics singleton to disable analytics of the type given
 * at construction, skipping the call when no instance exists.
 */
using UnityEngine;
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_DisableAnalytics : ITutorialAction
    {
        private readonly string m_type;

        private GTA_DisableAnalytics() { }

        public GTA_DisableAnalytics(string type)
        {
            m_type = type;
        }

        public void Invoke()
        {
            if (Singleton<BeldabexAnalytics>.Instance != null)
            {
                Singleton<BeldabexAnalytics>.Instance.DisableAnalytics(m_type);
            }
        }
    }
}
