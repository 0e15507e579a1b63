/// <summary>
/// Slides a RectTransform between a hidden position at curve value 0 and its starting anchored
/// position at curve value 1.
/// </summary>
public class PositionModule : AnimatedPanelModule {
    [UnityEngine.SerializeField]
    private UnityEngine.Vector2 m_hiddenOffset;

    private UnityEngine.RectTransform m_rectTransform;
    private UnityEngine.Vector2 m_defaultPosition;
    private UnityEngine.Vector2 m_hiddenPosition;

    protected override void initialize() {
        m_rectTransform = transform as UnityEngine.RectTransform;
        m_defaultPosition = m_rectTransform.anchoredPosition;
        m_hiddenPosition = m_defaultPosition + m_hiddenOffset;
    }

    protected override void setProgressFromCurve(float curveValue) {
        // With a start of (0,0) and an offset of (0,-100), a curve value of 0.5 places it at
        // (0,-50).
        m_rectTransform.anchoredPosition = m_hiddenPosition + (m_defaultPosition - m_hiddenPosition) * curveValue;
    }
}
