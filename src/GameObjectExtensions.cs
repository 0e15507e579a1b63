/*
 * Extension methods that build a slash-separated hierarchy path for a GameObject or Transform by
 * walking parent links up to the root.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static string GetFullName( this GameObject gameObject )
    {
        return GetFullName( gameObject.transform );
    }

    public static string GetFullName( this Transform transform )
    {
        if( transform.parent == null )
        {
            return transform.gameObject.name;
        }
        
        // Recursion prepends ancestor names, so Root containing Panel containing Button gives
        // "Root/Panel/Button".
        return GetFullName( transform.parent ) + "/" + transform.gameObject.name;
    }
}
