using UnityEngine;

namespace Alvotia
{
    /// <summary>
    /// Forwards pickup, drag and drop to m_controller. Without a controller, only the local
    /// reparenting below happens.
    /// </summary>
    public abstract class Draggable : MonoBehaviour, IDraggable
    {
        public DragAndDropCtrl m_controller;

        protected DropTarget m_activeDropTarget;

        private bool m_isDragging = false;

        public bool m_allowDebug = true;

        #region Properties

        public DragAndDropCtrl Controller
        {
            get { return m_controller; }
            set { m_controller = value; }
        }

        public DropTarget ActiveDropTarget
        {
            get { return m_activeDropTarget; }
            protected set { m_activeDropTarget = value; }
        }

        public bool IsDragging
        {
            get { return m_isDragging; }
            protected set { m_isDragging = value; }
        }

        #endregion

        #region IDraggable methods

        /// <summary>
        /// OVERRIDE - Called when the user selects/presses on the draggable
        /// </summary>
        public virtual void OnPickedUp()
        {
            if (m_allowDebug)
            {
                Debug.Log("Draggable " + this + ": OnSelected()");
            }

            if (m_controller != null)
            {
                m_controller.OnDraggablePickedUp(this, ActiveDropTarget);
            }
        }

        /// <summary>
        /// OVERRIDE - Called when the user is dragging the draggable
        /// </summary>
        public virtual void OnDragged()
        {
            if (m_allowDebug)
            {
                Debug.Log("Draggable " + this + ": OnDragged()");
            }

            if (m_controller != null)
            {
                m_controller.OnDraggableDragged(this);
            }
        }

        /// <summary>
        /// OVERRIDE - Called when the user releases/drops the draggable
        /// </summary>
        public virtual void OnDropped()
        {
            if (m_allowDebug)
            {
                Debug.Log("Draggable " + this + ": OnDropped()");
            }

            if (m_controller != null)
            {
                // The controller runs first and resets its own target. The local
                // m_activeDropTarget still decides the reparenting.
                m_controller.OnDraggableDropped(this, ActiveDropTarget);
            }

            if (m_activeDropTarget != null)
            {
                // Snaps to the target's origin. localPosition zero centres the draggable on it.
                transform.SetParent(m_activeDropTarget.transform);
                transform.localPosition = Vector3.zero;
            }
            else
            {
                DetachFromParent();
            }
        }

        /// <summary>
        /// OVERRIDE - Called when a drop target has gotten a reference to this draggable.
        /// </summary>
        /// <param name="dropTarget"></param>
        public virtual void OnDropTargetEntered(DropTarget dropTarget)
        {
            if (m_allowDebug)
            {
                Debug.Log("Draggable " + this + ": OnEnteredDropTarget()");
            }

            m_activeDropTarget = dropTarget;
        }

        /// <summary>
        /// OVERRIDE - Called when a drop target has cleared it's reference to this draggable.
        /// </summary>
        /// <param name="dropTarget"></param>
        public virtual void OnDropTargetExited(DropTarget dropTarget)
        {
            if (m_allowDebug)
            {
                Debug.Log("Draggable " + this + ": OnExitedDropTarget()");
            }

            // Leaving a target unparents the draggable right away and forgets the target.
            DetachFromParent();
        }

        #endregion

        /// <summary>
        /// OVERRIDE - Default method that detaches and clears the reference of the drop target and draggable.
        /// </summary>
        protected virtual void DetachFromParent()
        {
            m_activeDropTarget = null;
            // SetParent(null) moves the object to the scene root.
            transform.SetParent(null);
        }
    }
}
