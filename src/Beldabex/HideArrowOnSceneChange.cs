/*
 * Subscribes to the scene manager's scene-switch-began event while enabled, and hides the
 * ArrowManager arrow when a switch starts. Both OnEnable and Start try to subscribe, and the
 * m_isListening flag keeps the handler from being added twice. If no scene manager instance exists
 * during OnEnable, Start gets a second attempt.
 */
using UnityEngine;

namespace Beldabex
{
    //* this class handles hiding the arrow when switching to different scene
    public class HideArrowOnSceneChange : MonoBehaviour
    {
        /// <summary>
        /// When set, a warning is logged each time subscribing fails because no scene manager
        /// instance exists.
        /// </summary>
        [SerializeField]
        private bool m_allowDebug;

        //---

        private bool m_isListening;

        //---

        private void StartListening()
        {
            if (!m_isListening)
            {
                if (Alvotia.SceneManagement.SceneManager.Instance != null)
                {
                    Alvotia.SceneManagement.SceneManager.Instance.SceneSwitchBeganEvent += handleSceneSwitchBegan;
                    // Set only after a successful subscription, so an attempt that fails in
                    // OnEnable can still succeed in Start.
                    m_isListening = true;
                }
                else
                {
                    if (m_allowDebug)
                    {
                        Debug.LogWarning("SceneManager Instance was not found.", this);
                    }
                }
            }
        }

        private void StopListening()
        {
            if (m_isListening)
            {
                if (Alvotia.SceneManagement.SceneManager.Instance != null)
                {
                    Alvotia.SceneManagement.SceneManager.Instance.SceneSwitchBeganEvent -= handleSceneSwitchBegan;
                }
                // Cleared even when the scene manager is already gone, so a later OnEnable
                // subscribes afresh to whatever instance exists then.
                m_isListening = false;
            }
        }

        //#UNITY

        private void OnEnable()
        {
            StartListening();
        }

        private void Start()
        {
            StartListening();
        }

        private void OnDisable()
        {
            StopListening();
        }

        //#EVENT

        private void handleSceneSwitchBegan(string sceneName)
        {
            if (ArrowManager.Instance != null)
            {
                ArrowManager.Instance.Hide();
            }
        }
    }
}
