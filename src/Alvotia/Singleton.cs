using UnityEngine;

namespace Alvotia
{
    /// <summary>
    /// Base of the scene managers that exist once. The instance is looked up lazily among the live
    /// objects (subclasses of T count), so subclasses need not register themselves; they may still
    /// assign m_instance by hand. Instance is null while no such object exists.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T m_instance;

        public static T Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = (T)FindObjectOfType(typeof(T));
                }
                return m_instance;
            }
        }
    }
}
