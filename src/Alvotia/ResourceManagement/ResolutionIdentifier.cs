using UnityEngine;


namespace Alvotia.ResourceManagement
{
	/// <summary>
	/// The tier and scale factor are worked out once and kept in statics, so later screen or
	/// orientation changes never re-evaluate them.
	/// </summary>
	public static class ResolutionIdentifier
	{
	    // The memory threashold below which a device will identify as a standard def device beyond it's screen resolution
	    public const int k_memoryThreshold = 512;
	    
	    private static float				m_scaleFactor			= 0.0f;
	    private static ResolutionLevel	m_resolution			    = ResolutionLevel.Unknown;
        
	    //
	    // Public Methods
	    //
	    public static ResolutionLevel GetResolution ()
	    {
	        // Check if the resolution is already known
	        if (m_resolution == ResolutionLevel.Unknown)
	        {
	            // Check the system memory amount
	            if (SystemInfo.systemMemorySize <= k_memoryThreshold)
	            {
	                // Device has low memory and should be standard def
	                m_resolution = ResolutionLevel.StandardDefinition;
	            }
	            else
	            {
	                // Get the screen base height
	                float baseLength = 0.0f;
	                // Uses the longer side so portrait and landscape give the same tier.
	                if (Screen.height > Screen.width)
	                {
	                    baseLength = Screen.height;
	                }
	                else
	                {
	                    baseLength = Screen.width;
	                }
	                
	                
	                // Check for ultra-def resolution definition(tightly bound above 2048 and above the distance from 1024 to 2048)
	                // Because smaller tablets have native resolutions that need to be bumped down, we bound to iPad Air 2's native res
	                // of 2048 x 1636, bumping up to 1024 will not facilitate usable asset resolution
	                if(baseLength > 2048.0f)
	                {
	                    m_resolution = ResolutionLevel.UltraDefinition;
	                }
	                else if(Mathf.Abs(baseLength - 2048.0f) < Mathf.Abs(baseLength - 1024.0f))
	                {
	                    m_resolution = ResolutionLevel.UltraDefinition;
	                }
	                // Check for high-def resolution definition (tightly bound above 1024 and above the distance from 512 to 1024)
	                else if(baseLength > 1024.0f)
	                {
	                    m_resolution = ResolutionLevel.HighDefinition;
	                }
	                else if(Mathf.Abs(baseLength - 1024.0f) < Mathf.Abs(baseLength - 512.0f))
	                {
	                    m_resolution = ResolutionLevel.HighDefinition;
	                }
	            }
	        }
	        
	        return m_resolution;
	    }
	    
	    public static float ScaleFactor
	    {
	        get
	        {
	            // A non-positive value means not computed yet. The result is always 1 or 2, so it
	            // is cached after the first read.
	            if (m_scaleFactor <= 0.0f)
	            {
	                // Check the resolution level and return the correct scale factor
	                switch (GetResolution())
	                {
	                    case ResolutionLevel.StandardDefinition:
	                        m_scaleFactor = 1.0f;
	                        break;
	                        
	                    case ResolutionLevel.UltraDefinition:
	                        m_scaleFactor = 2.0f;
	                        break;
	                        
	                    // High and Unknown also scale by 1; only Ultra gets 2.
	                    default:
	                        m_scaleFactor = 1.0f;
	                        break;
	                }
	            }
	            
	            
	            return m_scaleFactor;
	        }
	    }
	}
}
