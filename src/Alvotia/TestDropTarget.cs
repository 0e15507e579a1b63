using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace Alvotia
{
    public class TestDropTarget : DropTarget
    {
        public SpriteRenderer m_image;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        #region IDropTarget methods

        public override void OnPickedUp(Draggable draggable)
        {
            // Half-strength blue on pickup marks the target the draggable came from.
            m_image.color = Color.blue * 0.5f;
        }

        /// <summary>
        /// Called when a draggable has released on the drop target
        /// </summary>
        /// <param name="draggable"></param>
        public override void OnDropped(Draggable draggable)
        {
            m_image.color = Color.blue;
            Scale(false);
        }

        /// <summary>
        /// Called when a draggable has entered the drop target
        /// </summary>
        /// <param name="draggable"></param>
        public override void OnDragEntered(Draggable draggable)
        {
            m_image.color = Color.blue;
            Scale(true);
        }

        /// <summary>
        /// Called when a draggable has left the drop target
        /// </summary>
        /// <param name="draggable"></param>
        public override void OnDragExited(Draggable draggable)
        {
            m_image.color = Color.white;
            Scale(false);
        }


        private void Scale(bool up)
        {
            // Entering doubles the scale. Exit and drop restore it to one.
            this.transform.localScale = up ? Vector3.one * 2 : Vector3.one;
        }

        #endregion
    }
}
