using UnityEngine;

namespace Alvotia.SceneManagement
{
	/// <summary>
	/// On Start, runs the assigned SceneManager's initial-scene switch as a coroutine owned by this
	/// object; m_sceneManager must be set in the inspector.
	/// </summary>
	public class Kickstarter : MonoBehaviour
	{
	    [SerializeField] protected SceneManager m_sceneManager = null;
	    
	    private void Start()
	    {
	        StartCoroutine(m_sceneManager.RunWithIntialScene());
	    }
	    
	    private void Update()
	    {}
	}
}
