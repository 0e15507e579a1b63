/// <summary>
/// Shows and hides a UI panel by moving a progress value between 0 and 1. Each change goes to every
/// AnimatedPanelModule collected in Awake, which turns it into fade, position or scale. Show and
/// Hide only flip the isShowing target, raise callbacks and UnityEvents, and set the CanvasGroup's
/// interactivity. LateUpdate steps the progress each frame and raises the completion callbacks.
/// OnEnable resets progress to 0, so each enable starts from hidden.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.CanvasGroup))]
public class AnimatedPanel : UnityEngine.MonoBehaviour {
    public delegate void AnimatedPanelEventDelegate(AnimatedPanel sender, UnityEngine.Component source);

    [UnityEngine.SerializeField]
    private bool m_showOnEnable;

    [UnityEngine.SerializeField]
    private bool m_disableOnHide;

    [UnityEngine.SerializeField]
    private bool m_alwaysInteractable;

    [UnityEngine.Header("Animation"), UnityEngine.SerializeField]
    private float m_animationTime = 0.5f;

    [UnityEngine.SerializeField]
    private bool m_useUnscaledDeltaTime = true;

    [UnityEngine.Space(10), UnityEngine.SerializeField]
    private bool m_getModulesInChildren = true;

    private bool m_isShowing;
    private AnimatedPanelModule[] m_modules;
    private float m_displayProgress;

    public float displayProgress {
        get {
            return m_displayProgress;
        }
        set {
            // Clamps to the range 0 to 1 and pushes the value to the modules at once, so any
            // assignment redraws the panel.
            m_displayProgress = UnityEngine.Mathf.Clamp01(value);
            updateDisplay();
        }
    }

    public bool isAnimating {
        get {
            // True while progress has not yet reached the end that matches the current target.
            return m_isShowing ? displayProgress < 1 : displayProgress > 0;
        }
    }

    public UnityEngine.CanvasGroup uiCanvasGroup {
        get;
        private set;
    }

    protected virtual void updateDisplay() {
        if (m_modules == null || m_modules.Length == 0) {
            return;
        }
        int count = m_modules.Length;
        for (int i = 0; i < count; i++) {
            m_modules[i].setProgress(displayProgress);
        }
    }

    protected virtual void Awake() {
        uiCanvasGroup = GetComponent<UnityEngine.CanvasGroup>();
        if (uiCanvasGroup == null) {
            uiCanvasGroup = gameObject.AddComponent<UnityEngine.CanvasGroup>();
        }
        // Alpha is reset to 1 here, so any fading comes only from modules.
        uiCanvasGroup.alpha = 1;
        if (m_getModulesInChildren) {
            m_modules = GetComponentsInChildren<AnimatedPanelModule>();
        } else {
            m_modules = GetComponents<AnimatedPanelModule>();
        }
        if (m_modules.Length == 0) {
            UnityEngine.Debug.LogWarning(name + " has no modules.", this);
        }
    }

    protected virtual void OnEnable() {
        displayProgress = 0;
        // Leaves the panel non-interactive unless m_alwaysInteractable is set.
        isShowing = false;

        if (m_showOnEnable) {
            Show();
        }
    }

    public bool isShowing {
        get {
            return m_isShowing;
        }
        private set {
            // On an inactive object the assignment is dropped, and m_isShowing and the CanvasGroup
            // flags keep their old values. Show activates the object first for this reason.
            if (!isActiveAndEnabled) {
                return;
            }
            m_isShowing = value;
            uiCanvasGroup.interactable = m_alwaysInteractable || isShowing;
            uiCanvasGroup.blocksRaycasts = m_alwaysInteractable || isShowing;
        }
    }

    public void Show() {
        Show(null);
    }

    public void Show(UnityEngine.Component source) {
        // Activation runs OnEnable, which resets progress to 0 and, with m_showOnEnable, calls
        // Show(null) itself. The outer call then finds isShowing true and re-raises onShow only
        // when source is not null.
        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }
        if (!isShowing) {
            isShowing = true;
            if (onShow != null) {
                onShow(this, source);
            }
            ShowEvents.Invoke();
        } else if (source != null && onShow != null) {
            onShow(this, source);
        }
    }

    public void Hide() {
        Hide(null);
    }

    public void Hide(UnityEngine.Component source) {
        if (isShowing) {
            isShowing = false;
            if (onHide != null) {
                onHide(this, source);
            }
            HideEvents.Invoke();
        } else if (source != null && onHide != null) {
            onHide(this, source);
        }
    }

    public void Toggle() {
        Toggle(null);
    }

    public void Toggle(UnityEngine.Component source) {
        if (isShowing) {
            Hide(source);
        } else {
            Show(source);
        }
    }

    private void LateUpdate() {
        float deltaTime = m_useUnscaledDeltaTime ? UnityEngine.Time.unscaledDeltaTime : UnityEngine.Time.deltaTime;
        if (isShowing && displayProgress < 1) {
            // With m_animationTime 0.5 and a 0.1 s frame, progress rises by 0.2 per frame and
            // needs five frames. A time of 0 or less jumps straight to 1. onShowComplete fires
            // once, because the next frame fails the progress < 1 test.
            displayProgress = m_animationTime > 0 ? displayProgress + (deltaTime / m_animationTime) : 1;
            if (displayProgress >= 1) {
                displayProgress = 1;
                if (onShowComplete != null) {
                    onShowComplete(this);
                }
            }
        } else if (!isShowing && displayProgress > 0) {
            displayProgress = m_animationTime > 0 ? displayProgress - (deltaTime / m_animationTime) : 0;
            if (displayProgress <= 0) {
                displayProgress = 0;
                if (onHideComplete != null) {
                    onHideComplete(this);
                }
                // Deactivation comes after onHideComplete, so its handlers still run on an active
                // object.
                if (m_disableOnHide) {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    public AnimatedPanelEventDelegate onShow;
    public AnimatedPanelEventDelegate onHide;
    public System.Action<AnimatedPanel> onShowComplete;
    public System.Action<AnimatedPanel> onHideComplete;
    public UnityEngine.Events.UnityEvent ShowEvents;
    public UnityEngine.Events.UnityEvent HideEvents;
}
