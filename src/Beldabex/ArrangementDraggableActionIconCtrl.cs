/*
 * Chooses which action icon a dragged arrangement item shows. Each draggable that the
 * drag-and-drop controller announces is searched for a child ActionIconView, which is registered
 * with its draggable until that icon's GameObject is disabled. Every LateUpdate, each active
 * registered icon is refreshed. Flowers (Seed tag) get Trash, Swap, Add or no icon from their
 * previous drop target and what lies under the drag point. Decor gets Add or Trash from whether it
 * has a subshop and whether an arrangement child lies under the point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Beldabex
{
    public class ArrangementDraggableActionIconCtrl : MonoBehaviour
    {
        [SerializeField]
        private ArrangementDragAndDropCtrl m_dragAndDropCtrl = null;

        [SerializeField]
        private ArrangementCtrl m_arrangementCtrl = null;

        [SerializeField]
        private ArrangementTrayCtrl m_trayCtrl = null;

        /// <summary>
        /// When false, dragging a flower over a valid arrangement position shows no icon instead of
        /// Add.
        /// </summary>
        [SerializeField]
        private bool m_showAddIcon = false;

        private List<ActionIconView> actionIconViews = new List<ActionIconView>();
        private Dictionary<ActionIconView, ArrangementDraggable> draggableLookup = new Dictionary<ActionIconView, ArrangementDraggable>();

        private void OnEnable()
        {
            m_dragAndDropCtrl.OnArrangementDraggableCreated += handleDraggableCreated;
        }

        private void OnDisable()
        {
            m_dragAndDropCtrl.OnArrangementDraggableCreated -= handleDraggableCreated;
        }

        /// <summary>
        /// Draggables with no ActionIconView child are ignored; registering the same icon twice
        /// would make Dictionary.Add throw.
        /// </summary>
        private void handleDraggableCreated(ArrangementDraggable draggable)
        {
            ActionIconView actionIconView = draggable.GetComponentInChildren<ActionIconView>();

            if (actionIconView != null)
            {
                actionIconView.OnGameObjectDisabled += handleActionIconViewDisabled;
                actionIconViews.Add(actionIconView);
                draggableLookup.Add(actionIconView, draggable);
            }
        }

        private void handleActionIconViewDisabled(ActionIconView actionIconView)
        {
            // Once unsubscribed, a re-enabled icon is not tracked again until a new draggable
            // creation reports it.
            actionIconView.OnGameObjectDisabled -= handleActionIconViewDisabled;
            actionIconViews.Remove(actionIconView);
            draggableLookup.Remove(actionIconView);
        }

        private void LateUpdate()
        {
            // Destroyed or inactive entries are only skipped here; handleActionIconViewDisabled is
            // the only place entries are removed.
            for (int index = 0; index < actionIconViews.Count; ++index)
            {
                if (actionIconViews[index] != null && actionIconViews[index].isActiveAndEnabled)
                {
                    UpdateIcon(actionIconViews[index]);
                }
            }
        }

        private void UpdateIcon(ActionIconView actionIconView)
        {
            ArrangementDraggable draggable = draggableLookup[actionIconView];

            // A destroyed draggable compares equal to null in Unity, so a lost draggable and an
            // idle one both clear the icon.
            if (draggable == null || !draggable.IsDragging)
            {
                actionIconView.HideActionIcon();
                return;
            }

            Vector2 draggableScreenPoint = (draggable.transform as RectTransform).GetScreenPoint();

            switch (draggable.ItemTag)
            {
                case BeldabexResources.BeldabexTag.Seed:
                    UpdateIconForFlower(actionIconView, draggable, draggableScreenPoint);
                    break;

                case BeldabexResources.BeldabexTag.DecorBase:
                case BeldabexResources.BeldabexTag.DecorGift:
                    UpdateIconForDecor(actionIconView, draggable, draggableScreenPoint);
                    break;

                default:
                    actionIconView.HideActionIcon();
                    break;
            }
        }

        private void UpdateIconForFlower(ActionIconView actionIconView, ArrangementDraggable draggable, Vector2 draggableScreenPoint)
        {
            // Flowers with a previous arrangement drop target are judged by their offset from the
            // tray view; the others are judged by the arrangement view and then the tray's drop
            // targets.
            if (draggable.previousArrangementDropTarget != null)
            {
                Vector2 offset = m_trayCtrl.GetViewOffset(draggable.transform.position);

                // A positive y offset, for example (0, 12), shows Trash; a negative x with a
                // non-positive y hides the icon; any other offset lets the active drop target
                // decide between Swap and no icon.
                if (offset.y > 0)
                {
                    actionIconView.ShowActionIcon("Trash");
                }
                else if (offset.x < 0)
                {
                    actionIconView.HideActionIcon();
                }
				else if (this.m_dragAndDropCtrl.ActiveArrangementDraggable.ActiveDropTarget != null)
				{
					ArrangementDropTarget target = draggable.ActiveDropTarget as ArrangementDropTarget;

					// No icon when the target is empty or already holds an item with the same
					// ItemId; any other occupant gives Swap.
					if (target == null || target.CurrentItem == null || target.CurrentItem.ItemId.Equals(draggable.ItemId) == true)
					{
						actionIconView.HideActionIcon();
					}
					else
					{
						actionIconView.ShowActionIcon("Swap");
					}
				}
                else
                {
                    actionIconView.HideActionIcon();
                }
            }
            else if (m_arrangementCtrl.arrangementView.IsValidFlowerPosition(draggableScreenPoint) == true)
            {
                if (m_showAddIcon)
                {
                    actionIconView.ShowActionIcon("Add");
                }
                else
                {
                    actionIconView.HideActionIcon();
                }
            }
            else
            {
                // Outside a valid arrangement position, the tray slot under the point gives Swap
                // under the same rule as above.
                ArrangementDropTarget target = m_trayCtrl.GetDropTarget(draggableScreenPoint);

                if (target == null || target.CurrentItem == null || target.CurrentItem.ItemId.Equals(draggable.ItemId) == true)
                {
                    actionIconView.HideActionIcon();
                }
                else
                {
                    actionIconView.ShowActionIcon("Swap");
                }
            }
        }

        private void UpdateIconForDecor(ActionIconView actionIconView, ArrangementDraggable draggable, Vector2 draggableScreenPoint)
        {
            Transform targetTransform = m_arrangementCtrl.arrangementView.GetChildAt(draggableScreenPoint);

            // Decor with a subshop shows Add only over an existing arrangement child; decor
            // without one shows Trash only when no child lies under the point.
            if (draggable.subshopCtrl != null)
            {
                if (targetTransform != null)
                {
                    actionIconView.ShowActionIcon("Add");
                }
                else
                {
                    actionIconView.HideActionIcon();
                }
            }
            else
            {
                if (targetTransform != null)
                {
                    actionIconView.HideActionIcon();
                }
                else
                {
                    actionIconView.ShowActionIcon("Trash");
                }
            }
        }
    }
}
