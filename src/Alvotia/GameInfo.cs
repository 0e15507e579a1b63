/*
 * Lazily creates one shared GameInfo on first read of Instance; Reset drops it, so the next read
 * builds a fresh one, while the public constructor still allows separate instances.
 */
using UnityEngine.Serialization;

namespace Alvotia
{
	public class GameInfo
	{
        // Singleton Implementation
        public GameInfo()
        {
            
        }

        static GameInfo m_instance = null;
        public static GameInfo Instance
        {
            get
            {
                if(m_instance == null)
                {
                    m_instance = new GameInfo();
                }

                return m_instance;
            }
        }

        public virtual void Reset()
        {
            m_instance = null;
        }
    }
}
