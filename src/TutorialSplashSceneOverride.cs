/*
 * Redirects the splash scene to a tutorial scene while a named tutorial is still incomplete. While
 * enabled, it installs GetTutorialScene as the SplashScene's next-scene override. That method
 * returns the default scene unless the tutorial manager exists, is playing, knows the tutorial and
 * has not completed it. In that case it clears the local player's flower shop recovery state and
 * returns m_tutorialScene. OnDisable removes the override only if it is still this component's
 * method.
 */
using Alvotia;
using Alvotia.Tutorials;
using UnityEngine;

public class TutorialSplashSceneOverride : MonoBehaviour
{
    [SerializeField]
    private bool m_allowDebug;

    [SerializeField]
    private string m_tutorialName = "FlowerShopPart1";
    [SerializeField]
    private string m_tutorialScene = "FlowerShopScene";

    private Beldabex.SplashScene m_splashScene;

    //---

    private string GetTutorialScene(string defaultScene)
    {
        var tutorialManager = TutorialManager.Instance;
        if (tutorialManager == null)
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("TutorialSplashSceneOverride will not redirect to {0} because TutorialManager.Instance is null.", m_tutorialScene);
            }
            return defaultScene;
        }

        if (!tutorialManager.isPlaying)
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("TutorialSplashSceneOverride will not redirect to {0} because TutorialManager.Instance.isPlaying is false.", m_tutorialScene);
            }
            return defaultScene;
        }

        if (tutorialManager.GetTutorial(m_tutorialName) == null)
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("TutorialSplashSceneOverride will not redirect to {0} because Tutorial {1} is doesn't exist.", m_tutorialScene, m_tutorialName);
            }
            return defaultScene;
        }

        // The checks run in order and the first failing one returns defaultScene, so the splash
        // scene's normal choice stands.
        if (tutorialManager.GetTutorialComplete(m_tutorialName))
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("TutorialSplashSceneOverride will not redirect to {0} because Tutorial {1} is already complete.", m_tutorialScene, m_tutorialName);
            }
            return defaultScene;
        }

        //* clear the flower shop recovery state
        Singleton<Beldabex.PlayerManager>.Instance.LocalPlayer.FlowerShopRecovery.Clear();

        if (m_allowDebug)
        {
            Debug.LogFormat("TutorialSplashSceneOverride will redirect to {0} because Tutorial {1} is not complete.", m_tutorialScene, m_tutorialName);
        }
        return m_tutorialScene;
    }

    //#UNITY

    private void Awake()
    {
        // The SplashScene must sit on the same GameObject, since OnEnable and OnDisable use it
        // without a null check.
        m_splashScene = GetComponent<Beldabex.SplashScene>();
    }

    private void OnEnable()
    {
        m_splashScene.GetNextSceneOverride = GetTutorialScene;
    }

    private void OnDisable()
    {
        // Delegate equality compares target and method, so a new delegate for this instance's
        // method matches the one installed in OnEnable. An override set by another component is
        // left in place.
        if (m_splashScene.GetNextSceneOverride == new Beldabex.SplashScene.GetNextSceneDelegate(GetTutorialScene))
        {
            m_splashScene.GetNextSceneOverride = null;
        }
    }
}
