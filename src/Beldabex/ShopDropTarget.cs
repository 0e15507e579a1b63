using UnityEngine;
using Alvotia;
using Alvotia.UserInterface;

namespace Beldabex
{
    /// <summary>
    /// Exists so drag-and-drop can resolve the shop item view that a drop lands on.
    /// </summary>
    public class ShopDropTarget : DropTarget
    {
        private ShopItemView m_view;

        public ShopItemView GetView()
        {
            if (m_view == null)
            {
                // The result is cached after the first lookup in the parents.
                m_view = GetComponentInParent<ShopItemView>();
            }
            return m_view;
        }

        // These inherited methods must be overwritten and do not 
        // need to call their base functions
        public override void OnPickedUp(Draggable draggable) { }
        public override void OnDropped(Draggable draggable) { }
        public override void OnDragEntered(Draggable draggable) { }
        public override void OnDragExited(Draggable draggable) { }
    }
}
