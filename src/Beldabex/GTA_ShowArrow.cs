/*
 * Tutorial action that shows a pointer arrow, either untargeted or attached to a target resolved
 * by name. Resolution tries TargetId first, then a linear scan of the map's entities by ID for
 * entity targets, then GameObject.Find. Entity targets use the map-entity arrow and need a
 * MapEntityCtrl component. Other targets get an arrow anchored to their transform.
 */
using UnityEngine;
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_ShowArrow : ITutorialAction
    {
        private readonly string m_target;
        private readonly bool m_targetIsEntity;
        private readonly Vector2 m_offset;
        private readonly string m_text;
        private readonly int m_inputDelay;

        private GTA_ShowArrow() { }

        public GTA_ShowArrow(string target, bool targetIsEntity, Vector2 offset, string text, int inputDelay)
        {
            // Slashes and spaces are trimmed from both ends, so "/Canvas/Button " becomes
            // "Canvas/Button" before any lookup.
            m_target = target.Trim(new char[] { '/', ' ' });
            m_targetIsEntity = targetIsEntity;
            m_offset = offset;
            m_text = text;
            m_inputDelay = inputDelay;
        }

        public void Invoke()
        {
            if (ArrowManager.Instance == null)
            {
                return;
            }

            // A target made only of slashes and spaces trims to empty and takes this untargeted
            // branch.
            if (string.IsNullOrEmpty(m_target))
            {
                // Target unspecified: show arrow without any target supplied
                ArrowManager.Instance.Show(m_offset, m_text, m_inputDelay);
            }
            else
            {
                // First, let's check our TargetId LUTs.
                GameObject target = TargetId.Get(m_target);
                if (target == null && m_targetIsEntity)
                {
                    //Since target is a name, MAY need to see if it's an entity on the map. Let's check. :(
                    if (OverWorldScene.Instance != null
                        && OverWorldScene.Instance.OverWorldCtrl != null
                        && OverWorldScene.Instance.OverWorldCtrl.MapCtrl != null)
                    {
                        // The scan stops at the first entity whose ID equals the trimmed target,
                        // and runs only when the overworld, its controller and its map controller
                        // all exist.
                        MapCtrl map = OverWorldScene.Instance.OverWorldCtrl.MapCtrl;
                        for (int i = 0; i < map.Entities.Count; ++i)
                        {
                            if (map.Entities[i].ID.Equals(m_target))
                            {
                                target = map.Entities[i].gameObject;
                                break;
                            }
                        }
                    }
                }

                // As a back up, we can just do a basic Find highway.
                if (target == null)
                {
                    target = GameObject.Find(m_target);
                }

                if (target != null)
                {
                    // An entity target that resolves to an object without a MapEntityCtrl
                    // component shows no arrow and logs nothing.
                    if (m_targetIsEntity)
                    {
                        MapEntityCtrl mapEntity = target.GetComponent<MapEntityCtrl>();
                        if (mapEntity != null)
                        {
                            ArrowManager.Instance.ShowMapEntityArrow(mapEntity, m_offset, m_text, m_inputDelay);
                        }
                    }
                    else
                    {
                        //Show arrow with target specified
                        ArrowManager.Instance.Show(target.transform, m_offset, m_text, m_inputDelay);
                    }
                }
                else
                {
                    Debug.LogWarning("Target not found: " + m_target);
                }
            }
        }
    }
}
