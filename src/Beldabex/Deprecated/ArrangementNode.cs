/*
 * A drop slot that shows its state through a sprite: blue and doubled in size while a draggable
 * hovers, hidden once one is dropped on it, and white at normal size when empty. m_draggable
 * remembers the occupant, and OnDragExited restores the hidden state while it is set.
 */
using Alvotia;
using UnityEngine;

namespace Beldabex.Deprecated
{
    public class ArrangementNode : DropTarget
    {

        public int ID { get; set; }

        private Draggable m_draggable;

        public SpriteRenderer m_image;


        private void Start()
        {
        }


        private void Update()
        {

        }


        public virtual void Reset()
        {
            m_draggable = null;
            // With m_draggable cleared, this applies the empty look: white, scale 1, image shown.
            OnDragExited(null);
        }


        #region DragAndDropCtrl handlers
        public virtual void OnDraggablePickedUp(Draggable draggable, DropTarget dropTarget)
        {
            // Acts only when the picked-up draggable is this slot's occupant: OnPickedUp clears it
            // and OnDragExited then applies the empty look.
            if (m_draggable != null && draggable == m_draggable)
            {
                OnPickedUp(draggable);
                OnDragExited(draggable);
            }
        }
        #endregion


        #region DROP TARGET implementation
        public override void OnPickedUp(Draggable draggable)
        {
            m_draggable = null;
            m_image.enabled = true;
            // Color multiplication scales every channel including alpha, giving (0, 0, 0.5, 0.5).
            m_image.color = Color.blue * 0.5f;
        }


        public override void OnDropped(Draggable draggable)
        {
            m_draggable = draggable;
            m_image.enabled = false;
            m_image.color = Color.blue;
            Scale(false);
        }


        public override void OnDragEntered(Draggable draggable)
        {
            m_image.enabled = true;
            m_image.color = Color.blue;
            Scale(true);
        }


        public override void OnDragExited(Draggable draggable)
        {
            if (m_draggable == null)
            {
                m_image.color = Color.white;
                Scale(false);
                m_image.enabled = true;
            }
            else
            {
                OnDropped(m_draggable);
            }
        }
        #endregion


        private void Scale(bool up)
        {
            transform.localScale = (up) ? Vector3.one * 2 : Vector3.one;
        }

    }
}
