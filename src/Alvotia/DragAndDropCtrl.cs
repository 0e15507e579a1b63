/*
 * Coordinates drag and drop between Draggables and DropTargets. A draggable reports its pick-up,
 * each drag step and its drop. The controller keeps the active draggable and drop target and
 * raycasts under the mouse on every drag step to find the current target. It forwards enter, exit
 * and drop calls to both sides and raises matching events. Pick-up sets the state, each drag step
 * may swap the target, and drop clears both.
 */
using UnityEngine;

namespace Alvotia
{
    public class DragAndDropCtrl : MonoBehaviour
    {
        public delegate void DragEventHandler(Draggable draggable, DropTarget dropTarget);

        public event DragEventHandler DropTargetEnteredEvent;
        public event DragEventHandler DropTargetExitedEvent;
        public event DragEventHandler DraggableDroppedEvent;
        public event DragEventHandler DraggablePickedUpEvent;

        /// <summary>
        /// Only colliders on these layers are hit by the raycast in CheckForDropTarget.
        /// </summary>
        public LayerMask m_mask;

        protected Draggable m_activeDraggable;
        protected DropTarget m_activeDropTarget;

        public bool m_allowDebug = true;
        /// <summary>
        /// When true and a main camera exists, the mouse position is converted from screen to world
        /// coordinates before the raycast. Otherwise raw screen pixels are the ray origin.
        /// </summary>
        public bool m_useWorldSpace = true;

        public bool AllowDebug
        {
            // Logging requires both the flag and a development build.
            get { return m_allowDebug && UnityEngine.Debug.isDebugBuild; }
        }

        public Draggable ActiveDraggable
        {
            get { return m_activeDraggable; }
            protected set { m_activeDraggable = value; }
        }

        public DropTarget ActiveDropTarget
        {
            get { return m_activeDropTarget; }
            protected set { m_activeDropTarget = value; }
        }

        /// <summary>
        /// Called when the user has selected a draggable
        /// </summary>
        /// <param name="draggable"></param>
        public void OnDraggablePickedUp(Draggable draggable, DropTarget target)
        {
            // A null draggable is ignored. A null target leaves any earlier m_activeDropTarget in
            // place, and that target is the one passed to the event.
            if (draggable == null) { return; }

            ActiveDraggable = draggable;

            if (target != null)
            {
                m_activeDropTarget = target;
                m_activeDropTarget.OnPickedUp(draggable);
            }

            FireDraggablePickedUpEvent(m_activeDraggable, m_activeDropTarget);

            if (AllowDebug) { Debug.Log("DragAndDropCtrl: OnDraggableSelected - " + draggable); }
        }

        /// <summary>
        /// Called when the user has dragged the draggable.
        /// </summary>
        /// <param name="draggable"></param>
        public void OnDraggableDragged(Draggable draggable)
        {
            // check to see if there are any drop targets
            DropTarget newTarget = CheckForDropTarget();

            // see if we've found a new target
            if (newTarget != null && newTarget != m_activeDropTarget)
            {
                // test if we're currently talking to a target.
                if (m_activeDropTarget != null)
                {
                    // The old target is exited before the new one is entered, so listeners see the
                    // exit first. The exit path also nulls m_activeDropTarget just before it is
                    // reassigned.
                    OnDropTargetExited(draggable, m_activeDropTarget);
                }

                // The target is told first, then the draggable, which records the target as its
                // own ActiveDropTarget, and then the event listeners.
                m_activeDropTarget = newTarget;
                newTarget.OnDragEntered(draggable);
                draggable.OnDropTargetEntered(m_activeDropTarget);
                FireDropTargetEnteredEvent(draggable, newTarget);

                if (AllowDebug) { Debug.Log("DragAndDropCtrl.OnDraggableDragged: new target found"); }
            }
            else if (newTarget == null && m_activeDropTarget != null)
            {
                // if we are currently talking to a target and no new target is found,
                // let the old target know and the appropriate events
                OnDropTargetExited(draggable, m_activeDropTarget);
            }
        }

        /// <summary>
        /// Shared exit path: notifies the target, then the draggable, whose default handling
        /// detaches it from its parent and forgets the target, then raises the event. The
        /// controller's reference is cleared last, so listeners still get the target as an
        /// argument.
        /// </summary>
        private void OnDropTargetExited(Draggable draggable, DropTarget dropTarget)
        {
            dropTarget.OnDragExited(draggable);
            draggable.OnDropTargetExited(dropTarget);
            FireDropTargetExitedEvent(draggable, dropTarget);
            m_activeDropTarget = null;

            if (AllowDebug) { Debug.Log("DragAndDropCtrl.OnDraggableDragged: target lost"); }
        }

        /// <summary>
        /// Called when the user has released/dropped the draggable
        /// </summary>
        /// <param name="draggable"></param>
        public void OnDraggableDropped(Draggable draggable, DropTarget target)
        {
            // Draggable.OnDropped passes its own ActiveDropTarget here. It is null after a drop
            // outside any target, and then only the event fires, with a null target.
            if (draggable == null) { return; }

            if (target != null)
            {
                target.OnDropped(draggable);
            }

            FireDraggableDroppedEvent(draggable, target);

            // Both references are cleared after the event, so the next pick-up starts with no
            // target.
            m_activeDropTarget = null;
            m_activeDraggable = null;

            if (AllowDebug) { Debug.Log("DragAndDropCtrl: OnDraggableDropped - " + draggable); }
        }

        /// <summary>
        /// Casts a 2D ray with zero direction, which hits only colliders that contain the mouse
        /// point. The DropTarget on the hit object is the candidate, or null if that object has
        /// none. The method is virtual, so subclasses can use another hit test.
        /// </summary>
        protected virtual DropTarget CheckForDropTarget()
        {
            DropTarget newTarget = null;

            // z is left at zero. ScreenToWorldPoint uses z as the distance from the camera, which
            // does not change x and y for an orthographic camera.
            Vector3 mousePoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
            if (m_useWorldSpace && Camera.main != null)
            {
                mousePoint = Camera.main.ScreenToWorldPoint(mousePoint);
            }

            RaycastHit2D hit = Physics2D.Raycast(mousePoint, Vector2.zero, Mathf.Infinity, m_mask);

            // check the target layer to see if we found a target
            if (hit)
            {
                newTarget = hit.transform.gameObject.GetComponent<DropTarget>();
            }

            return newTarget;
        }

		/// <summary>
		/// Each Fire helper checks for subscribers first, because invoking a null event throws.
		/// </summary>
		private void FireDraggablePickedUpEvent(Draggable draggable, DropTarget dropTarget)
		{
			if (DraggablePickedUpEvent != null) 
			{
				DraggablePickedUpEvent(draggable, dropTarget);
			}
		}

		private void FireDraggableDroppedEvent(Draggable draggable, DropTarget dropTarget)
		{
			if (DraggableDroppedEvent != null) 
			{
				DraggableDroppedEvent(draggable, dropTarget);
			}
		}

		private void FireDropTargetEnteredEvent(Draggable draggable, DropTarget dropTarget)
		{
			if (DropTargetEnteredEvent != null) 
			{
				DropTargetEnteredEvent(draggable, dropTarget);
			}
		}

		private void FireDropTargetExitedEvent(Draggable draggable, DropTarget dropTarget)
		{
			if (DropTargetExitedEvent != null) {
				DropTargetExitedEvent(draggable, dropTarget);
			}
		}
    }
}
