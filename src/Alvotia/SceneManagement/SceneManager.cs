/*
 * Coordinates additive scene loading with an optional loading-view transition. SwitchSceneAsync
 * waits until no other switch is running, then sets m_isLoadingScene and shows the transition. It
 * unloads every tracked scene when asked, loads the new one, hides the transition and clears the
 * flag. Unload progress is mapped onto 0–0.5 of the loading view and load progress onto 0.5–1.
 * m_activeScenes records the names this manager has loaded; unloading and IsSceneActive rely on
 * it. LoadScene also runs the load coroutine of the Scene component found in the new scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

using Alvotia.SceneManagement;

namespace Alvotia.SceneManagement
{
	public class SceneManager : MonoBehaviour 
	{
	    private const float		PROGRESS_COMPLETE	= 1.0f;
	    
		/// <summary>
		/// Public Action fields, each invoked only when non-null.
		/// </summary>
		public Action<string>   SceneLoadBeganEvent    = null;
		public Action<string>   SceneLoadCompleteEvent = null;

		public Action<string>   SceneSwitchBeganEvent    = null;
		public Action<string>   SceneSwitchCompleteEvent = null;
		
		[SerializeField] protected RectTransform    m_transitionLayer   = null;
		/// <summary>
		/// Destroyed the first time a loaded scene contains a Scene component.
		/// </summary>
		[SerializeField] protected GameObject       m_curtain           = null;
		
		/// <summary>
		/// Set by ShowTransition from the instantiated transition and cleared by HideTransition;
		/// the SetLoading methods do nothing while it is null.
		/// </summary>
		protected LoadingView                       m_loadingView       = null;
		
		/// <summary>
		/// Used once by RunWithIntialScene, which empties it after the switch.
		/// </summary>
		[SerializeField] protected string       m_initialScene      = string.Empty;
		
	    /// <summary>
	    /// Serializes switches: SwitchSceneAsync waits while it is true.
	    /// </summary>
	    private bool						m_isLoadingScene 	= false;
	    protected List<string>				m_activeScenes		= new List<string>();
	    
	    public bool                         m_allowDebug            = true;
	    
	    
	    //
	    // Singleton
	    //
	    private static SceneManager m_instance = null;
	    public static SceneManager Instance
	    {
	        get
	        {
	            return m_instance;
	        }
	    }
	    
	    //
	    // Properties
	    //
	    public bool IsLoadingScene
	    {
	        get
	        {
	            return m_isLoadingScene;
	        }
	    }
	    
	    
	    //
	    // MonoBehaviour Methods
	    //
	    private void Awake()
	    {
		    // The first instance to wake wins; later ones only warn when m_allowDebug is set.
		    if (m_instance == null)
		    {
		        m_instance = this;
		    }
		    else if(m_allowDebug == true)
		    {
				Debug.LogWarning("SceneManager.Start: Unique instance of SceneManager already assigned");
		    }
	    }
		
		private void Start()
		{
		    Debug.Log("SceneManager.Start");
		}
		
		
		// 
		// Typical Methods
		//
	    public bool IsSceneActive(string sceneName)
	    {
	        return m_activeScenes.Contains(sceneName);
	    }
	    
	    public IEnumerator RunWithIntialScene()
	    {
	        // An empty name skips the switch. After a run the field is cleared, so a second call
	        // does nothing.
	        if (m_initialScene != string.Empty)
	        {
	            yield return SwitchSceneAsync(m_initialScene);
	            m_initialScene = string.Empty;
	        }
	    }
	    
	    private IEnumerator UnloadAllScenes(ProgressDelegate progressDelegate = null)
	    {
	        // A snapshot is needed because UnloadScene removes names from m_activeScenes during
	        // the loop.
	        string[] sceneNames = new string[m_activeScenes.Count];
	        m_activeScenes.CopyTo(sceneNames, 0);
	        
	        ProgressDelegate unloadDelegate = delegate(float progress, string message, int status) 
	        {
	            if (progressDelegate != null)
	            {
	                // Each report is divided by the scene count but not offset: with two scenes,
	                // either scene reaching 1 reports 0.5. With no scenes the delegate is never
	                // called.
	                progressDelegate(progress / sceneNames.Length, message, status);
	            }
	        };
	        
	        foreach (string sceneName in sceneNames)
	        {
	            yield return UnloadScene(sceneName, unloadDelegate);
	        }
	        
	        // Clears anything that UnloadScene did not remove.
	        m_activeScenes.Clear();
	    }
	    
	    /// <summary>
	    /// Searches each root object and its children in order, returning the first Scene component
	    /// found or null.
	    /// </summary>
	    private static Scene FindSceneComponent(UnityEngine.SceneManagement.Scene scene)
	    {
	        GameObject[] objects = scene.GetRootGameObjects();
	        
	        int count = objects.Length;
	        Scene newScene = null;
	        for (int i = 0; i < count; ++i)
	        {
	            newScene = objects[i].GetComponentInChildren<Scene>();
	            if (newScene != null)
	            {
	                break;
	            }
	        }
	        
	        return newScene;
	    }
	    
	    private IEnumerator UnloadScene(string sceneName, ProgressDelegate progressDelegate = null)
	    {
	        if (m_activeScenes.Contains(sceneName))
	        {
	            UnityEngine.SceneManagement.Scene unityScene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneName);
	            // Components are only searched for in a scene Unity reports as loaded.
	            Scene sceneToUnload = unityScene.isLoaded == true ? FindSceneComponent(unityScene) : null;
	            
	            if (sceneToUnload != null)
	            {
	                ProgressDelegate unloadDelegate = delegate(float progress, string message, int status) 
	                {
	                    if (progressDelegate != null)
	                    {
	                        progressDelegate(progress, message, status);
	                    }
	                };
	                
	                yield return sceneToUnload.UnloadScene(unloadDelegate);
	            }
	            
	            // The Unity scene is unloaded and the name dropped even when no Scene component
	            // was found.
	            UnityEngine.SceneManagement.SceneManager.UnloadScene(sceneName);
	            
	            m_activeScenes.Remove(sceneName);
	        }
	        else if (progressDelegate != null)
	        {
	            // An untracked name reports completion with status 0 instead of failing.
	            progressDelegate(1.0f, "Scene could not be found", 0);
	        }
	    }
	    
	    public void SwitchScene(string sceneName, GameObject transition = null, bool clearActiveScenes = true)
	    {
	        // The coroutine runs on this manager, so it stops if the manager is destroyed.
	        StartCoroutine(SwitchSceneAsync(sceneName, transition, clearActiveScenes));
	    }
	    
		public IEnumerator LoadScene(string sceneName, ProgressDelegate progressDelegate = null, bool makeActiveScene = true)
	    {
	        // An already-tracked name skips loading but still reports completion and raises
	        // SceneLoadCompleteEvent; SceneLoadBeganEvent fires only when loading.
	        if (m_activeScenes.Contains(sceneName) == false)
	        {
				if(this.SceneLoadBeganEvent != null)
				{
					this.SceneLoadBeganEvent(sceneName);
				}
				
	            // Additive mode keeps the scenes already open, which is why switches unload them
	            // separately.
	            AsyncOperation op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
	            op.allowSceneActivation = true;
	            
	            while (op.isDone == false)
	            {
	                if (progressDelegate != null)
	                {
	                    // Unity's progress is halved, so the async load fills 0–0.5 of this
	                    // delegate's range.
	                    progressDelegate(op.progress / 2.0f, "Loading scene", (int)(Status.Active));
	                }
	                    
	                yield return new WaitForEndOfFrame();
	            }
	            
	            UnityEngine.SceneManagement.Scene scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneName);
	            
	            if (scene.isLoaded == true)
	            {
	                if (makeActiveScene == true)
	                {
	                    UnityEngine.SceneManagement.SceneManager.SetActiveScene(scene);
	                }
	                
	                // Only scenes Unity reports as loaded are tracked.
	                m_activeScenes.Add(sceneName);
	                
	                Scene newScene = FindSceneComponent(scene);
	                
	                if (newScene != null)
	                {
	                    ProgressDelegate loadDelegate = delegate(float progress, string message, int status) 
	                    {
	                        if (progressDelegate != null)
	                        {
	                            // If op.progress is 1 here, a Scene report of 0.5 becomes (0.5 +
	                            // 1) / 2 = 0.75. Status is forced to Active whatever the scene
	                            // sends.
	                            progressDelegate((progress + op.progress) / 2.0f, message, (int)(Status.Active));
	                        }
	                    };
	                    
                        if(m_curtain != null)
                        {
                            // Removed before the scene's own load steps run, and only when a Scene
                            // component exists.
                            Destroy(m_curtain);
                        }
                        
	                    yield return newScene.LoadScene(loadDelegate);
	                }
	            }
	            else if (progressDelegate != null)
	            {
	                // A scene Unity did not report as loaded gets status 0 here, followed by the
	                // completion report below.
	                progressDelegate(1.0f, "Scene Loaded", 0);
	            }
	        }
	        
	        if (progressDelegate != null)
	        {
	            // Always the last report for every call, including skipped loads.
	            progressDelegate(1.0f, "Scene Loaded", (int)(Status.Complete));
	        }
	        
			if(this.SceneLoadCompleteEvent != null)
			{
				this.SceneLoadCompleteEvent(sceneName);
			}
	    }
	    
		public IEnumerator SwitchSceneAsync(string sceneName, GameObject transition = null, bool clearActiveScenes = true)
		{
			// Waits, across frames, until any running switch clears m_isLoadingScene.
			yield return new WaitWhile(() =>
			{ bool isLoadingScene = true; return m_isLoadingScene == isLoadingScene; });

			if(this.SceneSwitchBeganEvent != null)
			{
				this.SceneSwitchBeganEvent(sceneName);
			}
			
		    // SceneSwitchBeganEvent has already fired for a null or empty name; the flag is left
		    // unset and SceneSwitchCompleteEvent does not fire.
		    if (string.IsNullOrEmpty(sceneName))
		    {
				if(m_allowDebug == true)
				{
	                Debug.Log("SceneManager.LoadScene: No scene data available for load");
				}
				
				yield break;
			}
			
			if(m_allowDebug == true)
			{
			    Debug.LogFormat("SceneManager.LoadScene: Loading \"{0}\"", sceneName);
			}
		    
			// Set only after the name check, so an empty request never blocks later switches.
			m_isLoadingScene = true;
			
		    if (transition != null)
		    {
		        yield return ShowTransition(transition);
		    }
		    
		    if (clearActiveScenes)
		    {
		        ProgressDelegate unloadDelegate = delegate(float progress, string message, int status) 
		        {
		            // Unload reports fill the first half of the view: 0.6 shows as 0.3.
		            this.SetLoadingProgress(progress / 2.0f);
		            this.SetLoadingDescription(message);
		        };
		        
		        yield return UnloadAllScenes(unloadDelegate);
		    }
		    
		    ProgressDelegate loadDelegate = delegate(float progress, string message, int status) 
		    {
		        // Load reports fill the second half: 0.5 shows as 0.75.
		        this.SetLoadingProgress((1.0f + progress) / 2.0f);
		        this.SetLoadingDescription(message);
		    };
		    
			yield return LoadScene(sceneName, loadDelegate);
			
			// Runs after the old scenes are gone, so their assets can now be freed.
			Resources.UnloadUnusedAssets();
			GC.Collect();
			
			if (transition != null)
			{
			    yield return HideTransition();
			}
			
			// Cleared only after the transition is hidden, so a waiting switch cannot start
			// mid-hide.
			m_isLoadingScene = false;
			
			if(this.SceneSwitchCompleteEvent != null)
			{
				this.SceneSwitchCompleteEvent(sceneName);
			}
		}
		
	    
	    protected IEnumerator ShowTransition(GameObject transition)
	    {
	        bool	didTransitionPush    = false;
	        
	        if (transition != null)
	        {
                // Instantiated without a parent and kept only if it passes the checks below.
                GameObject transitionObject = GameObject.Instantiate(transition) as GameObject;
                
	            if (m_transitionLayer != null && transitionObject != null)
	            {
                    // Only a clone with a LoadingView is kept, and only when m_transitionLayer is
                    // set.
                    m_loadingView = transitionObject.GetComponent<LoadingView>();

                    if (m_loadingView != null)
                    {
                        // worldPositionStays false keeps the prefab's local layout inside the
                        // transition layer.
                        transitionObject.transform.SetParent(m_transitionLayer.transform, false);
                        SetLoadingProgress(0.0f);
                        // Waits for the view's show routine before any unloading starts.
                        yield return m_loadingView.ShowRoutine();
                        didTransitionPush = true;
                    }
	            }
	            
	            if (didTransitionPush == false)
	            {
                    // Clones that cannot be used as a loading view are destroyed.
                    GameObject.Destroy(transitionObject);
	            }
	        }
	    }
	    
	    protected IEnumerator HideTransition()
	    {
	        if (m_loadingView != null)
	        {
	            SetLoadingProgress(1.0f);
	            yield return m_loadingView.HideRoutine();
	            
	            // Checked again because the hide routine may already have destroyed the view.
	            if (m_loadingView != null && m_loadingView.gameObject != null)
	            {
	                GameObject.Destroy(m_loadingView.gameObject);
	            }
	            m_loadingView = null;
	        }
	    }
	    
	    protected virtual void SetLoadingDescription(string description)
	    {
	        if (m_loadingView != null)
	        {
	            m_loadingView.SetDescription(description);
	        }
	    }
	    
	    protected virtual void SetLoadingProgress(float progress)
	    {
	        if (m_loadingView != null)
	        {
	            Debug.Log("load progress " + progress);
	            m_loadingView.SetProgress(progress);
	        }
	    }
	}
}
