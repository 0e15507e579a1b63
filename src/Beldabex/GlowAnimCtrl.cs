using UnityEngine;

namespace Beldabex
{
  public class GlowAnimCtrl : MonoBehaviour
  {
    public enum State
    {
      Start,
      InProgress,
      End
    }
    /// <summary>
    /// Listeners get Start or End; nothing here raises InProgress.
    /// </summary>
    public delegate void AnimationState(State state);

    // Public Properties
    public event AnimationState AnimationEvent;

    // Private Fields
    [SerializeField]
    private Animator m_animator = null;

    /// <summary>
    /// The state names must match states in the Animator controller.
    /// </summary>
    public void PlayGlowAnim()
    {
      if(m_animator != null)
        m_animator.Play("GlowEnter");
    }

    public void FinishGlowAnim()
    {
      if (m_animator != null)
        m_animator.Play("GlowExit");
    }

    public void StopGlowAnim()
    {
      // A missing animator is a silent no-op in every method.
      if (m_animator != null)
        m_animator.Stop();
    }

    /// <summary>
    /// Called in the Animation publisher on the GLOW animation for starts
    /// </summary>
    public void OnAnimStarted()
    {
      if (AnimationEvent != null)
        AnimationEvent(State.Start);
    }

    /// <summary>
    /// Called in the Animation publisher on the GLOW animation for ends
    /// </summary>
    public void OnAnimEnded()
    {
      if (AnimationEvent != null)
        AnimationEvent(State.End);
    }
  }
}
