/*
 * Animates a world-space guide: while enabled it fires the bounce trigger at random intervals, and
 * HideThenDestroy triggers the hide animation and destroys the object after a delay.
 */
namespace Beldabex
{
    using System.Collections;
    using UnityEngine;

    public class WorldGuideCtrl : MonoBehaviour
    {
        [SerializeField]
        private string m_hideParameterName = "hide";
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

        private void OnEnable()
        {
            StartCoroutine(Bounce());
        }

        private IEnumerator Bounce()
        {
            while (true)
            {
                yield return new WaitForSeconds(Random.Range(m_minBounceTime, m_maxBounceTime));
                m_animator.SetTrigger(m_bounceParameterName);
            }
        }

        public void HideThenDestroy()
        {
            m_animator.SetTrigger(m_hideParameterName);

            // This is read in the same frame as the trigger, so it is still the state current at
            // the call. The delay is that state's length, not necessarily the hide animation's.
            AnimatorStateInfo stateInfo = m_animator.GetCurrentAnimatorStateInfo(0);

            Destroy(gameObject, stateInfo.length);
        }
    }
}
