/*
 * Singleton that forwards backout events from every dispatcher registered with it. Registering
 * subscribes OnBackout to the dispatcher's BackoutEvent. Unregistering must pass the same
 * dispatcher to remove that subscription.
 */
using UnityEngine;

namespace Alvotia {
    public class BackoutDelegator : Singleton<BackoutDelegator> {
        public bool AllowDebug {
            get { return Debug.isDebugBuild; }
        }

        public IBackoutHandler DefaultBackoutHandler { get; set; }
        public IBackoutHandler BackoutHandler { get; set; }

        /// <summary>
        /// At most one handler runs per event, and BackoutHandler takes precedence. With both
        /// handlers null, the event does nothing.
        /// </summary>
        protected virtual void OnBackout() {
            if(BackoutHandler != null) {
                BackoutHandler.OnBackout();
            } else if(DefaultBackoutHandler != null) {
                DefaultBackoutHandler.OnBackout();
            }
        }

        public virtual void RegisterWithBackoutDispatcher(BackoutDispatcher dispatcher) {
            dispatcher.BackoutEvent += OnBackout;
        }

        public virtual void UnregisterWithBackoutDispatcher(BackoutDispatcher dispatcher) {
            dispatcher.BackoutEvent -= OnBackout;
        }
    }
}
