/*
 * A draggable flower that follows the mouse in world space while the left button is held and
 * reports pick-up and drop through the Draggable base. OnPointerDown starts the drag, Update calls
 * OnDrag every frame while dragging, and OnDrag hands off to OnPointerUp once the button is no
 * longer held.
 */
using Alvotia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Beldabex.Deprecated
{
    public class ArrangementFlower : Draggable, IPointerDownHandler, IPointerUpHandler
    {

        protected SeedEntry m_seedData;



        public SeedEntry SeedData
        {
            get { return m_seedData; }
            set { m_seedData = value; }
        }


        private void UpdateSeedData(SeedEntry data)
        {
            SeedData = data;
        }


        // Use this for initialization
        void Start()
        {

        }


        #region DRAG implementation

        public void OnPointerDown(PointerEventData eventData)
        {
            if (Input.GetMouseButton(0))
            {
                IsDragging = true;
                OnPickedUp();
            }
        }


        /// <summary>
        /// GetMouseButtonUp is true only during the frame of release, so a call on any other frame
        /// leaves the drag running.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (Input.GetMouseButtonUp(0))
            {
                IsDragging = false;
                OnDropped();
            }
        }



        public override void OnDropped()
        {
            base.OnDropped();
        }


        // Update is called once per frame
        protected void Update()
        {
            if (IsDragging)
            {
                OnDrag();
            }
        }


        public void OnDrag()
        {
            var mousePosition = (Vector2) Input.mousePosition;
            var position = default(Vector2);
            if (Input.GetMouseButton(0))
            {
                position = new Vector2(mousePosition.x, mousePosition.y);
                // Screen coordinates are converted through Camera.main and z is forced to 0 so the
                // flower stays on the scene plane.
                position = Camera.main.ScreenToWorldPoint(position);
                gameObject.transform.position = new Vector3(position.x, position.y, 0);
                OnDragged();
            }
            else
            {
                // Passing null works here because OnPointerUp ignores its argument.
                OnPointerUp(null);
            }
        }


        public virtual void RemoveFromScene()
        {
            Destroy(gameObject);
        }
        #endregion
    }
}
