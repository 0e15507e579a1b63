/*
 * A test draggable driven by pointer events plus polling. Pointer down starts dragging and reports
 * a pick-up. Update then moves the object to the mouse's world position each frame and reports a
 * drag step. Releasing drops the object, either through pointer up or when the left button is
 * found no longer held.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alvotia
{
    public class TestDraggable : Draggable, IPointerDownHandler, IPointerUpHandler
    {
        #region IPointerDownHandler, IPointerUpHandler methods
        public void OnPointerDown(PointerEventData eventData)
        {
            IsDragging = true;
            OnPickedUp();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            IsDragging = false;
            OnDropped();
        }
        #endregion

        protected void Update()
        {
            if (IsDragging)
            {
                OnDrag();
            }
        }

        /// <summary>
        /// Repeated call of draggable selected.
        /// VERY HACK, should use RaycastHit OnPointerEvent instead.
        /// </summary>
        public void OnDrag()
        {
            Vector2 infoPoint;

            if (Input.GetMouseButton(0))
            {
                infoPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                // Assigning the Vector3 result to a Vector2 drops z, so the object is placed at z
                // zero.
                infoPoint = Camera.main.ScreenToWorldPoint(infoPoint);
                gameObject.transform.position = new Vector3(infoPoint.x, infoPoint.y, 0);

                OnDragged();
            }
            else
            {
                // OnPointerUp ignores its event data, so null is accepted. Clearing IsDragging
                // stops Update from calling this again.
                OnPointerUp(null);
            }
        }
    }
}
