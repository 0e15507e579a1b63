/*
 * Exposes a single scene-placed ResourceManager through static accessors for its serialized
 * inventory and downloader. Awake registers the first instance. Any later instance logs a warning
 * and is not registered, yet its own checks still read the first instance's references, because
 * they go through the static accessors.
 */
using UnityEngine;

namespace Alvotia.ResourceManagement
{
	public class ResourceManager : MonoBehaviour 
	{
		[SerializeField] protected ResourceInventory    m_resourceInventory = null;
		[SerializeField] protected ResourceDownloader   m_downloader        = null;
		
		
	    //
	    // Singleton
	    //
	    private static ResourceManager	m_instance	= null;
	    public static ResourceManager Instance
	    {
	        get
	        {
	            return m_instance;
	        }
	    }
	    
	    
	    //
	    // Static accessors
	    //
	    public static ResourceInventory Inventory
	    {
	        get
	        {
	            ResourceInventory inventory = null;
	            
	            // Returns null until some ResourceManager's Awake has registered an instance.
	            if (m_instance != null)
	            {
	                inventory = m_instance.m_resourceInventory;
	            }
	            
	            return inventory;
	        }
	    }
	    
	    public static ResourceDownloader ResourceDownloader
	    {
	        get
	        {
	            ResourceDownloader downloader = null;
	            
	            if (m_instance != null)
	            {
	                downloader = m_instance.m_downloader;
	            }
	            
	            return downloader;
	        }
	    }
	    
	    
	    //
	    // MonoBehaviour Methods
	    //
		protected virtual void Awake()
		{
			if (m_instance == null)
			{
				m_instance = this;
			}
			else
			{
				Debug.LogWarning("ResourceManager.Start: Manager instance is already set");
			}
			
			// Checks the registered instance through the static accessor, not necessarily this
			// object.
			if (Inventory == null)
			{
				Debug.LogWarning("ResourceManager: Missing ResourceInventory reference");
			}
			
			if (ResourceDownloader == null)
			{
				Debug.LogWarning("ResourceManager: Missing ResourceDownloader reference");
			}
		}
	}
}
