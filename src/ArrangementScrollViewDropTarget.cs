/*
 * A drop target whose pick-up, drop, drag-enter and drag-exit handlers all do nothing, so no drag
 * event on it has any effect here.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Alvotia;



public class ArrangementScrollViewDropTarget : DropTarget
{
    public override void OnPickedUp(Draggable draggable)
    {
        
    }

    public override void OnDropped(Draggable draggable)
    {
        
    }

    public override void OnDragEntered(Draggable draggable)
    {
        
    }

    public override void OnDragExited(Draggable draggable)
    {
        
    }
}
