/*
 * Tutorial condition that is true when the local player's resources contain the given id, or the
 * opposite when invert is set.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_ResourcesContains : ITutorialCondition
    {
        private readonly string m_id;
        private readonly bool m_invert;

        private GTC_ResourcesContains()
        {}

        public GTC_ResourcesContains(string id)
        {
            m_id = id;
            m_invert = false;
        }

        public GTC_ResourcesContains(string id, bool invert)
        {
            m_id = id;
            m_invert = invert;
        }

        public bool Evaluate()
        {
            bool evaluates = false;
            // A missing manager or local player counts as "not contained", so with invert set
            // these early exits return true.
            if(Singleton<PlayerManager>.Instance == null)
            {
                return (m_invert ^ evaluates);
            }

            if(Singleton<PlayerManager>.Instance.LocalPlayer == null)
            {
                return (m_invert ^ evaluates);
            }

            // Has an item
            evaluates = Singleton<PlayerManager>.Instance.LocalPlayer.Resources.Contains(m_id);
            return (m_invert ^ evaluates);
        }
    }
}
