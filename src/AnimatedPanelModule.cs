/// <summary>
/// Base for the per-effect pieces an AnimatedPanel drives; the panel's progress from 0 to 1 passes
/// through m_animationCurve before reaching the effect.
/// </summary>
public abstract class AnimatedPanelModule : UnityEngine.MonoBehaviour {
    /// <summary>
    /// When true, the panel module has been initialized.
    /// </summary>
    public bool initialized {
        get;
        private set;
    }

    /// <summary>
    /// Called on Awake and on the first call to setProgress iff initialized is
    /// false. After this evaluates, initialized gets set to true.
    /// </summary>
    protected abstract void initialize();

    /// <summary>
    /// Wakes up the panel module and calls initialize() if the module has not
    /// been initialized.
    /// </summary>
    private void Awake() {
        if (!initialized) {
            initialize();
            initialized = true;
        }
    }

    [UnityEngine.SerializeField]
    private UnityEngine.AnimationCurve m_animationCurve;

    public void setProgress(float progress) {
        // setProgress can arrive before this object's Awake, for example when the panel's Awake or
        // OnEnable runs first, so initialisation runs lazily here as well.
        if (!initialized) {
            initialize();
            initialized = true;
        }
        // The curve may return values outside 0 to 1, which allows overshoot in position and
        // scale.
        setProgressFromCurve(m_animationCurve.Evaluate(progress));
    }

    /// <summary>
    /// Sets the current progress to the converted value through the animation
    /// curve.
    /// </summary>
    /// <param name="curveValue">Value from animation curve</param>
    protected abstract void setProgressFromCurve(float curveValue);
}
