/*
 * The drag handle for a flower in an ArrangementFlowerCell. It follows the pointer while dragged,
 * hands the drop to the controller, and then always returns to where the drag began.
 */
using Alvotia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Beldabex.Deprecated
{
    public class ArrangementFlowerCellDraggable : Draggable, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {

        public ArrangementFlowerCell m_parentCell;


        protected Vector3 m_originalPos = new Vector3();


        #region DRAG implementation

        public void OnPointerDown(PointerEventData eventData)
        {
            IsDragging = true;
            // The local position saved here is restored in OnDropped whatever the result of the
            // drop.
            m_originalPos = transform.localPosition;
            OnPickedUp();
        }


        public void OnPointerUp(PointerEventData eventData)
        {
            IsDragging = false;
            OnDropped();
        }


        public void OnDrag(PointerEventData eventData)
        {
            var mousePosition = (Vector2)Input.mousePosition;
            var position = default(Vector2);
            if (Input.GetMouseButton(0))
            {
                position = new Vector2(mousePosition.x, mousePosition.y);
                // Screen coordinates are assigned directly as the position, without the camera
                // conversion that ArrangementFlower uses.
                gameObject.transform.position = new Vector3(position.x, position.y, 0);
                OnDragged();
            }
        }


        public override void OnDropped()
        {
            if (m_allowDebug)
            {
                Debug.Log("ArrangementFlowerCellDraggable.OnDropped(): " + ToString());
            }

            if (m_controller != null)
            {
                // The controller receives the drop target under the pointer, or null when there is
                // none, and decides what the drop means.
                m_controller.OnDraggableDropped(this, ActiveDropTarget);
            }

            transform.localPosition = m_originalPos;
        }

        #endregion



        /// <summary>
        /// Empty overrides make entering or leaving a target do nothing on this draggable.
        /// </summary>
        public override void OnDropTargetEntered(DropTarget dropTarget) { }
        public override void OnDropTargetExited(DropTarget dropTarget) { }
    }
}
