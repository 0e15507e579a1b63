/*
 * Shows and hides the reward bag object. An animated hide bounces the bag, waits m_hideDelay
 * seconds, plays the completion animation until it ends or leaves that state, then deactivates the
 * bag and raises OnHideComplete. Show, Hide and OnDisable share the hideCoroutine handle, so any
 * of them can cancel a pending hide. Awake must run before Bounce or the hide coroutine, since it
 * finds the animator and hashes the animation name.
 */
namespace Beldabex {
  using System.Collections;
  using UnityEngine;

  /// <summary>
  /// Takes care of handling the rendering for ArrangementRewardData objects.
  /// </summary>
  public class ArrangementRewardView : MonoBehaviour {
    #region Members

    [SerializeField]
    private GameObject m_bagGameObject;
    [SerializeField]
    private string m_bounceTriggerName = "Bounce";
    [SerializeField]
    private float m_hideDelay = 1.5f;
    [SerializeField]
    private string m_completeAnimationName = "PickUpCollect";
    /// <summary>
    /// Filled in Awake from m_completeAnimationName and compared against the short name hash of the
    /// animator's layer 0 state.
    /// </summary>
    private int m_completeAnimationNameHash;

    private ArrangementRewardData m_arrangementReward;
    public System.Action OnHideComplete;
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the arrangement reward.
    /// </summary>
    /// <value>The arrangement reward.</value>
    public ArrangementRewardData arrangementReward {
      get {
        return m_arrangementReward;
      }

      set {
        m_arrangementReward = value;
      }
    }

    public GameObject bagGameObject {
      get{ return m_bagGameObject; }
    }

    public Animator bagAnimator { get; private set; }

    #endregion

    #region Interface

    public void Bounce() {
      if (null != bagAnimator) {
        bagAnimator.SetTrigger(m_bounceTriggerName);
      }
    }

    /// <summary>
    /// A pending hide is cancelled without raising OnHideComplete, and the bag is turned off before
    /// being turned on again.
    /// </summary>
    public void Show() {
      if (null != hideCoroutine) {
        StopCoroutine(hideCoroutine);
        hideCoroutine = null;
        bagGameObject.gameObject.SetActive(false);
      }
      bagGameObject.gameObject.SetActive(true);
    }

    /// <summary>
    /// An animated hide is ignored while one is already running, so the delay is not restarted. A
    /// hide without animation cancels any pending one, deactivates the bag at once and still raises
    /// OnHideComplete.
    /// </summary>
    public void Hide(bool animate = true) {
      if (true == animate) {
        if (null == hideCoroutine) {
          hideCoroutine = StartCoroutine(HideCoroutine());
        }
      } else {
        if (null != hideCoroutine) {
        StopCoroutine(hideCoroutine);
        hideCoroutine = null;
      }
      bagGameObject.gameObject.SetActive(false);
      if (null != OnHideComplete) {
        OnHideComplete();
      }
      }
    }
    #endregion

    #region Coroutines

    private Coroutine hideCoroutine;

    private IEnumerator HideCoroutine() {
      Bounce();
      yield return new WaitForSeconds(m_hideDelay);

      if (null != bagAnimator) {
        bagAnimator.Play(m_completeAnimationNameHash);
        var stateInfo = bagAnimator.GetCurrentAnimatorStateInfo(0);
        // The state is read again only after a frame has passed. The loop ends once the state is
        // no longer the completion animation or its normalizedTime reaches 1.
        do {
          yield return null;
          stateInfo = bagAnimator.GetCurrentAnimatorStateInfo(0);
        } while (stateInfo.shortNameHash == m_completeAnimationNameHash && stateInfo.normalizedTime < 1.0f);
      }

      bagGameObject.gameObject.SetActive(false);
      if (null != OnHideComplete) {
        OnHideComplete();
      }

      yield return null;
    }
    #endregion

    #region Monobehaviours

    private void Awake() {
      bagAnimator = bagGameObject.GetComponentInChildren<Animator>(true);
      m_completeAnimationNameHash = Animator.StringToHash(m_completeAnimationName);
      // The bag starts visible only if a reward was already assigned by the time Awake runs.
      bagGameObject.gameObject.SetActive(m_arrangementReward != null);
    }

    /// <summary>
    /// Clearing the handle lets a later Hide start a new coroutine. A hide cut short here never
    /// raises OnHideComplete.
    /// </summary>
    private void OnDisable() {
      if (null != hideCoroutine) {
          StopCoroutine(hideCoroutine);
          hideCoroutine = null;
          bagGameObject.gameObject.SetActive(false);
      }
    }
    #endregion
  }
}
