/// <summary>
/// Fades a panel by writing the curve value straight into the alpha of a CanvasGroup on this
/// GameObject, found once during initialization.
/// </summary>
public class FadeModule : AnimatedPanelModule {
    public UnityEngine.CanvasGroup canvasGroup {
        get;
        private set;
    }

    protected override void initialize() {
        canvasGroup = GetComponent<UnityEngine.CanvasGroup>();
    }

    protected override void setProgressFromCurve(float curveValue) {
        canvasGroup.alpha = curveValue;
    }
}
