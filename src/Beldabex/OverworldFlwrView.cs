/*
 * Plays the growth animations of one flower cluster. GrowFlowerCluster maps a growth fraction to a
 * cluster animator state and remembers the last state played, so repeated calls within the same
 * phase do nothing. At full growth it plays the final stage, blooms the Animators given through
 * SetFlowerAnimators one by one, and raises GrowthAnimationsCompleteEvent. AnimationPlaying is set
 * whenever a cluster state starts and is cleared only by OnPhaseAnimComplete, which the controller
 * waits for before sending new progress.
 */
using Core.Plugins.ResorceHolder;
using Alvotia;
using System.Collections;
using UnityEngine;

namespace Beldabex
{
    public class OverworldFlwrView : MonoBehaviour
    {
        // Types and Enums
        public delegate void FlowerCompletedGrowthAnim(bool completed);

        // Constants
        private readonly int m_idle = Animator.StringToHash("FinalStageCompleteIdle");
        private readonly int m_phaseOne = Animator.StringToHash("GrowthPhase1");
        private readonly int m_phaseTwo = Animator.StringToHash("GrowthPhase2");
        private readonly int m_phaseThree = Animator.StringToHash("GrowthPhase3");
        private readonly int m_finalPhase = Animator.StringToHash("FinalStage");
        private readonly int m_finalPhaseComplete = Animator.StringToHash("FinalStageComplete");
        private readonly int m_bloomAnim = Animator.StringToHash("Bloom");
        private readonly int m_bloomCompleteAnim = Animator.StringToHash("BloomEnd");

        // Serialized variables
        [SerializeField]
        private Animator m_clusterAnimator;
        [SerializeField]
        private Transform[] m_flwrNodes;
        [SerializeField]
        private float m_flwrBloomDelay = 0.2f;

        // Public Variables
        public FlowerCompletedGrowthAnim GrowthAnimationsCompleteEvent;

        // Properties
        public bool AnimationPlaying { get; protected set; }
        public bool GrowthComplete { get; set; }
        public Transform[] FlowerNodes { get { return m_flwrNodes; } }

        // Protected or Private Variables
        private Animator[] m_flowerAnimator;
        /// <summary>
        /// Hash of the last state passed to PlayClusterAnim; GrowFlowerCluster compares against it
        /// so it does not restart the same phase.
        /// </summary>
        private int m_activeClusterAnim;

        public void PlayIdleAnim()
        {
            // Idle does not update m_activeClusterAnim, so it stays on the final stage and a later
            // full-growth call does not replay the bloom.
            m_clusterAnimator.Play( m_idle );
        }

        public void GrowFlowerCluster( float pct )
        {
            if ( m_clusterAnimator == null )
            {
                return;
            }

            m_clusterAnimator.enabled = true;

            // For example, 0.2 plays phase one, 0.5 phase two, 0.8 phase three, and 1.0 or more
            // the final stage; exactly 0.33 or 0.66 goes to the lower phase.
            if ( pct <= 0.33f )
            {
                if ( m_activeClusterAnim != m_phaseOne )
                {
                    PlayClusterAnim( m_phaseOne );
                }
            }
            else if ( pct <= 0.66f )
            {
                if ( m_activeClusterAnim != m_phaseTwo )
                {
                    PlayClusterAnim( m_phaseTwo );
                }
            }
            else if ( pct >= 1f && m_activeClusterAnim != m_finalPhase )
            {
                // This branch runs once, because the coroutine's first step sets
                // m_activeClusterAnim to the final stage before StartCoroutine returns. It also
                // sets GrowthComplete, which the controller reads as HasBloomed.
                StartCoroutine( PlayFlwrBloomAnim_cr() );
                GrowthComplete = true;

                if ( GrowthAnimationsCompleteEvent != null )
                {
                    GrowthAnimationsCompleteEvent( true );
                }
            }
            else if ( pct < 1f && m_activeClusterAnim != m_phaseThree )
            {
                //setting mflowerAnimator to true
                foreach ( Animator flower in m_flowerAnimator ) {
                    // Flower Animators are enabled when phase three starts, so SetFlowerAnimators
                    // must be called before any fraction above 0.66 arrives.
                    flower.enabled = true;
                } 
                PlayClusterAnim( m_phaseThree ); 
            }
        }

        private IEnumerator PlayFlwrBloomAnim_cr()
        {
            PlayClusterAnim(m_finalPhase);

            // One frame passes after the final cluster state starts before any flower blooms.
            yield return null;

            // Flowers bloom from the last node to the first, m_flwrBloomDelay seconds apart; with
            // four flowers and 0.2 seconds, the first node starts 0.6 seconds after the last.
            for ( int i = m_flowerAnimator.Length - 1; i >= 0; i-- )
            {
                m_flowerAnimator[i].enabled = true;
                m_flowerAnimator[i].Play(m_bloomAnim);
                yield return new WaitForSeconds(m_flwrBloomDelay);
            }
        }

        private void PlayClusterAnim( int hash )
        {
            AnimationPlaying = true;
            m_clusterAnimator.Play( hash );
            m_activeClusterAnim = hash;
        }

        public void SetFlowerAnimators( Animator[] flwrs )
        {
            m_flowerAnimator = flwrs;
        }

        public void OnPhaseAnimComplete()
        {
            // Clearing the flag lets the controller's update send the next growth fraction.
            AnimationPlaying = false;

            if ( m_activeClusterAnim == m_finalPhaseComplete )
            {
                if ( GrowthAnimationsCompleteEvent != null )
                {
                    GrowthAnimationsCompleteEvent( true );
                }
                GrowthComplete = true;
            }
        }
    }
}
