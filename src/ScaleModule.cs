/// <summary>
/// Scales a RectTransform from m_hiddenLocalScale at curve value 0 to the scale it had at
/// initialization at curve value 1.
/// </summary>
public class ScaleModule : AnimatedPanelModule {
    [UnityEngine.SerializeField]
    private UnityEngine.Vector3 m_hiddenLocalScale;

    private UnityEngine.RectTransform m_rectTransform;
    private UnityEngine.Vector3 m_defaultLocalScale;

    public UnityEngine.CanvasGroup canvasGroup {
        get;
        private set;
    }

    protected override void initialize() {
        m_rectTransform = GetComponent<UnityEngine.RectTransform>();
        m_defaultLocalScale = m_rectTransform.localScale;
    }

    protected override void setProgressFromCurve(float curveValue) {
        // With a default of (1,1,1) and a hidden scale of (0,0,0), a curve value of 0.25 gives
        // (0.25,0.25,0.25); values above 1 overshoot.
        m_rectTransform.localScale = m_hiddenLocalScale + (m_defaultLocalScale - m_hiddenLocalScale) * curveValue;
    }
}
