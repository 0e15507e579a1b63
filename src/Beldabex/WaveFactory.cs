/*
 * Builds waves in a chained style: CreateWave spawns one from a pool, WithSpeed sets its speed
 * range, and GetWave hands it over and clears the slot. The calls share the m_wave field, so a
 * chain must run from CreateWave to GetWave before another one starts.
 */
namespace Beldabex
{
    using UnityEngine;

    public class WaveFactory : MonoBehaviour
    {
        private static WaveFactory m_instance = null;
        [HideInInspector]
        public WaveCtrl m_wave;

        public WaveFactory CreateWave(GameObject wavePrefab)
        {
            // A pool of 6 is created only when no pooled copies of this prefab are reported.
            if (ObjectPool.CountPooled(wavePrefab) == 0)
            {
                ObjectPool.CreatePool(wavePrefab, 6);
            }
            WaveCtrl component = ObjectPool.Spawn(wavePrefab).GetComponent<WaveCtrl>();
            // The spawned wave takes the prefab's rotation, since a reused pooled object may carry
            // a different one.
            component.transform.rotation = wavePrefab.transform.rotation;
            this.m_wave = component;
            return this;
        }

        public WaveCtrl GetWave()
        {
            WaveCtrl wave = this.m_wave;
            // Clearing the slot means WithSpeed cannot change a wave that has already been handed
            // over.
            this.m_wave = null;
            return wave;
        }

        private void Start()
        {
            m_instance = this;
        }

        public WaveFactory WithSpeed(MinMax s)
        {
            this.m_wave.SpeedRange = s;
            return this;
        }

        public static WaveFactory Instance
        {
            get
            {
                // If no scene instance has registered in Start, the factory falls back to the
                // component loaded from Resources.
                if (m_instance == null)
                {
                    m_instance = Resources.Load<WaveFactory>("Prefabs/Beldabex/Factories/WaveFactory");
                }
                return m_instance;
            }
        }
    }
}
