/*
 * Extends the animation event dispatcher for flower UI. It fires a fixed animator trigger, and its
 * OnEnter and OnExit overrides clear the Entering or Exiting flag and then raise the matching
 * flower-finished event.
 */
using UnityEngine;

namespace Beldabex
{
    public class UIFlowerAnimEventDispatcher : Alvotia.Animation.AnimationEventDispatcher
    {
        private const string k_animationTrigger = "TriggerEvent";

        public delegate void FlowerAnimationEventHandler();

        public event FlowerAnimationEventHandler OnFlowerEnterFinished;
        public event FlowerAnimationEventHandler OnFlowerExitFinished;

        public void TriggerAnimation()
        {
            m_animator.SetTrigger(k_animationTrigger);
        }

        public override void OnEnter()
        {
            // The flag is cleared before listeners run, so a handler already sees the entry as
            // finished.
            Entering = false;

            // The null check skips the raise when nothing is subscribed.
            if (OnFlowerEnterFinished != null)
                OnFlowerEnterFinished();
        }

        public override void OnExit()
        {
            Exiting = false;

            if (OnFlowerExitFinished != null)
                OnFlowerExitFinished();
        }
    }
}
