/*
 * Plays enter and exit animations on an Animator and relays callbacks from animation clips as C#
 * events. Enter and Exit set the Entering or Exiting flag and play the state named by m_enter or
 * m_exit. The flag stays true until a clip calls OnEnter or OnExit. Those methods clear the flag
 * and raise OnEnterFinished or OnExitFinished, and nothing else in this class clears the flags.
 */
using Alvotia.Animation;
using UnityEngine;

namespace Alvotia.Animation
{
    /// <summary>
    /// Provide a quick way to fire off events from routed Animation Callbacks
    /// Must reference the animator to play the animation clips with, or call Play/Trigger on the CurrentAnimatorController
    /// </summary>
    public class AnimationEventDispatcher : MonoBehaviour
    {
        public delegate void AnimationEventHandler();
        public delegate void CustomAnimationEventHandler(string id);

        public event AnimationEventHandler OnEnterFinished;
        public event AnimationEventHandler OnExitFinished;
        public event CustomAnimationEventHandler CustomAnimationEvent;

        public Animator m_animator;
        /// <summary>
        /// These are state names passed to Animator.Play, so the controller must contain states
        /// with exactly these names; subclasses can change them.
        /// </summary>
        protected string m_enter = "Enter";
        protected string m_exit = "Exit";
        protected bool m_entering;
        protected bool m_exiting;

        public bool Entering
        {
            get { return m_entering; }
            protected set { m_entering = value; }
        }
        public bool Exiting
        {
            get { return m_exiting; }
            protected set { m_exiting = value; }
        }

        public virtual void Enter()
        {
            Entering = true;
            PlayAnimation(m_enter);
        }
        public virtual void Exit()
        {
            Exiting = true;
            PlayAnimation(m_exit);
        }

        /// <summary>
        /// With no Animator assigned, play and trigger requests are dropped silently, yet Enter and
        /// Exit still set their flags, which then stay set until OnEnter or OnExit is called by
        /// some other means.
        /// </summary>
        public virtual void PlayAnimation(string animName)
        {
            if (m_animator == null)
            {
                return;
            }
            m_animator.Play(animName);
        }
        public virtual void TriggerAnimation(string triggerName)
        {
            if (m_animator == null)
            {
                return;
            }
            m_animator.SetTrigger(triggerName);
        }

        // Optionally called from an AnimationClip
        public virtual void OnEnter()
        {
            Entering = false;
            if (OnEnterFinished != null)
            {
                OnEnterFinished.Invoke();
            }
        }
        // Optionally called from an AnimationClip 
        public virtual void OnExit()
        {
            Exiting = false;
            if (OnExitFinished != null)
            {
                OnExitFinished.Invoke();
            }
        }
        // Optionally called from an AnimationClip 
        public void OnCustomEvent(string id)
        {
            if (CustomAnimationEvent != null)
            {
                CustomAnimationEvent.Invoke(id);
            }
        }
    }
}
