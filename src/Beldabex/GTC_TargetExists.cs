/*
 * Tutorial condition that is true when a GameObject is registered under the target id, negated
 * when invert is set. Whether that object is active does not matter, and a missing manager or
 * local player counts as "does not exist".
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_TargetExists : ITutorialCondition
    {
        private readonly string m_targetId;
        private readonly bool m_invert;

        private GTC_TargetExists()
        {}

        public GTC_TargetExists(string targetId)
        {
            m_targetId = targetId;
            m_invert = false;
        }

        public GTC_TargetExists(string targetId, bool invert)
        {
            m_targetId = targetId;
            m_invert = invert;
        }

        public bool Evaluate()
        {
            bool evaluate = false;
            bool emptyTargetId = true;
            if(Singleton<PlayerManager>.Instance == null)
            {
                return (m_invert ^ evaluate);
            }

            if(Singleton<PlayerManager>.Instance.LocalPlayer == null)
            {
                return (m_invert ^ evaluate);
            }

            // A null or empty target id counts as existing. Without invert the condition then
            // passes as soon as a local player exists.
            if(string.IsNullOrEmpty(m_targetId))
            {
                return (m_invert ^ emptyTargetId);
            }

            // Find the target
            UnityEngine.GameObject obj = TargetId.Get(m_targetId);
            // Only the lookup result matters here, and unlike GTC_PanelShowing there is no
            // fallback search by name.
            evaluate = (obj != null);
            return (m_invert ^ evaluate);
        }
    }
}
