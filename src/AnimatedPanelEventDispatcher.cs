/// <summary>
/// Forwards the four lifecycle callbacks of an AnimatedPanel on the same GameObject as named events
/// carrying m_panelId, sent through the static EventDispatcher.PushEvent. Other code can then react
/// to the panel without holding a reference to it. Handlers are attached in Awake and removed in
/// OnDestroy. If no AnimatedPanel is present at Awake, nothing is forwarded. Event names can be set
/// per instance and default to the Panel_ strings.
/// </summary>
public class AnimatedPanelEventDispatcher : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField]
    private string m_panelId;

    [UnityEngine.SerializeField]
    private string m_showEvent = "Panel_OnShow";

    [UnityEngine.SerializeField]
    private string m_showCompleteEvent = "Panel_OnShowComplete";

    [UnityEngine.SerializeField]
    private string m_hideEvent = "Panel_OnHide";

    [UnityEngine.SerializeField]
    private string m_hideCompleteEvent = "Panel_OnHideComplete";

    private AnimatedPanel m_animatedPanel;

    /// <summary>
    /// Subscribing only touches the panel's public delegate fields, so it works whichever
    /// component's Awake runs first.
    /// </summary>
    private void Awake() {
        m_animatedPanel = GetComponent<AnimatedPanel>();
        if (m_animatedPanel != null) {
            m_animatedPanel.onShow += handleShow;
            m_animatedPanel.onShowComplete += handleShowComplete;
            m_animatedPanel.onHide += handleHide;
            m_animatedPanel.onHideComplete += handleHideComplete;
        }
    }

    private void OnDestroy() {
        if (m_animatedPanel != null) {
            m_animatedPanel.onShow -= handleShow;
            m_animatedPanel.onShowComplete -= handleShowComplete;
            m_animatedPanel.onHide -= handleHide;
            m_animatedPanel.onHideComplete -= handleHideComplete;
        }
    }

    private void handleShow(AnimatedPanel sender, UnityEngine.Component source) {
        Alvotia.EventDispatcher.EventDispatcher.PushEvent(m_showEvent, m_panelId);
    }

    private void handleShowComplete(AnimatedPanel sender) {
        Alvotia.EventDispatcher.EventDispatcher.PushEvent(m_showCompleteEvent, m_panelId);
    }

    private void handleHide(AnimatedPanel sender, UnityEngine.Component source) {
        Alvotia.EventDispatcher.EventDispatcher.PushEvent(m_hideEvent, m_panelId);
    }

    private void handleHideComplete(AnimatedPanel sender) {
        Alvotia.EventDispatcher.EventDispatcher.PushEvent(m_hideCompleteEvent, m_panelId);
    }
}
