/*
 * Scrolls a tiled RawImage background with its parent's movement, adding each frame's change in
 * parent position to the image's UV offset and scaling it for camera zoom.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGHandler : MonoBehaviour
{
    RawImage tileBG;
    float size;
    Vector3 lastCamPos = new Vector3();

	// Use this for initialization
	void Start ()
    {
        size = Camera.main.orthographicSize;
        tileBG = GetComponent<RawImage>();

        lastCamPos = transform.parent.transform.position;
	}
	
	// Called once per frame after all Updates
	void LateUpdate ()
    {
        // The ratio is the starting size over the current size: a camera that started at 5 and is
        // now at 10 gives 0.5, which halves the scroll per unit moved.
        float zoomDeltaFactor = size / Camera.main.orthographicSize;
        Vector2 scrollbackPos = tileBG.uvRect.position;
        Vector3 camDelta = transform.parent.transform.position - lastCamPos;
        scrollbackPos.x += camDelta.x * zoomDeltaFactor ;
        scrollbackPos.y += camDelta.y * zoomDeltaFactor;
        tileBG.uvRect = new Rect(scrollbackPos.x, scrollbackPos.y, tileBG.uvRect.width, tileBG.uvRect.height);
        lastCamPos = transform.parent.transform.position;
    }
}
