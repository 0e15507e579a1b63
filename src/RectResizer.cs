/*
 * While enabled, moves one edge of another RectTransform inward by offset, and moves it back when
 * disabled. Top and Right lower offsetMax, while Bottom and Left raise offsetMin. Each enable must
 * be balanced by a disable with the same side and offset, or the other rect keeps the difference.
 */
using UnityEngine;

public class RectResizer : MonoBehaviour
{
    public enum Side
    {
        Top,
        Bottom,
        Left,
        Right
    }

    [SerializeField] private RectTransform m_otherRectTransform;
    [SerializeField] private Side m_side;
    [SerializeField] private float offset;
    /// <summary>
    /// Vector2 is a struct, so these working copies must be written back to the RectTransform to
    /// take effect.
    /// </summary>
    private Vector2 offsetMax;
    private Vector2 offsetMin;

    private void OnEnable()
    {
        // With no target, enable and disable both do nothing.
        if (m_otherRectTransform == null)
            return;

        switch(m_side)
        {
            case Side.Top:
                {
                    offsetMax = m_otherRectTransform.offsetMax;
                    // For example, offsetMax.y of 0 with offset 20 becomes -20, which lowers the
                    // top edge by 20 units.
                    offsetMax.y -= offset;
                    m_otherRectTransform.offsetMax = offsetMax;
                    break;
                }
            case Side.Bottom:
                {
                    offsetMin = m_otherRectTransform.offsetMin;
                    // Raising offsetMin.y moves the bottom edge up.
                    offsetMin.y += offset;
                    m_otherRectTransform.offsetMin = offsetMin;
                    break;
                }
            case Side.Left:
                {
                    offsetMin = m_otherRectTransform.offsetMin;
                    // Raising offsetMin.x moves the left edge right.
                    offsetMin.x += offset;
                    m_otherRectTransform.offsetMin = offsetMin;
                    break;
                }
            case Side.Right:
                {
                    offsetMax = m_otherRectTransform.offsetMax;
                    // Lowering offsetMax.x moves the right edge left.
                    offsetMax.x -= offset;
                    m_otherRectTransform.offsetMax = offsetMax;
                    break;
                }
            default:
                break;
        }

    }

    private void OnDisable()
    {
        if (m_otherRectTransform == null)
            return;

        switch (m_side)
        {
            case Side.Top:
                {
                    offsetMax = m_otherRectTransform.offsetMax;
                    // Adds the same offset back, so -20 returns to 0 when offset is unchanged.
                    offsetMax.y += offset;
                    m_otherRectTransform.offsetMax = offsetMax;
                    break;
                }
            case Side.Bottom:
                {
                    offsetMin = m_otherRectTransform.offsetMin;
                    offsetMin.y -= offset;
                    m_otherRectTransform.offsetMin = offsetMin;
                    break;
                }
            case Side.Left:
                {
                    offsetMin = m_otherRectTransform.offsetMin;
                    offsetMin.x -= offset;
                    m_otherRectTransform.offsetMin = offsetMin;
                    break;
                }
            case Side.Right:
                {
                    offsetMax = m_otherRectTransform.offsetMax;
                    offsetMax.x += offset;
                    m_otherRectTransform.offsetMax = offsetMax;
                    break;
                }
            default:
                break;
        }
    }
}
