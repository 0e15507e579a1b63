/*
 * Tutorial action that deactivates a GameObject named by the target string. It resolves the name
 * through TargetId first and then GameObject.Find, and an unresolved target is ignored without a
 * log.
 */
using UnityEngine;
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_DisableGameObject : ITutorialAction
    {
        private readonly string m_target;

        private GTA_DisableGameObject() { }

        public GTA_DisableGameObject(string target)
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
                target.SetActive(false);
            }
        }
    }
}
