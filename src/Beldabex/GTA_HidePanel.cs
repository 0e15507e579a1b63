/*
 * Tutorial action that hides a panel by resolving the target name through TargetId, then
 * GameObject.Find, and calling Hide on its AnimatedPanel component. Targets that are not found, or
 * that lack that component, are left alone without a log.
 */
using UnityEngine;
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_HidePanel : ITutorialAction
    {
        private readonly string m_target;

        private GTA_HidePanel() { }

        public GTA_HidePanel(string target)
        {
            m_target = target;
        }

        public void Invoke()
        {
            GameObject target = TargetId.Get(m_target);
            if (target == null)
            {
                target = GameObject.Find(m_target);
            }

            if (target != null)
            {
                AnimatedPanel animated = target.GetComponent<AnimatedPanel>();
                if (animated != null)
                {
                    animated.Hide();
                }
            }
        }
    }
}
