/*
 * Tutorial action that points the overworld navigation camera at either a map entity or a
 * GameObject. With the entity flag set, the target string is an entity id looked up through the
 * map controller, and only MapEntityCtrl results are focused. Otherwise it resolves a GameObject
 * through TargetId and then GameObject.Find, and focuses its transform. Failures only log a
 * warning, and nothing happens while OverWorldScene.Instance is null.
 */
using UnityEngine;
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_FocusCamera : ITutorialAction
    {
        private readonly string m_target;
        private readonly bool m_targetIsEntity;

        private GTA_FocusCamera() { }

        public GTA_FocusCamera(string target)
        {
            m_target = target;
            m_targetIsEntity = false;
        }

        public GTA_FocusCamera(string target, bool targetIsEntity)
        {
            m_target = target;
            m_targetIsEntity = targetIsEntity;
        }

        public void Invoke()
        {
            if (OverWorldScene.Instance != null)
            {
                if (m_targetIsEntity)
                {
                    //Map Entity
                    Alvotia.EntityManagement.Entity entity = OverWorldScene.Instance.OverWorldCtrl.MapCtrl.GetEntity(m_target);
                    // The type check keeps entities that are not MapEntityCtrl from reaching
                    // FocusOnEntity, which takes a MapEntityCtrl; such entities take the warning
                    // branch.
                    if (entity != null && entity is MapEntityCtrl)
                    {
                        OverWorldScene.Instance.OverWorldCtrl.NavCtrl.FocusOnEntity((MapEntityCtrl)entity, true);
                    }
                    else
                    {
                        Debug.LogWarning("GTA_FocusCamera: failed to find MapEntityCtrl: " + m_target);
                    }
                }
                else
                {
                    //GameObject
                    GameObject target = TargetId.Get(m_target);
                    if (target == null)
                    {
                        target = GameObject.Find(m_target);
                    }

                    if (target != null)
                    {
                        OverWorldScene.Instance.OverWorldCtrl.NavCtrl.FocusOnTarget(target.transform, true);
                    }
                    else
                    {
                        Debug.LogWarning("GTA_FocusCamera: failed to find GameObject: " + m_target);
                    }
                }
            }
        }
    }
}
