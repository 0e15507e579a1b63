/*
 * Callbacks a dragged object gets as it is picked up, moved, dropped, and enters or leaves drop
 * targets.
 */
namespace Alvotia
{
    public interface IDraggable
    {
        void OnPickedUp();
        void OnDragged();
        void OnDropped();
        void OnDropTargetEntered(DropTarget dropTarget);
        void OnDropTargetExited(DropTarget dropTarget);
    }
}
