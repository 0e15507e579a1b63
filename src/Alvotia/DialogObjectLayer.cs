/*
 * Splits dialog objects between an active and an inactive child transform. DialogManager parents
 * new dialogs under ActiveLayer and reads both child counts to decide whether to animate and what
 * to report when dialogs clear. SetActiveState moves an object between the two. When a move
 * empties the active layer, it fires the listener set through ActiveObjectsClearedListener with
 * the total ObjectCount, then drops that listener.
 */
using UnityEngine;

namespace Alvotia
{
    public class DialogObjectLayer : DialogLayer
    {
        /// <summary>
        /// Used only for visual organization in the hierarchy. Dialog objects that are currently not being viewed.
        /// </summary>
        [SerializeField]
        private Transform m_inactiveLayer = null;
        public Transform InactiveLayer { get { return m_inactiveLayer; } }

        /// <summary>
        /// Used only for visual organization in the hierarchy. Dialog objects that are currently being viewed.
        /// </summary>
        [SerializeField]
        private Transform m_activeLayer = null;
        public Transform ActiveLayer { get { return m_activeLayer; } }

        /// <summary>
        /// Holds a single listener, and each set replaces the previous one. DialogManager stores
        /// its cleared-event method here while active objects remain.
        /// </summary>
        private System.Action<int> ActiveObjectsClearedEvent;

        public System.Action<int> ActiveObjectsClearedListener
        {
            set { ActiveObjectsClearedEvent = value; }
        }

        /// <summary>
        /// Sums the child counts of both layers. A layer left unassigned adds zero.
        /// </summary>
        public int ObjectCount
        {
            get
            {
                int count = 0;

                if(m_inactiveLayer != null)
                {
                    count += m_inactiveLayer.childCount;
                }

                if (m_activeLayer != null)
                {
                    count += m_activeLayer.childCount;
                }

                return count;
            }
        }
            
        public void SetActiveState(Transform dialogObj, bool active = true)
        {
            if (active)
            {
                dialogObj.SetParent(m_activeLayer);
            }
            else
            {
                dialogObj.SetParent(m_inactiveLayer);

                // Checked only after moving an object out. For example, moving the last active
                // child leaves zero, so the listener fires with the inactive layer's count.
                if (m_activeLayer.childCount <= 0)
                {
                    if (ActiveObjectsClearedEvent != null)
                    {
                        ActiveObjectsClearedEvent(ObjectCount);
                    }
                    // Cleared even when no listener was set, so a listener runs at most once per
                    // emptying.
                    ActiveObjectsClearedEvent = null;
                }
            }
        }
    }
}
