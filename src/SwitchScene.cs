using UnityEngine;

using Alvotia.SceneManagement;

/// <summary>
/// Lets a UI callback switch to m_sceneName through the SceneManager singleton, using a
/// loading-view prefab from Resources as the transition.
/// </summary>
public class SwitchScene : MonoBehaviour
{
    public bool m_additive		= true;
    public string m_sceneName	= string.Empty;

    private void Start()
    {}
    
    private void Update()
    {}
    
    public void OnSwitchScene()
    {
        // If the prefab cannot be loaded, null is passed and the switch runs without a transition.
        GameObject loadingObject = (GameObject)Resources.Load("Prefabs/Alvotia/UI/Loading/SimpleLoadingView");
        // The other scenes are cleared by the default argument of SwitchScene.
        SceneManager.Instance.SwitchScene(m_sceneName, loadingObject);
    }
}
