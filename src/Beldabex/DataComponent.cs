/*
 * Base for Unity components that own a block of game data: subclasses implement Load, Unload and
 * Reset, and call FireDataChangedEvent to pass themselves to any subscribed listeners.
 */
using UnityEngine;

namespace Beldabex
{
    public abstract class DataComponent : MonoBehaviour
    {
        public System.Action<DataComponent>     DataChangedEvent;

        public abstract bool Load();
        public abstract void Unload();
        public abstract void Reset();

        protected DataComponent() { }

        //--
        // Action support
        //--

        protected virtual void FireDataChangedEvent()
        {
            if (DataChangedEvent != null)
            {
                DataChangedEvent(this);
            }
        }
    }
}
