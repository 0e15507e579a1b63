/*
 * Scene-wide entry point for the on-screen guide. One instance registers itself as Instance,
 * creates the guide character and speech bubble from prefabs the first time they are needed, and
 * drives both together. Show reveals the guide, mirrors it to face left or right, anchors the
 * bubble at the transform found under the target id, and raises the input blocker only when a tap
 * is needed to continue. A tap on the bubble posts a UIGuideContinue event and closes the guide if
 * the last Show asked for auto-hide.
 */
namespace Beldabex
{
    using UnityEngine;

    public class UIGuideManager : MonoBehaviour
    {
        public static UIGuideManager Instance { get; private set; }

        [Header("UI Guide")]
        [SerializeField]
        private UIGuideCtrl m_guidePrefab;
        [SerializeField]
        private Transform m_guideParent;
        [SerializeField]
        private Transform m_flipTransform;
        private UIGuideCtrl m_guideInstance;

        [Header("UI Speech Bubble")]
        [SerializeField]
        private string m_speechBubbleTargetId = "SpeechBubbleUISource";
        private Transform m_speechBubbleTarget;
        [SerializeField]
        private Transform m_speechBubbleParent;
        [SerializeField]
        private SpeechBubbleCtrl m_speechBubblePrefab;
        private SpeechBubbleCtrl m_speechBubbleInstance;

        [SerializeField]
        private GameObject m_inputBlocker;

        private bool m_autoClose;

        protected virtual void Awake()
        {
            // The first instance wins; a later one destroys its own GameObject.
            if (Instance == null)
            {
                Instance = this;
                if (m_inputBlocker != null)
                {
                    m_inputBlocker.SetActive(false);
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void OnDestroy()
        {
            // Only the registered instance clears Instance, so a destroyed duplicate cannot unset
            // it.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        private Transform FlipTransform
        {
            get
            {
                // Falls back to the guide parent when no flip transform is set.
                return m_flipTransform != null ? m_flipTransform : m_guideParent;
            }
        }

        private UIGuideCtrl UIGuide
        {
            get
            {
                // Created on first use, and again if the instance has been destroyed, since a
                // destroyed Unity object compares equal to null.
                if (m_guideInstance == null)
                {
                    m_guideInstance = Instantiate(m_guidePrefab, m_guideParent) as UIGuideCtrl;
                    m_guideInstance.transform.localScale = Vector3.one;
                    m_guideInstance.transform.localPosition = Vector3.zero;
                }
                return m_guideInstance;
            }
        }

        private SpeechBubbleCtrl SpeechBubble
        {
            get
            {
                if (m_speechBubbleInstance == null)
                {
                    m_speechBubbleInstance = Instantiate(m_speechBubblePrefab, m_speechBubbleParent) as SpeechBubbleCtrl;
                    m_speechBubbleInstance.transform.localScale = Vector3.one;
                    // Subscribed once per created bubble; m_autoClose is read at tap time, so it
                    // follows the most recent Show call.
                    m_speechBubbleInstance.OnTapToContinue += () =>
                    {
                        Alvotia.EventDispatcher.EventDispatcher.PushEvent("UIGuideContinue");
                        if (m_autoClose)
                        {
                            Hide();
                        }
                    };
                }
                return m_speechBubbleInstance;
            }
        }

        public void Show(string text, bool tapToContinue, Vector2 offset, bool left, bool autoHide)
        {
            UIGuide.Show();
            if (FlipTransform != null)
            {
                // A negative x scale mirrors the guide so it faces left.
                FlipTransform.localScale = new Vector3(left ? -1 : 1, 1, 1);
            }
            m_autoClose = autoHide;
            // The target transform is looked up by id on every call rather than cached.
            SpeechBubble.Show(text, tapToContinue, Alvotia.TargetId.GetTransform(m_speechBubbleTargetId), offset);

            if (m_inputBlocker != null)
            {
                // The blocker is active only while the bubble waits for a tap.
                m_inputBlocker.SetActive(tapToContinue);
            }
        }

        public void Show(string text, bool tapToContinue, Vector2 offset, float width, bool left, bool autoHide)
        {
            UIGuide.Show();
            if (FlipTransform != null)
            {
                FlipTransform.localScale = new Vector3(left ? -1 : 1, 1, 1);
            }
            m_autoClose = autoHide;
            // Same as the other overload, but passes an explicit bubble width; zero or less uses
            // the bubble's default.
            SpeechBubble.Show(text, tapToContinue, Alvotia.TargetId.GetTransform(m_speechBubbleTargetId), offset, width);

            if (m_inputBlocker != null)
            {
                m_inputBlocker.SetActive(tapToContinue);
            }
        }

        public void UpdateText(string text, bool tapToContinue)
        {
            // Changes only the text and tap prompt. The guide, flip and bubble position stay as
            // they are, though the bubble re-aims its tail.
            SpeechBubble.SetText(text, tapToContinue);

            if (m_inputBlocker != null)
            {
                m_inputBlocker.SetActive(tapToContinue);
            }
        }

        public void Hide()
        {
            UIGuide.Hide();
            SpeechBubble.Hide();

            if (m_inputBlocker != null)
            {
                m_inputBlocker.SetActive(false);
            }
        }
    }
}
