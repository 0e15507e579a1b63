/*
 * Base for objects that react when a draggable is picked up from, enters, leaves or is dropped on
 * them.
 */
using UnityEngine;

namespace Alvotia
{
    public abstract class DropTarget : MonoBehaviour, IDropTarget
    {
        public abstract void OnPickedUp(Draggable draggable);
        public abstract void OnDropped(Draggable draggable);
        public abstract void OnDragEntered(Draggable draggable);
        public abstract void OnDragExited(Draggable draggable);
    }
}
