/*
 * Draws the frame time and frame rate in a strip across the top of the screen, smoothed as a
 * running average.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    public GUIStyle m_style = new GUIStyle();

    void Update()
    {
        // Moves 10% of the way toward each new frame time, which smooths out single-frame spikes.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        // Integer math: a 1080-pixel screen gives a strip 21 pixels high.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, m_style);
    }
}
