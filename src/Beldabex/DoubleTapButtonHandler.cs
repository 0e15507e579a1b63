/*
 * Turns a button into a two-step confirmation. The first click switches to the tapped visuals and
 * spawns a "tap again" prompt; the second click fires the click event and OnConfirm. While tapped,
 * the handler listens to the global touch manager, and a touch outside the button's rect returns
 * it to normal, as do Show, Hide and OnEnable. SetState is where the visuals, the enter and exit
 * events and the touch subscription all change together.
 */
using System.Collections;
using UnityEngine;
using Alvotia;
using Alvotia.UserInterface;
using Alvotia.ResourceManagement;
using UnityEngine.UI;
using TouchScript;
using TMPro;
using UnityEngine.Events;

namespace Beldabex
{
  public class DoubleTapButtonHandler : ButtonHandler
  {
    // Constants
    protected const string k_confirmFilePath = "Prefabs/Beldabex/UserInterface/Generic/OnTapMessagePrefab";
    protected const float k_tapTimeout = 0.0f;

    // Enumerators
    public enum State
    {
      Normal,
      Tapped
    }

    // Public Fields
    public State state { get; private set; }

    // Private and Protected Fields
    [SerializeField]
    private GameObject m_normalState = null;
    [SerializeField]
    private GameObject m_tappedState = null;
    [SerializeField]
    private UnityEvent OnConfirm = null;
    [SerializeField]
    private UnityEvent OnTappedStateEnter = null;
    [SerializeField]
    private UnityEvent OnTappedStateExit = null;
    [SerializeField]
    private Transform m_messagePosition = null;

    private RectTransform m_rectTransform = null;
    private ITouchManager m_touchManager = null;
    private Coroutine tappedUpdateCoroutine = null;

    // Properties
    public Vector3 MessagePosition
    {
      get { return m_messagePosition != null ? m_messagePosition.position : transform.position; }
    }

    // Public Methods
    /// <summary>
    /// Handles the base click.
    /// </summary>
    protected override void HandleClick()
    {
      if (state == State.Normal)
      {
        SetState(State.Tapped);
        CreateConfirmationLabel();
      }
      else
      {
        SetState(State.Normal);
        // The state is reset before the click and confirm events run, so their listeners already
        // see Normal.
        TriggerOnClickEvent();
        OnConfirm.Invoke();
      }
    }

    private void SetState(State _state)
    {

      // The early return stops TouchesBegan from being subscribed twice and keeps the enter and
      // exit events from repeating.
      if (state == _state)
        return;

      state = _state;


      if (state == State.Normal)
      {
        if (m_tappedState != null)
          m_tappedState.gameObject.SetActive(false);
        if (m_normalState != null)
          m_normalState.gameObject.SetActive(true);
        OnTappedStateExit.Invoke();
        if (tappedUpdateCoroutine != null)
        {
          StopCoroutine(tappedUpdateCoroutine);
          tappedUpdateCoroutine = null;
        }
        m_touchManager.TouchesBegan -= handleTouchBegan;
      }
      else
      {
        if (m_normalState != null)
          m_normalState.gameObject.SetActive(false);
        if (m_tappedState != null)
          m_tappedState.gameObject.SetActive(true);
        OnTappedStateEnter.Invoke();
        m_touchManager.TouchesBegan += handleTouchBegan;
      }
    }

    private void handleTouchBegan(object sender, TouchEventArgs args)
    {
      for (int i = 0; i < args.Touches.Count; ++i)
      {
        // Touches inside the button are ignored so the confirming second tap can reach
        // HandleClick. A single touch outside cancels, even if other touches in the same event
        // were inside.
        if (!RectTransformUtility.RectangleContainsScreenPoint(m_rectTransform, args.Touches[i].Position))
        {
          SetState(State.Normal);
          return;
        }
      }
    }

    // Unity Lifecycle
    protected override void Awake()
    {
      base.Awake();

      m_touchManager = TouchManager.Instance;
      m_rectTransform = transform as RectTransform;
    }

    public override void Show()
    {
      base.Show();
      SetState(State.Normal);
    }

    public override void Hide()
    {
      base.Hide();
      SetState(State.Normal);
    }

    private void OnEnable()
    {
      SetState(State.Normal);
    }

    // Private Methods
    IEnumerator UntapAfter(float seconds)
    {
      yield return new WaitForSeconds(seconds);
      SetState(State.Normal);
    }

    private void CreateConfirmationLabel()
    {
      // Get the canvas component and create a new item in the canvas
      Canvas canvas = GetComponentInParent<Canvas>();
      GameObject confirmObj = ResourceManager.Inventory.CreateResourceAtPath(k_confirmFilePath);

      // The prompt is parented to the nearest Canvas while keeping its world position, then moved
      // to MessagePosition, which falls back to this button's own position when no anchor is set.
      confirmObj.transform.SetParent(canvas.transform, true);
      confirmObj.transform.position = MessagePosition;
      confirmObj.transform.localScale = Vector3.one;

      // Set the message and get the rect transform of it
      confirmObj.GetComponentInChildren<ConfirmationPromptView>().SetText("Tap again to confirm!");
      RectTransform textTransform = confirmObj.transform as RectTransform;
      RectTransform canvasRect = canvas.GetComponent<RectTransform>();

      float half = textTransform.rect.width * 0.5f;
      float right = canvasRect.rect.width - half;
    }
  }
}
