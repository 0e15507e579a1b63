/*
 * Shows a Trash icon over a flower being dragged in the arrangement view when releasing it would
 * remove it. On the first move event for a flower instance id, an icon is taken: a pooled view is
 * reused, or a new one is instantiated under the arrangement view. The release event returns that
 * icon to the pool. When the arrangement view is destroyed, both the pool and the id map are
 * emptied, since their views lived under it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Beldabex
{
    public class ArrangementViewActionIconCtrl : MonoBehaviour
    {
        [SerializeField]
        private ArrangementViewInputCtrl m_inputCtrl = null;

        [SerializeField]
        private ArrangementCtrl m_arrangementCtrl = null;

        [SerializeField]
        private ActionIconView m_actionIconViewPrefab = null;

        /// <summary>
        /// Inactive views waiting for reuse; each was deactivated in ReturnActionIconView before
        /// being pushed.
        /// </summary>
        private Stack<ActionIconView> m_actionIconViewPool = new Stack<ActionIconView>();
        /// <summary>
        /// Icon currently shown for each flower instance id; an id is present from its first move
        /// until its release.
        /// </summary>
        private Dictionary<string, ActionIconView> m_actionIconViews = new Dictionary<string, ActionIconView>();

        private ActionIconView GetActionIconView(Vector3 position)
        {
            ActionIconView view = null;

            if (m_actionIconViewPool.Count > 0)
            {
                view = m_actionIconViewPool.Pop();
            }
            else
            {
                // A fresh instance is parented under the arrangement view and given the requested
                // position, identity local rotation and unit scale.
                view = Instantiate(m_actionIconViewPrefab, m_arrangementCtrl.arrangementView.transform) as ActionIconView;
                view.transform.position = position;
                view.transform.localRotation = Quaternion.identity;
                view.transform.localScale = Vector3.one;
            }

            view.gameObject.SetActive(true);
            // Every handed-out view starts active with its icon hidden; the caller picks the icon
            // afterwards.
            view.HideActionIcon();

            return view;
        }

        private void ReturnActionIconView(ActionIconView actionIconView)
        {
            actionIconView.gameObject.SetActive(false);
            m_actionIconViewPool.Push(actionIconView);
        }

        private void OnEnable()
        {
            m_inputCtrl.OnFlowerMoved += handleFlowerMoved;
            m_inputCtrl.OnFlowerReleased += handleFlowerReleased;
            m_arrangementCtrl.OnArrangementViewDestroyed += handleArrangementViewDestroyed;
        }

        private void OnDisable()
        {
            m_inputCtrl.OnFlowerMoved -= handleFlowerMoved;
            m_inputCtrl.OnFlowerReleased -= handleFlowerReleased;
            m_arrangementCtrl.OnArrangementViewDestroyed -= handleArrangementViewDestroyed;
        }

        private void handleFlowerMoved(string flowerInstanceId, Transform flowerTransform, bool willRemoveOnRelease)
        {
            ActionIconView actionIconView = null;

            // On the first move of an id a view is fetched; later moves only make it follow the
            // flower's world position.
            if (m_actionIconViews.ContainsKey(flowerInstanceId))
            {
                actionIconView = m_actionIconViews[flowerInstanceId];
                actionIconView.transform.position = flowerTransform.position;
            }
            else
            {
                actionIconView = GetActionIconView(flowerTransform.position);
                m_actionIconViews.Add(flowerInstanceId, actionIconView);
            }

            if (actionIconView != null)
            {
                if (willRemoveOnRelease)
                {
                    actionIconView.ShowActionIcon("Trash");
                }
                else
                {
                    actionIconView.HideActionIcon();
                }
            }
        }

        private void handleFlowerReleased(string flowerInstanceId, Transform flowerTransform)
        {
            if (m_actionIconViews.ContainsKey(flowerInstanceId))
            {
                ActionIconView view = m_actionIconViews[flowerInstanceId];
                m_actionIconViews.Remove(flowerInstanceId);
                ReturnActionIconView(view);
            }
        }

        private void handleArrangementViewDestroyed(ArrangementView arrangementView)
        {
            // The views were children of the destroyed arrangement view, so they are dropped
            // rather than returned; the next move instantiates new ones.
            m_actionIconViews.Clear();
            m_actionIconViewPool.Clear();
        }
    }
}
