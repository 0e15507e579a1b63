using UnityEngine;

/// <summary>
/// LoadValues returns true only if it filled in values.
/// </summary>
public abstract class NavValuesLoader
{
    public abstract bool LoadValues(ref NavValues values);
}

/* Class: NavValuesLoader
 * 
 * Description: Base class for loading values from a data structure
 * 
 */
