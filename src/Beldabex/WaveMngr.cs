/*
 * Spawns waves along parallel lanes and updates them. About every 1.25 seconds it takes a wave
 * from WaveFactory, picks one random fraction t, and uses t both between the two start transforms
 * and between the two target transforms. The wave is added to the entity list, and every wave is
 * updated each frame. When a wave reports that it reached its target, it goes back to the pool.
 */
namespace Beldabex
{
    using Alvotia.EntityManagement;
    using UnityEngine;

    public class WaveMngr : EntityManager
    {
        [SerializeField]
        protected GameObject m_wavePrefab;
        [SerializeField, Header("Wave Constants")]
        protected Transform[] m_startPositions;
        [SerializeField]
        protected Transform[] m_targetPositions;
        protected float m_elapse;
        protected float m_maxDelay = 1.25f;
        private void Awake()
        {
        }
        private void Start()
        {
            m_instance = this;
            // The timer starts full, but the check is strictly greater than, so the first wave
            // spawns on the second frame.
            m_elapse = m_maxDelay;
        }
        private void Update()
        {
            if (m_elapse > m_maxDelay)
            {
                WaveCtrl wave = WaveFactory.Instance.CreateWave(m_wavePrefab).GetWave();
                float t = UnityEngine.Random.Range(0f, 1f);
                // One shared t keeps lanes parallel: t = 0.5 goes from the midpoint of the start
                // transforms to the midpoint of the target transforms. At least two start and two
                // target transforms are needed.
                Vector3 globalStartPos = m_startPositions[0].position + ((m_startPositions[1].position - m_startPositions[0].position) * t);
                Vector3 globalTargetPos = m_targetPositions[0].position + ((m_targetPositions[1].position - m_targetPositions[0].position) * t);
                wave.MoveTo(globalStartPos, globalTargetPos);
                base.AddEntity(wave);
                wave.transform.SetParent(transform);
                // This zeroed local position holds only until the next UpdateEntity, which places
                // the wave on its path from the stored start point.
                wave.transform.localPosition = Vector3.zero;

                // Pooled waves come back with their old subscription, so the handler is removed
                // first to keep exactly one.
                wave.TargetReachedEvent -= OnWaveReachedTarget;
                wave.TargetReachedEvent += OnWaveReachedTarget;
                m_elapse = 0;
            }
            else
            {
                m_elapse += Time.deltaTime;
            }

            UpdateEntities(Time.deltaTime);
        }

        protected virtual void OnWaveReachedTarget(WaveCtrl wave)
        {
            ObjectPool.Recycle(wave.gameObject);
        }

        public static WaveMngr m_instance = null;
        public static WaveMngr Instance
        {
            get
            {
                return m_instance;
            }
        }
    }
}
