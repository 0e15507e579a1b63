/*
 * Moves one wave from a start point to a target point in a straight line and pulses its width as
 * it goes. UpdateEntity is driven by the owning manager. It adds speed × deltaTime to a 0-to-1
 * progress value and places the wave by linear interpolation. From the moment progress reaches 1,
 * it raises TargetReachedEvent, which WaveMngr uses to recycle the wave. Speed is picked at random
 * from m_speedRange in Start, so a range set through SpeedRange before Start takes effect.
 */
namespace Beldabex
{
    using Alvotia.EntityManagement;
    using System;
    using UnityEngine;

    public class WaveCtrl : Entity
    {
        protected Vector3 m_globalStartPos = Vector3.zero;
        protected Vector3 m_globalTargetPos = Vector3.zero;
        /// <summary>
        /// Progress along the trip, where 0 is the start and 1 the target.
        /// </summary>
        protected float m_waveTravelPCT;
        [SerializeField]
        protected MinMax m_speedRange;
        /// <summary>
        /// Fraction of the trip covered per second; for example, 0.5 takes 2 seconds.
        /// </summary>
        protected float speed;
        [SerializeField]
        protected WaveView m_waveView;
        [SerializeField]
        protected float m_scaleSpeedMul;
        [SerializeField]
        protected float m_scaleSizeMul;
        [SerializeField]
        protected float m_scaleSizeMin;
        protected bool m_targetPosSet;
        protected float m_time;

        public Action<WaveCtrl> TargetReachedEvent;

        protected void FireTargetReachedEvent()
        {
            if (TargetReachedEvent != null)
            {
                TargetReachedEvent(this);
            }
        }

        /// <summary>
        /// Starts a trip from where the wave is now but keeps the current progress, so the
        /// interpolation continues at that fraction of the new path.
        /// </summary>
        public void MoveTo(Vector3 globalTargetPos)
        {
            this.m_globalStartPos = base.transform.position;
            this.m_globalTargetPos = globalTargetPos;
            this.m_targetPosSet = true;
        }

        /// <summary>
        /// Sets the wave at the start point and resets progress, so a reused wave makes a full
        /// trip.
        /// </summary>
        public void MoveTo(Vector3 gobalStartPos, Vector3 globalTargetPos)
        {
            base.transform.position = this.m_globalStartPos = gobalStartPos;
            this.m_globalTargetPos = globalTargetPos;
            this.m_targetPosSet = true;
            this.m_waveTravelPCT = 0f;
        }

        public override void Reset()
        {
        }

        public void Start()
        {
            this.SetSpeed();
        }

        protected virtual void SetSpeed()
        {
            this.speed = UnityEngine.Random.Range(this.m_speedRange.min, this.m_speedRange.max);
        }

        public override void UpdateEntity(float deltaTime)
        {
            if (this.m_targetPosSet)
            {
                this.m_waveTravelPCT += deltaTime * this.speed;
                base.transform.position = this.m_globalStartPos + ((this.m_globalTargetPos - this.m_globalStartPos) * this.m_waveTravelPCT);
                // The event is raised every update once progress reaches 1, since progress is
                // not reset here (MoveTo with a start point resets it for the next trip).
                if (m_waveTravelPCT >= 1f)
                {
                    FireTargetReachedEvent();
                    m_time = 0f;
                }
            }
            Vector3 localScale = base.transform.localScale;
            // Width = sin² × m_scaleSizeMul + m_scaleSizeMin, so it swings between the minimum and
            // the minimum plus the multiplier. With a multiplier of 0.5 and a minimum of 1, it
            // ranges from 1 to 1.5.
            localScale.x = (Mathf.Pow(Mathf.Sin(Time.time * this.m_scaleSpeedMul), 2f) * this.m_scaleSizeMul) + this.m_scaleSizeMin;
            base.transform.localScale = localScale;

            m_time += Time.deltaTime;
        }

        public MinMax SpeedRange
        {
            set
            {
                m_speedRange = value;
            }
        }
        public WaveView View
        {
            get
            {
                return m_waveView;
            }
        }
    }
}
