using UnityEngine;

namespace Beldabex
{
    /// <summary>
    /// This exists to fire Tile placement events sooner than a mechanism like an AnimationEvent,
    /// which would require at least 1 full frame to process when it is called.
    /// </summary>
    public class LoadingAnimationEventHandler : MonoBehaviour
    {
        public delegate void AnimationEvent();

        public event AnimationEvent TileIntroEndedEvent;

        /// <summary>
        /// Handlers run synchronously on the call, within the current frame.
        /// </summary>
        public void FireTitleIntroEndedEvent()
        {
            if (TileIntroEndedEvent != null)
            {
                TileIntroEndedEvent();
            }
        }
    }
}
