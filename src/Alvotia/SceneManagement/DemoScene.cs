using System.Collections;

using UnityEngine;

namespace Alvotia.SceneManagement
{
	/// <summary>
	/// Simulates a scene load and unload with four half-second waits. Each wait adds a quarter to
	/// Progress and reports through the optional delegate. After the fourth step Progress reaches
	/// 1, and UpdateProgress then reports Status.Complete instead of Active.
	/// </summary>
	public class DemoScene : Scene 
	{
	    public override IEnumerator LoadScene(ProgressDelegate progressDelegate = null)
	    {
	        if (IsLoaded)
	        {
	            // An already-loaded scene ends at once without calling the delegate.
	            yield break;
	        }
	        
	        // Resets so that the four quarter steps count up from zero again.
	        Progress = 0.0f;
	        
	        yield return new WaitForSeconds(0.5f);
	        UpdateProgress(1 / 4.0f, progressDelegate, "Loading");
	        
	        yield return new WaitForSeconds(0.5f);
	        UpdateProgress(1 / 4.0f, progressDelegate, "Loading");
	        
	        yield return new WaitForSeconds(0.5f);
	        UpdateProgress(1 / 4.0f, progressDelegate, "Loading");
	        
	        yield return new WaitForSeconds(0.5f);
	        UpdateProgress(1 / 4.0f, progressDelegate, "Loaded");
	        
	        IsLoaded = true;
	    }
	    
	    public override IEnumerator UnloadScene(ProgressDelegate progressDelegate = null)
	    {
	        // IsLoaded drops before the waits, so the scene already reports unloaded while
	        // unloading runs.
	        IsLoaded = false;
	        
	        Progress = 0.0f;
	        
	        yield return new WaitForSeconds(0.5f);
	        UpdateProgress(1 / 4.0f, progressDelegate, "Unloading");
	        
	        yield return new WaitForSeconds(0.5f);
	        UpdateProgress(1 / 4.0f, progressDelegate, "Unloading");
	        
	        yield return new WaitForSeconds(0.5f);
	        UpdateProgress(1 / 4.0f, progressDelegate, "Unloading");
	        
	        yield return new WaitForSeconds(0.5f);
	        UpdateProgress(1 / 4.0f, progressDelegate, "Unloaded");
	    }
	    
	    protected void UpdateProgress(float progress, ProgressDelegate progressDelegate, string stateMessage)
	    {
	        Progress += progress;
	        
	        // After the third step Progress is 0.75, which gives Active; after the fourth it is
	        // 1.0, which gives Complete. The clamped setter keeps any further steps at 1.
	        Status status = (Progress >= 1.0f) ? (Status.Complete) : (Status.Active);
	        if (progressDelegate != null)
	        {
	            progressDelegate(Progress, "Scene status: " + stateMessage, (int)(status));
	        }
	    }
	    
	    
	    //
	    // MonoBehaviour Methods
	    //
	    private void Start()
	    {}
	    
	    private void Update()
	    {}
	}
}
