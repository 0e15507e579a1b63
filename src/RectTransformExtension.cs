/*
 * Unity UI helpers that convert between a RectTransform's world corners, screen pixels and local
 * coordinates. The overloads without a Canvas find the root canvas above the nearest Canvas on the
 * object or its parents and pass it to the overloads that take one. Those overloads pick their
 * camera through GetCamera, based on the canvas render mode. The class also copies layout values
 * between rect transforms and measures a box around a child Renderer's bounds.
 */
using System;
using UnityEngine;

public static class RectTransformExtension
{
    public enum OriginPosition
    {
        BottomLeft,
        TopLeft
    }

    public static Rect GetScreenRect( this RectTransform rectTransform, OriginPosition originPosition = OriginPosition.BottomLeft )
    {
        // Expects a Canvas on this object or an ancestor; the root canvas decides the render mode
        // and camera.
        Canvas canvas = rectTransform.GetComponentInParent<Canvas>().rootCanvas;
        return GetScreenRect( rectTransform, canvas, originPosition );
    }

    public static Rect GetScreenRect( this RectTransform rectTransform, Canvas canvas, OriginPosition originPosition = OriginPosition.BottomLeft )
    {
        Camera camera = GetCamera( canvas );
        Vector3[] corners = new Vector3[4];
        Vector3[] screenCoords = new Vector3[2];
        
        // Unity fills the corners as bottom-left, top-left, top-right, bottom-right, which is why
        // the indices below pair opposite corners.
        rectTransform.GetWorldCorners( corners );
        if( originPosition == OriginPosition.TopLeft )
        {
            // With a top-left origin the top-left and bottom-right corners become the rectangle's
            // start and end.
            screenCoords[0] = ( Vector3 )RectTransformUtility.WorldToScreenPoint( camera, corners[1] );
            screenCoords[1] = ( Vector3 )RectTransformUtility.WorldToScreenPoint( camera, corners[3] );
            // Flips y so it grows downward; with Screen.height 1080 a top-left at y 900 becomes
            // 180 and a bottom-right at y 600 becomes 480, giving a positive height of 300.
            screenCoords[0].y = Screen.height - screenCoords[0].y;
            screenCoords[1].y = Screen.height - screenCoords[1].y;

            return new Rect( screenCoords[0], screenCoords[1] - screenCoords[0] );
        }

        // Bottom-left and top-right corners are already the minimum and maximum in Unity's
        // bottom-left screen space.
        screenCoords[0] = ( Vector3 )RectTransformUtility.WorldToScreenPoint( camera, corners[0] );
        screenCoords[1] = ( Vector3 )RectTransformUtility.WorldToScreenPoint( camera, corners[2] );

        return new Rect( screenCoords[0], screenCoords[1] - screenCoords[0] );
    }

    public static Vector2 GetScreenPoint( this RectTransform rectTransform )
    {
        Canvas canvas = rectTransform.GetComponentInParent<Canvas>().rootCanvas;
        return GetScreenPoint( rectTransform, canvas );
    }

    public static Vector2 GetScreenPoint( this RectTransform rectTransform, Canvas canvas )
    {
        Camera camera = GetCamera( canvas );

        return RectTransformUtility.WorldToScreenPoint( camera, rectTransform.position );
    }

    public static Vector2 ScreenPointToLocalPoint( this RectTransform rectTransform, Vector2 screenPoint )
    {
        Canvas canvas = rectTransform.GetComponentInParent<Canvas>().rootCanvas;
        return ScreenPointToLocalPoint( rectTransform, screenPoint, canvas );
    }

    public static Vector2 ScreenPointToLocalPoint( this RectTransform rectTransform, Vector2 screenPoint, Canvas canvas )
    {
        Camera camera = GetCamera( canvas );
        
        Vector2 point = Vector2.zero;
        // Throws when the utility reports failure, which happens when the screen point cannot be
        // projected onto the rectangle's plane.
        if( RectTransformUtility.ScreenPointToLocalPointInRectangle( rectTransform, screenPoint, camera, out point ) )
        {
            return point;
        }

        throw new Exception("Point on the RectTransform could not be found from the given screen point.");
    }

    public static Camera GetCamera(Canvas canvas)
    {
        // Screen Space Overlay canvases need a null camera for the RectTransformUtility calls, and
        // a missing canvas is treated the same way.
        if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            return null;
        }

        if (canvas.worldCamera != null)
        {
            return canvas.worldCamera;
        }

        // Falls back to the camera tagged MainCamera when the canvas has none assigned; this can
        // still be null.
        return Camera.main;
    }

    public static void CopyTo( this RectTransform self, RectTransform target )
    {
        // Assignments run in sequence, so the anchors, offsets, pivot and size copied afterwards
        // are applied on top of this world position.
        target.position = self.position;

        ( ( RectTransform )target ).anchoredPosition = self.anchoredPosition;
        ( ( RectTransform )target ).anchorMax = self.anchorMax;
        ( ( RectTransform )target ).anchorMin = self.anchorMin;
        ( ( RectTransform )target ).offsetMax = self.offsetMax;
        ( ( RectTransform )target ).offsetMin = self.offsetMin;
        ( ( RectTransform )target ).pivot = self.pivot;
        ( ( RectTransform )target ).sizeDelta = self.sizeDelta;
    }

    /// <summary>
    /// Expects a Renderer on the object or a child; the first one found supplies the bounds.
    /// </summary>
    public static Rect GetRenderBounds( this GameObject go, Camera cam )
    {
        Renderer renderer = go.GetComponentInChildren<Renderer>();
        Vector3 center = renderer.bounds.center;
        Vector3 extents = renderer.bounds.extents;

        // The eight corners of the world-space bounding box; storing them as Vector2 drops z, so
        // the result is a box in world x and y rather than viewport space.
        Vector2[] viewportPositions = {
        new Vector3(center.x-extents.x, center.y-extents.y, center.z-extents.z),
        new Vector3(center.x+extents.x, center.y-extents.y, center.z-extents.z),
        new Vector3(center.x-extents.x, center.y-extents.y, center.z+extents.z),
        new Vector3(center.x+extents.x, center.y-extents.y, center.z+extents.z),
        new Vector3(center.x-extents.x, center.y+extents.y, center.z-extents.z),
        new Vector3(center.x+extents.x, center.y+extents.y, center.z-extents.z),
        new Vector3(center.x-extents.x, center.y+extents.y, center.z+extents.z),
        new Vector3(center.x+extents.x, center.y+extents.y, center.z+extents.z)
        };

        // Seeding min and max from the first corner keeps the loop correct for negative
        // coordinates.
        Vector2 min = viewportPositions[0];
        Vector2 max = viewportPositions[0];
        foreach (Vector2 v in viewportPositions)
        {
            min = Vector2.Min(min, v);
            max = Vector2.Max(max, v);
        }

        // With center (0, 0, 5) and extents (1, 2, 3) the corners span x -1 to 1 and y -2 to 2,
        // giving Rect(-1, -2, 2, 4).
        return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
    }
}
