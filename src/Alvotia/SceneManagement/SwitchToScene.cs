/*
 * Switches scenes by name through the SceneManager singleton, showing a loading-view prefab from
 * Resources. Resources.Load gives null if the prefab is missing, and so does the as cast if the
 * asset is not a GameObject.
 */
using Alvotia.SceneManagement;
using UnityEngine;

namespace Alvotia.SceneManagement
{
	public class SwitchToScene : MonoBehaviour
	{
		// ------------------------------------------

		void Start()
		{

		}

		// ------------------------------------------

		void Update()
		{
		
		}
		
		// ------------------------------------------

		public void OnSwitchScene(string scene)
		{
			SceneManager.Instance.SwitchScene(scene, 
				Resources.Load("Prefabs/Alvotia/UI/Loading/SimpleLoadingView") as GameObject,
				true);
		}

		// ------------------------------------------
	}
}
