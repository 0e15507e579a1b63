/*
 * Tutorial condition that is true when the scene manager reports the named scene as active,
 * negated when invert is set.
 */
using Alvotia;
using Alvotia.SceneManagement;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_SceneLoaded : ITutorialCondition
    {
        private readonly bool m_invert;
        private readonly string m_sceneName;
        
        private GTC_SceneLoaded()
        {}
        
        public GTC_SceneLoaded(string sceneName)
        {
            m_sceneName = sceneName;
            m_invert = false;
        }

        public GTC_SceneLoaded(string sceneName, bool invert)
        {
            m_sceneName = sceneName;
            m_invert = invert;
        }

        public bool Evaluate()
        {
            bool evalutes = false;
            if(SceneManager.Instance == null)
            {
                return (m_invert ^ evalutes);
            }

            // While a scene is loading, the condition reads as not loaded, so it cannot pass
            // mid-load. With invert set, it is true for the whole load.
            if(SceneManager.Instance.IsLoadingScene)            
            {
                return (m_invert ^ evalutes);
            }
            
            return (m_invert ^ SceneManager.Instance.IsSceneActive(m_sceneName));
        }
    }
}
