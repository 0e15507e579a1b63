/*
 * Callbacks a drop target gets as a Draggable is picked up, dropped, or enters or leaves it.
 */
namespace Alvotia
{
    public interface IDropTarget
    {
        void OnPickedUp(Draggable draggable);
        void OnDropped(Draggable draggable);
        void OnDragEntered(Draggable draggable);
        void OnDragExited(Draggable draggable);
    }
}
