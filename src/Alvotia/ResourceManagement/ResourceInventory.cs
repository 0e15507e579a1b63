/*
 * Caches Resources.Load results by path and hands out either the cached asset or fresh clones of
 * it. GetRawResourceAtPath loads a path on its first request, or after its entry has been nulled,
 * and later calls return the same cached object. The Create and ParentedTo methods instantiate
 * from that cached asset. Removal nulls an entry instead of deleting its key, and
 * Resources.UnloadUnusedAssets frees only the assets that nothing references any more.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Alvotia.ResourceManagement
{
	public class ResourceInventory : MonoBehaviour 
	{
	    private Dictionary<string, Object>	m_inventory	    = new Dictionary<string, Object>();
	    
	    public GameObject CreateResourceAtPath(string resourcePath)
	    {
	        GameObject origObject = GetResourceAtPath(resourcePath);
	        GameObject newObject = null;
	        
	        if (origObject != null)
	        {
	            // Clones the cached asset; the original stays in the dictionary. Paths that load
	            // nothing return null.
	            newObject = GameObject.Instantiate(origObject) as GameObject;
	        }
	        
	        return newObject;
	    }
	    
	    public GameObject CreateResourceAtPathParentedTo(string resourcePath, Transform parent)
	    {
	        GameObject newObject = CreateResourceAtPath(resourcePath);
	        
	        if (newObject != null)
	        {
	            // worldPositionStays true keeps the clone's world transform during reparenting,
	            // then localPosition is zeroed so it sits at the parent's origin.
	            newObject.transform.SetParent(parent, true);
	            newObject.transform.localPosition = Vector3.zero;
	        }
	        
	        return newObject;
	    }
	    
	    public GameObject GetResourceAtPath(string resourcePath)
	    {
	        // A direct cast, so an asset that is not a GameObject throws InvalidCastException; a
	        // null load gives null.
	        return (GameObject)GetRawResourceAtPath(resourcePath);
	    }
	    
	    public GameObject GetResourceAtPathParentedTo(string resourcePath, Transform parent)
	    {
	        GameObject resource = CreateResourceAtPath(resourcePath);
	        
	        if (resource != null)
	        {
	            // Parents a new clone; the cached original stays as loaded.
	            resource.transform.parent = parent;
	            // Assigning transform.parent keeps world position the way SetParent(parent, true)
	            // does, so this matches CreateResourceAtPathParentedTo.
	            resource.transform.localPosition = Vector3.zero;
	        }
	        
	        return resource;
	    }
	    
	    public bool RemoveReferencedResource(string resourcePath, bool flushAssets = false)
	    {
		    bool removed = false;
		    
		    if (m_inventory.ContainsKey(resourcePath))
		    {
		        // The key stays, holding null, so the next lookup reloads the asset. False is
		        // returned only for paths never requested.
		        m_inventory[resourcePath] = null;
		        
		        if (flushAssets)
		        {
		            // Runs after the entry is nulled so the cache no longer holds the asset.
		            Resources.UnloadUnusedAssets();
		        }
		        
		        removed = true;
		    }
		    
		    return removed;
		}
		
		public void UnloadAllReferencedAssets()
		{
		    m_inventory.Clear();
		    
		    Resources.UnloadUnusedAssets();
		}
		
	    private Object GetRawResourceAtPath(string resourcePath)
	    {
	        Object resource = null;
	        
	        bool containsKey = m_inventory.ContainsKey(resourcePath);
	        
	        // A missing key and a nulled entry both trigger a load. If Resources.Load finds
	        // nothing, null is stored and the next request tries again.
	        if (containsKey == false || m_inventory[resourcePath] == null)
	        {
	            m_inventory[resourcePath] = Resources.Load(resourcePath);
	            resource = m_inventory[resourcePath];
	        }
	        else if (containsKey == true)
	        {
	            resource = m_inventory[resourcePath];
	        }
	        
	        return resource;
	    }
	}
}
