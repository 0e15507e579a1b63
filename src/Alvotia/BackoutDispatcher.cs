using UnityEngine;

namespace Alvotia {
    public abstract class BackoutDispatcher : MonoBehaviour {
        public delegate void BackoutHandler();

        public event BackoutHandler BackoutEvent;

        public bool AllowDebug {
            get { return Debug.isDebugBuild; }
        }

        #region Monobehaviors
        protected abstract void Update();
        #endregion

        protected abstract bool IsValidPlatform();

        protected void FireBackoutEvent() {
            if(BackoutEvent != null) {
                BackoutEvent();
            }
        }
        
        protected virtual void Start() {
            // A dispatcher for the wrong platform removes itself and never registers.
            if(IsValidPlatform()) { // Only if the platform suites BackoutDispatcher will the FireBackoutEvent be threw
                if(AllowDebug) { // Allow log on debug only
                    // The log listener is added before the delegator registers, so it runs first.
                    BackoutEvent +=
                        () => {
                            Debug.Log("BackoutDispatcher: Backout event dispatched");
                        };
                }

                // Let BackoutDelegator use BackoutHandler
                Singleton<BackoutDelegator>.Instance.RegisterWithBackoutDispatcher(this);
            } else {// Especially destroy the disabled platform's dispatcher in case that anywhere might add it back.
                // Only this component is destroyed, not its GameObject.
                Destroy(this);
            }
        }
    }
}
