using System.Collections;

using UnityEngine;

namespace Alvotia.SceneManagement
{
	/// <summary>
	/// Abstract base for the components that SceneManager finds in a loaded scene and drives
	/// through coroutine load and unload. Only subclasses can set Progress and IsLoaded.
	/// </summary>
	public abstract class Scene : MonoBehaviour 
	{
	    private float m_progress	= 0.0f;
	    private bool m_isLoaded	= false;
	    
	    
	    public abstract IEnumerator LoadScene(ProgressDelegate progressDelegate = null);
	    public abstract IEnumerator UnloadScene(ProgressDelegate progressDelegate = null);
	    
	    public virtual float Progress
	    {
	        get
	        {
	            return m_progress;
	        }
	        protected set
	        {
	            // Every assignment is clamped into 0–1, so 1.25 is stored as 1 and -0.2 as 0.
	            m_progress = Mathf.Clamp01(value);
	        }
	    }
	    
	    public virtual bool IsLoaded
	    {
	        get
	        {
	            return m_isLoaded;
	        }
	        protected set
	        {
	            m_isLoaded = value;
	        }
	    }
	}
}
