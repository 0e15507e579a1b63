/*
 * Tracks whether a footprint cell is open and tints its sprite half-transparent red when blocked
 * or green when reopened. Each setter acts only on a change, so a new view keeps its authored
 * colour until it is first blocked.
 */
using UnityEngine;

public class FootprintCellView : MonoBehaviour
{
    [SerializeField]
    protected SpriteRenderer m_render;

    public bool IsOpen { get { return m_isOpen; } }
    protected bool m_isOpen = true;

    public void SetBlocked()
    {
        if (m_isOpen)
        {
            m_isOpen = false;
            if (m_render != null)
                m_render.color = new Color() { r = 1.0f, g = 0, b = 0, a = 0.5f };
        }
    }

    public void SetOpen()
    {
        if (!m_isOpen)
        {
            m_isOpen = true;
            if (m_render != null)
                m_render.color = new Color() { r = 0.0f, g = 1.0f, b = 0.0f, a = 0.5f };
        }
    }
}
