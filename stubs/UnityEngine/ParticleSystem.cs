// Stand-in for Unity's ParticleSystem, written for this project's build. Nothing is drawn or
// emitted: a system keeps its settings and the particles given to SetParticles, plays on awake
// (as the engine's default does), and the player loop runs its time, so a system that does not
// loop stops by itself after its duration. Play reaches the child systems too.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Color color { get; set; }
        }

        [SerializeField]
        private float m_Duration = 5.0f;
        [SerializeField]
        private bool m_Looping = true;
        [SerializeField]
        private bool m_PlayOnAwake = true;
        [SerializeField]
        private int m_MaxParticles = 1000;
        [SerializeField]
        private Color m_StartColor = Color.white;

        private readonly List<Particle> m_particles = new List<Particle>();
        [NonSerialized]
        private bool m_awoken, m_playing;
        [NonSerialized]
        private float m_time;

        public int maxParticles
        {
            get { return m_MaxParticles; }
            set { m_MaxParticles = Math.Max(0, value); }
        }

        public Color startColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_awoken = true;
                if (!ps.m_playing)
                {
                    ps.m_playing = true;
                    ps.m_time = 0.0f;
                }
            }
        }

        public int GetParticles(Particle[] particles)
        {
            int count = Math.Min(particles.Length, m_particles.Count);
            m_particles.CopyTo(0, particles, 0, count);
            return count;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            m_particles.Clear();
            for (int i = 0; i < size && i < particles.Length && i < m_MaxParticles; ++i)
            {
                m_particles.Add(particles[i]);
            }
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        /// <summary>A system whose object is disabled stops; it plays on awake again when enabled.</summary>
        internal override void EngineDisabled()
        {
            m_awoken = false;
            m_playing = false;
            m_particles.Clear();
        }

        /// <summary>Called by the player loop for a system on an active object.</summary>
        internal void Advance(float deltaTime)
        {
            if (!m_awoken)
            {
                m_awoken = true;
                m_playing = m_PlayOnAwake;
            }
            if (!m_playing)
            {
                return;
            }
            m_time += deltaTime;
            if (!m_Looping && m_time >= m_Duration)
            {
                m_playing = false;
                m_particles.Clear();
            }
        }
    }
}
