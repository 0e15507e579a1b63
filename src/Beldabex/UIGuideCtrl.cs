/*
 * Drives a guide character's Animator: Show and Hide set a boolean parameter, IsShowing reports
 * whether the base layer has left the standby state, and while the object is enabled a coroutine
 * fires the bounce trigger at random intervals.
 */
namespace Beldabex
{
    using System.Collections;
    using UnityEngine;

    public class UIGuideCtrl : MonoBehaviour
    {
        [SerializeField]
        private string m_enterAnimationName = "DialogueEnter";
        [SerializeField]
        private string m_exitAnimationName = "DialogueExit";
        [SerializeField]
        private string m_idleAnimationName = "DialogueIdle";
        [SerializeField]
        private string m_idleAnimAnimationName = "DialogueIdleAnim";
        [SerializeField]
        private string m_standbyAnimationName = "DialogueStandBy";
        [SerializeField]
        private string m_showingParameterName = "showing";
        [SerializeField]
        private string m_bounceParameterName = "bounce";
        [SerializeField]
        private float m_minBounceTime = 0.25f;
        [SerializeField]
        private float m_maxBounceTime = 1.5f;

        private Animator m_animator;

        private void Awake()
        {
            m_animator = GetComponentInChildren<Animator>();
        }
        
        /// <summary>
        /// False only while layer 0's current state has the standby name; any other state counts as
        /// showing, whatever the showing parameter says.
        /// </summary>
        public bool IsShowing { get { return !m_animator.GetCurrentAnimatorStateInfo(0).IsName(m_standbyAnimationName); } }

        public void Show()
        {
            m_animator.SetBool(m_showingParameterName, true);
        }

        public void Hide()
        {
            m_animator.SetBool(m_showingParameterName, false);
        }

        private void OnEnable()
        {
            StartCoroutine(Bounce());
        }

        private IEnumerator Bounce()
        {
            while (true)
            {
                // Waits a random time between the minimum and maximum before each trigger; Unity
                // stops the coroutine when the object is disabled, and OnEnable starts a fresh
                // one.
                yield return new WaitForSeconds(Random.Range(m_minBounceTime, m_maxBounceTime));
                m_animator.SetTrigger(m_bounceParameterName);
            }
        }
    }
}
