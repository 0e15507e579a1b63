/*
 * Drags an Alvotia.Draggable along the map grid. Pointer down starts the drag and calls
 * OnPickedUp, and each Update while dragging snaps the object to the tile under the mouse at z = 0
 * and calls OnDragged. Releasing the button, even off the object, ends the drag through
 * OnPointerUp and OnDropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Beldabex
{
    public class MapDraggable : Alvotia.Draggable, IPointerDownHandler, IPointerUpHandler 
    {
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

        protected void Update()
        {
            if (IsDragging)
                OnDrag();
        }

        public void OnDrag()
        {
            Vector2 v = Vector2.zero;

            if (Input.GetMouseButton(0))
            {
                v = Input.mousePosition;
                v = Camera.main.ScreenToWorldPoint(v);
                v = Beldabex.Map.WorldToCoord(v);
                v = Beldabex.Map.CoordToWorld(v);

                gameObject.transform.position = new Vector3(v.x, v.y, 0.0f);
                OnDragged();
            }
            else
            {
                OnPointerUp(null);
            }
        }
    }
}
