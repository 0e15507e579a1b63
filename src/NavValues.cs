using UnityEngine;

/// <summary>
/// These are the defaults used when no loader supplies values. The zoom limits are in
/// orthographic-size units, and the pan speeds are scaled by frame time.
/// </summary>
[System.Serializable]
public class NavValues
{
    public float m_transformSpeed = 10.0f;
    
    public float m_flickSpeed = 0.02f;
    public float m_flickTime = 1.0f;

    public float m_zoomSpeed = 7.5f;
    public float m_minZoom = 3.0f;
    public float m_maxZoom = 9.0f;
    public float m_overZoom = 0.35f;

    public float m_minPanAuto = 0.05f;
    public float m_maxPanAuto = 5.0f;
    public float m_panScreenPCT = 0.1f;
    
    public float m_velocityStrength = 1.0f;

    public OverBoard m_overWorldBoundaries = new OverBoard();
}

/* Structure: NavValues
 * 
 * Description: Values necessary for controlling a NavCtrl. This values can
 * be loaded in many ways (csv, json, direct code set, etc)
 * 
 */
