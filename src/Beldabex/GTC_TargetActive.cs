/*
 * Tutorial condition that is true when the GameObject registered under a target id is active in
 * the hierarchy, negated when invert is set. A missing manager or local player counts as inactive.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_TargetActive : ITutorialCondition
    {
        private readonly string m_targetId;
        private readonly bool m_invert;

        private GTC_TargetActive()
        {}

        public GTC_TargetActive(string targetId)
        {
            m_targetId = targetId;
            m_invert = false;
        }

        public GTC_TargetActive(string targetId, bool invert)
        {
            m_targetId = targetId;
            m_invert = invert;
        }

        public bool Evaluate()
        {
            bool evaluates = false;
            bool emptyTargetId = true;
            if(Singleton<PlayerManager>.Instance == null)
            {
                return (m_invert ^ evaluates);
            }

            if(Singleton<PlayerManager>.Instance.LocalPlayer == null)
            {
                return (m_invert ^ evaluates);
            }

            // A null or empty target id counts as active. Without invert the condition then passes
            // as soon as a local player exists, and with invert it fails.
            if(string.IsNullOrEmpty(m_targetId))
            {
                return (m_invert ^ emptyTargetId);
            }

            // Find the target
            UnityEngine.GameObject obj = TargetId.Get(m_targetId);
            // activeInHierarchy is false if the object or any of its parents is inactive. An id
            // with no registered object also yields false.
            evaluates = (obj != null && obj.activeInHierarchy);
            return (m_invert ^ evaluates);
        }
    }
}
