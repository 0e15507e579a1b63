/*
 * Tutorial condition that is true when a GameObject, found by target id or otherwise by name, has
 * an AnimatedPanel that is showing and not animating. Invert negates the result, and both lookups
 * run on every call.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_PanelShowing : ITutorialCondition
    {
        private readonly bool m_invert;
        private readonly string m_targetId;

        private GTC_PanelShowing()
        {}

        public GTC_PanelShowing(string targetId)
        {
            m_targetId = targetId;
            m_invert = false;
        }

        public GTC_PanelShowing(string targetId, bool invert)
        {
            m_targetId = targetId;
            m_invert = invert;
        }

        public bool Evaluate()
        {
            bool evaluate = false;
            UnityEngine.GameObject obj = TargetId.Get(m_targetId);
            if(obj == null)
            {
                // Could not find game object by its target id, fall back to its name
                obj = UnityEngine.GameObject.Find(m_targetId);
            }

            // A missing object or a missing AnimatedPanel counts as "not showing", so invert makes
            // these early exits true.
            if(obj == null)
            {
                return (m_invert ^ evaluate);
            }

            AnimatedPanel panel = obj.GetComponent<AnimatedPanel>();
            if(panel == null)
            {
                return (m_invert ^ evaluate);
            }

            // A panel that is still animating fails, so the condition passes only once the panel
            // has settled open.
            evaluate = panel.isShowing && !panel.isAnimating;
            return (m_invert ^ evaluate);
        }
    }
}
