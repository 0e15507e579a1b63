/*
 * Tutorial action that activates a GameObject named by the target string. It resolves the name
 * through TargetId first and then GameObject.Find, and an unresolved target is ignored without a
 * log.
 */
using UnityEngine;
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_EnableGameObject : ITutorialAction
    {
        private readonly string m_target;

        private GTA_EnableGameObject() { }

        public GTA_EnableGameObject(string target)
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
                target.SetActive(true);
            }
        }
    }
}
