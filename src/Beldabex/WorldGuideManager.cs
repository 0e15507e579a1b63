/*
 * Drives one world guide character and its speech bubble as a singleton. Show, UpdateText and Hide
 * only write m_targetState. Each LateUpdate compares that with m_currentState and starts the
 * needed coroutine. A show waits out any hide, recreates the guide, optionally pans the camera and
 * then shows the bubble. A hide hides the bubble and waits for the guide to be destroyed. A camera
 * move can also run alone. A guide tied to a map entity is re-placed when that entity's edit
 * finishes. A non-null coroutine handle marks an animation as running, and each coroutine clears
 * its own handle.
 */
using UnityEngine;
using Alvotia;

namespace Beldabex
{
    public class WorldGuideManager : MonoBehaviour
    {
        public static WorldGuideManager Instance { get; private set; }

        [SerializeField]
        private bool m_allowDebug;

        [SerializeField, Header("World Guide")]
        private WorldGuideCtrl m_guidePrefab;

        [SerializeField]
        private Transform m_guideParent;

        /// <summary>
        /// The live guide. HideAnimation waits for this to read as null after HideThenDestroy,
        /// which depends on Unity's destroyed-object null comparison.
        /// </summary>
        private WorldGuideCtrl m_guideInstance;

        /// <summary>
        /// Looked up through TargetId each time the bubble is shown, to find the transform the
        /// bubble anchors to.
        /// </summary>
        [SerializeField, Header("World Speech Bubble")]
        private string m_speechBubbleTargetId = "SpeechBubbleWorldSource";

        [SerializeField]
        private SpeechBubbleCtrl m_speechBubblePrefab;

        [SerializeField]
        private Transform m_speechBubbleParent;

        private SpeechBubbleCtrl m_speechBubbleInstance;

        /// <summary>
        /// Switched on only while MoveCamera waits for the camera to arrive. It is switched off
        /// whenever a camera move ends or is abandoned.
        /// </summary>
        [SerializeField]
        private GameObject m_inputBlocker;

        [SerializeField]
        private NavigationCtrl m_naviationCtrl;

        /// <summary>
        /// m_targetState collects requests between frames, and m_currentState is what LateUpdate
        /// last acted on. A difference between the two is the only trigger for starting animations.
        /// </summary>
        private State m_currentState;
        private State m_targetState;

        /// <summary>
        /// Non-null from StartShowAnimation until ShowAnimation finishes showing the bubble.
        /// </summary>
        private Coroutine m_showAnimation;

        /// <summary>
        /// MoveCamera ends once the camera or the navigation target is within this x/y distance of
        /// the guide.
        /// </summary>
        [SerializeField]
        private float m_focusDistance = 1f;
        private Coroutine m_moveCameraAnimation;

        private Coroutine m_hideAnimation;

        //---

        protected virtual void Awake()
        {
            // The first instance to wake becomes the singleton and starts with the input blocker
            // off. Any later one destroys its own GameObject.
            if (WorldGuideManager.Instance == null)
            {
                WorldGuideManager.Instance = this;

                if (m_allowDebug)
                {
                    Debug.Log("WorldGuideManager instance created.");
                }

                if (m_inputBlocker != null)
                {
                    m_inputBlocker.gameObject.SetActive(false);
                }
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        private void OnDestroy()
        {
            if (WorldGuideManager.Instance == this)
            {
                WorldGuideManager.Instance = null;

                if (m_allowDebug)
                {
                    Debug.Log("WorldGuideManager instance destroyed.");
                }
            }

            if (m_guideInstance != null)
            {
                // Hides and destroys any guide still alive when the manager goes away.
                m_guideInstance.HideThenDestroy();
                m_guideInstance = null;
            }
        }

        private void CreateGuideInstance(Vector2 position, bool flip)
        {
            // The previous guide is told to hide and destroy itself but is not waited for. The new
            // guide is created straight away.
            if (m_guideInstance != null)
            {
                m_guideInstance.HideThenDestroy();
            }

            m_guideInstance = Instantiate(m_guidePrefab, position, Quaternion.identity, m_guideParent) as WorldGuideCtrl;
            // A negative x scale mirrors the guide horizontally when flip is set.
            m_guideInstance.transform.localScale = flip ? new Vector3(-1, 1, 1f) : Vector3.one;
        }

        //---

        private SpeechBubbleCtrl SpeechBubble
        {
            get
            {
                // Created lazily on first use under m_speechBubbleParent. With no parent assigned,
                // nothing is created and null is returned.
                if (m_speechBubbleInstance == null && m_speechBubbleParent != null)
                {
                    m_speechBubbleInstance = Instantiate(m_speechBubblePrefab, m_speechBubbleParent) as SpeechBubbleCtrl;
                    m_speechBubbleInstance.transform.localScale = Vector3.one;
                }

                return m_speechBubbleInstance;
            }
        }

        private Transform m_speechBubbleTarget;
        //---

        private void LateUpdate()
        {
            // Nothing happens on a frame where no request changed the target state.
            if (m_currentState == m_targetState)
            {
                return;
            }

            // The edit-finished subscription moves from the old entity to the new one, so only the
            // followed entity is watched. The target position is then recomputed from the entity's
            // current transform plus the offset.
            if (m_targetState.mapEntity != m_currentState.mapEntity)
            {
                if (m_allowDebug)
                {
                    Debug.LogFormat("WorldGuideManager: Target map entity changed from {0} to {1}.", m_targetState.mapEntity != null ? m_targetState.mapEntity.ID : "null", m_currentState.mapEntity != null ? m_currentState.mapEntity.ID : "null");
                }

                if (m_currentState.mapEntity != null)
                {
                    m_currentState.mapEntity.EditMapFinishedEvent -= handleEntityEdited;
                }

                if (m_targetState.mapEntity != null)
                {
                    m_targetState.mapEntity.EditMapFinishedEvent += handleEntityEdited;
                    m_targetState.position = (Vector2)m_targetState.mapEntity.transform.position + m_targetState.offset;
                }
            }

            //* determine if we need to move the beldabex
            if (m_targetState.isShowing)
            {
                // A full re-show (hide, recreate, optional camera move, bubble) happens when the
                // guide was hidden, has moved, or no longer exists. Otherwise only the flip,
                // bubble and focus changes below are applied to the existing guide.
                if (!m_currentState.isShowing || m_targetState.position != m_currentState.position || m_guideInstance == null)
                {
                    if (m_allowDebug)
                    {
                        if (!m_currentState.isShowing || m_guideInstance == null)
                        {
                            Debug.LogFormat("WorldGuideManager: Showing guide because it was hidden.");
                        }
                        else
                        {
                            Debug.LogFormat("WorldGuideManager: Showing guide because its position changed.");
                        }
                    }

                    StartShowAnimation(m_targetState);
                }
                else
                {
                    //* check for flipping
                    if (m_targetState.flip != m_currentState.flip)
                    {
                        if (m_allowDebug)
                        {
                            Debug.LogFormat("WorldGuideManager: guide flipped.");
                        }

                        m_guideInstance.transform.localScale = m_targetState.flip ? new Vector3(-1f, 1f, 1f) : Vector3.one;
                    }

                    //* determines if we need to update the text
                    if (!m_targetState.text.Equals(m_currentState.text) || !m_targetState.bubbleOffset.Equals(m_currentState.bubbleOffset) || !m_targetState.bubbleWidth.Equals(m_currentState.bubbleWidth))
                    {
                        if (m_allowDebug)
                        {
                            Debug.LogFormat("WorldGuideManager: speech bubble updated.");
                        }

                        // Re-shows the bubble with the new text, offset or width on the existing
                        // guide, without recreating it.
                        SpeechBubble.Show(m_targetState.text, false, TargetId.GetTransform(m_speechBubbleTargetId), m_targetState.bubbleOffset, m_targetState.bubbleWidth);
                    }

                    // A focus request with no other change pans the camera to the current guide.
                    if (m_targetState.focus)
                    {
                        if (m_allowDebug)
                        {
                            Debug.LogFormat("WorldGuideManager: camera focus triggered without a change in position or visibility.");
                        }
                        StartMoveCameraAnimation(m_guideInstance.transform);
                    }
                }
            }
            else if (m_currentState.isShowing)
            {
                //* determine if beldabex needs to be hidden

                if (m_allowDebug)
                {
                    Debug.LogFormat("WorldGuideManager: Hiding guide because it was showing.");
                }

                StartHideAnimation();
            }

            // focus is a one-shot flag, cleared before copying so the same request is not replayed
            // next frame. A later Show with focus set will then differ from the current state and
            // be noticed.
            m_targetState.focus = false;
            m_currentState = m_targetState;
        }

        /// <summary>
        /// A value-type snapshot of everything a request controls. The == operator compares every
        /// field, including the one-shot focus flag, so any change makes LateUpdate act. text is
        /// compared by string content.
        /// </summary>
        private struct State
        {
            public bool isShowing;
            public MapEditableCtrl mapEntity;
            public Vector2 offset;
            public Vector2 position;
            public bool flip;
            public bool focus;

            public string text;
            public Vector2 bubbleOffset;
            public float bubbleWidth;

            public static bool operator ==(State a, State b)
            {
                return a.isShowing == b.isShowing &&
                    a.mapEntity == b.mapEntity &&
                    a.offset == b.offset &&
                    a.position == b.position &&
                    a.flip == b.flip &&
                    a.focus == b.focus &&

                    a.text == b.text &&
                    a.bubbleOffset == b.bubbleOffset &&
                    a.bubbleWidth == b.bubbleWidth;
            }

            public static bool operator !=(State a, State b)
            {
                return !(a == b);
            }
        }

        //#COROUTINE TRANSITION

        private void StartShowAnimation(State state)
        {
            StartShowAnimation(state.position, state.flip, state.text, state.bubbleOffset, state.bubbleWidth, state.focus);
        }

        private void StartShowAnimation(Vector2 position, bool flip, string text, Vector2 bubbleOffset, float bubbleWidth, bool moveCamera)
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("WorldGuideManager.StartShowAnimation(...)");
            }

            //* handle the moving camera first
            if (m_moveCameraAnimation != null)
            {
                //* move cameraa -> show/hide animation
                if (m_allowDebug)
                {
                    Debug.LogFormat("WorldGuideManager.StartShowAnimation(...) - stop running move camera animation");
                }

                //* move to new position so move animation doesn't know the camera is moving so no need to stop
                m_moveCameraAnimation = null;

                // The earlier MoveCamera coroutine is not stopped. It keeps polling and, when it
                // finishes, switches the input blocker off and clears m_moveCameraAnimation.
                if (m_inputBlocker != null)
                {
                    m_inputBlocker.gameObject.SetActive(false);
                }
            }

            //* if the show animation is running, live update it
            if (m_showAnimation != null)
            {
                if (m_allowDebug)
                {
                    Debug.LogFormat("WorldGuideManager.StartShowAnimation(...) - show animation is already running");
                }

                // The old ShowAnimation is stopped and a new one is started with the new values.
                // That new one waits for a hide to finish before recreating the guide.
                StopCoroutine(m_showAnimation);

                //* if the hide animation isn't running, kick it off
                if (m_hideAnimation == null)
                {
                    if (m_allowDebug)
                    {
                        Debug.LogFormat("WorldGuideManager.StartShowAnimation(...) - start a new hide animation");
                    }

                    // StartCoroutine runs HideAnimation up to its first yield immediately, so
                    // HideThenDestroy has already been called before the new show starts waiting.
                    m_hideAnimation = StartCoroutine(HideAnimation());
                }

                m_showAnimation = StartCoroutine(ShowAnimation(position, flip, text, bubbleOffset, bubbleWidth, moveCamera));
            }
            else
            {
                //* if we already have an instance, hide it first
                if (m_guideInstance != null)
                {
                    if (m_allowDebug)
                    {
                        Debug.LogFormat("WorldGuideManager.StartShowAnimation(...) - guide exists so hide it first");
                    }

                    // A running hide is reused rather than started twice, and the new
                    // ShowAnimation waits on whichever hide is active.
                    if (m_hideAnimation == null)
                    {
                        m_hideAnimation = StartCoroutine(HideAnimation());
                    }
                }

                // With no hide running, StartCoroutine runs ShowAnimation straight through
                // CreateGuideInstance before returning.
                m_showAnimation = StartCoroutine(ShowAnimation(position, flip, text, bubbleOffset, bubbleWidth, moveCamera));
            }
        }

        private void StartMoveCameraAnimation(Transform target)
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("WorldGuideManager.StartMoveCameraAnimation({0})", target.name);
            }


            if (m_moveCameraAnimation != null)
            {
                //* move cameraa -> show/hide animation
                if (m_allowDebug)
                {
                    Debug.LogFormat("WorldGuideManager.StartShowAnimation(...) - stop running move camera animation");
                }

                m_moveCameraAnimation = null;

                if (m_inputBlocker != null)
                {
                    m_inputBlocker.gameObject.SetActive(false);
                }
            }

            // Always moves toward the current guide instance. As in StartShowAnimation, an earlier
            // camera coroutine is abandoned but not stopped.
            m_moveCameraAnimation = StartCoroutine(MoveCamera(m_guideInstance.transform));
        }

        private void StartHideAnimation()
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("WorldGuideManager.StartHideAnimation()");
            }

            if (m_moveCameraAnimation != null)
            {
                if (m_allowDebug)
                {
                    Debug.LogFormat("WorldGuideManager.StartShowAnimation() - stop running move camera animation");
                }

                // Here the camera coroutine is stopped outright, so it cannot later clear the
                // handle or switch the input blocker.
                StopCoroutine(m_moveCameraAnimation);
                m_moveCameraAnimation = null;

                if (m_inputBlocker != null)
                {
                    m_inputBlocker.gameObject.SetActive(false);
                }
            }

            if (m_showAnimation != null)
            {
                if (m_allowDebug)
                {
                    Debug.LogFormat("WorldGuideManager.StartShowAnimation() - stop running show animation");
                }
                // The coroutine is stopped but m_showAnimation keeps its handle. A later
                // StartShowAnimation therefore takes its already-running branch.
                StopCoroutine(m_showAnimation);

                if (m_inputBlocker != null)
                {
                    m_inputBlocker.gameObject.SetActive(false);
                }
            }

            // An existing hide is left to finish rather than restarted.
            if (m_hideAnimation == null)
            {
                m_hideAnimation = StartCoroutine(HideAnimation());
            }
        }

        //#COROUTINE

        private System.Collections.IEnumerator ShowAnimation(Vector2 position, bool flip, string text, Vector2 bubbleOffset, float bubbleWidth, bool moveCamera)
        {
            // Waiting until no hide is running means the old guide has been destroyed before the
            // new one is created.
            while (m_hideAnimation != null)
            {
                yield return null;
            }

            //* instantiate the prefab
            CreateGuideInstance(position, flip);

            //* move the camera to the destination + moving boolean + text is complete
            if (moveCamera && m_naviationCtrl != null)
            {
                // The camera move runs as a nested coroutine. Yielding on it suspends the show
                // until the camera is close enough.
                m_moveCameraAnimation = StartCoroutine(MoveCamera(m_guideInstance.transform));
                yield return m_moveCameraAnimation;

                // After the wait, the text and bubble settings come from m_currentState. An
                // UpdateText made during the camera move is therefore shown instead of the
                // original text.
                text = m_currentState.text;
                bubbleOffset = m_currentState.bubbleOffset;
                bubbleWidth = m_currentState.bubbleWidth;
            }

            //* animate the text
            SpeechBubble.Show(text, false, TargetId.GetTransform(m_speechBubbleTargetId), bubbleOffset, bubbleWidth);

            // Cleared last, so the handle stays non-null through the whole wait, create, camera
            // and bubble sequence.
            m_showAnimation = null;
        }

        private System.Collections.IEnumerator MoveCamera(Transform target)
        {
            if (m_naviationCtrl != null)
            {
                if (m_inputBlocker != null)
                {
                    m_inputBlocker.gameObject.SetActive(true);
                }

                // FocusDisabled is switched off just for the FocusOnTarget call, so that the call
                // takes effect, then restored to its earlier value.
                var focusDisabled = m_naviationCtrl.FocusDisabled;
                m_naviationCtrl.FocusDisabled = false;
                m_naviationCtrl.FocusOnTarget(m_guideInstance.transform);
                m_naviationCtrl.FocusDisabled = focusDisabled;

                // Vector2.Distance drops z. With the default m_focusDistance of 1, a camera 0.8
                // units from the guide in x/y ends the wait. A navigation target 0.8 units away
                // also ends it.
                while (Vector2.Distance(m_naviationCtrl.Camera.transform.position, target.position) > m_focusDistance && Vector2.Distance(m_naviationCtrl.m_targetPos, target.position) > m_focusDistance)
                {
                    yield return null;
                }

                if (m_inputBlocker != null)
                {
                    m_inputBlocker.gameObject.SetActive(false);
                }
            }

            // With no navigation controller the coroutine never yields, and clears the handle
            // within StartCoroutine.
            m_moveCameraAnimation = null;
        }

        private System.Collections.IEnumerator HideAnimation()
        {
            //* hide the text first
            if (m_speechBubbleInstance != null)
            {
                m_speechBubbleInstance.Hide();
            }

            //* hide the guide then destroy when the animation is over
            if (m_guideInstance != null)
            {
                // The loop polls until the guide object is destroyed, which Unity's overloaded
                // null comparison reports as null.
                m_guideInstance.HideThenDestroy();

                while (m_guideInstance != null)
                {
                    yield return null;
                }
            }
            else
            {
                // One frame still passes when there is no guide. Otherwise the coroutine would
                // finish inside StartCoroutine and clear m_hideAnimation before the caller stores
                // the returned handle. That would leave a non-null handle that ShowAnimation waits
                // on forever.
                yield return null;
            }

            m_hideAnimation = null;
        }

        private void OnDisable()
        {
            // Handles are only nulled here, not stopped, and the guide is released. The state
            // reset at the end makes the next Show after re-enabling differ from the current state
            // and show from scratch.
            if (m_moveCameraAnimation != null)
            {
                m_moveCameraAnimation = null;

                if (m_inputBlocker != null)
                {
                    m_inputBlocker.gameObject.SetActive(false);
                }
            }

            if (m_showAnimation != null)
            {
                m_showAnimation = null;
            }

            if (m_guideInstance != null)
            {
                if (m_hideAnimation != null)
                {
                    m_hideAnimation = null;
                }
                else
                {
                    // A running hide has already told the current guide to hide and destroy
                    // itself. Otherwise that starts now.
                    m_guideInstance.HideThenDestroy();
                }

                m_guideInstance = null;
            }

            m_hideAnimation = null;

            // Both states are marked hidden, so a later Show differs from the current state and
            // triggers a full show.
            m_currentState.isShowing = m_targetState.isShowing = false;
        }

        /// <summary>
        /// Shows the guide at a specific position in the world.
        /// </summary>
        public void Show(Vector2 position, bool flip, bool focus, string text, Vector2 bubbleOffset, float bubbleWidth = 0)
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("WorldGuideManager.Show(position={0}, flip={1}, focus={2}, text=\"{3}\", bubbleOffset={4}, bubbleWidth={5})", position, flip, focus, text, bubbleOffset, bubbleWidth);
            }

            // Only the target state changes, and nothing is shown until the next LateUpdate.
            // Several calls in one frame collapse into the last one.
            m_targetState.isShowing = true;
            // Clearing mapEntity makes LateUpdate drop the edit-finished subscription on any
            // entity followed before.
            m_targetState.mapEntity = null;
            m_targetState.offset = Vector2.zero;
            m_targetState.position = position;
            m_targetState.flip = flip;
            m_targetState.focus = focus;
            m_targetState.text = text;
            m_targetState.bubbleOffset = bubbleOffset;
            m_targetState.bubbleWidth = bubbleWidth;
        }

        /// <summary>
        /// Shows the guide with an offset to a movable map entity.
        /// </summary>
        public void Show(MapEditableCtrl movableMapEntity, Vector2 offset, bool flip, bool focus, string text, Vector2 bubbleOffset, float bubbleWidth = 0)
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("WorldGuideManager.Show(movableMapEntity={0} offset={1}, flip={2}, focus={3}, text=\"{4}\", bubbleOffset={5}, bubbleWidth={6})", movableMapEntity.ID, offset, flip, focus, text, bubbleOffset, bubbleWidth);
            }

            m_targetState.isShowing = true;
            m_targetState.mapEntity = movableMapEntity;
            m_targetState.offset = offset;
            // With a null entity the position is taken from the entity currently followed, but
            // mapEntity is stored as null, so LateUpdate stops following it. An entity at (3,2)
            // with offset (0,1.5) gives position (3,3.5).
            m_targetState.position = (Vector2)(movableMapEntity != null ? movableMapEntity : m_currentState.mapEntity).transform.position + offset;
            m_targetState.flip = flip;
            m_targetState.focus = focus;
            m_targetState.text = text;
            m_targetState.bubbleOffset = bubbleOffset;
            m_targetState.bubbleWidth = bubbleWidth;
        }

        public void UpdateText(string text)
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("WorldGuideManager.UpdateText(text=\"{0}\"", text);
            }

            // Only the text changes. If the guide is showing and has not moved, LateUpdate then
            // refreshes the bubble in place.
            m_targetState.text = text;
        }

        public void Hide()
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("WorldGuideManager.Hide()");
            }

            // The other settings are kept. While hidden, an UpdateText alone changes nothing
            // visible, because LateUpdate acts only on showing state.
            m_targetState.isShowing = false;
        }

        private void handleEntityEdited(MapEditableCtrl sender, bool didConfirmed)
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("WorldGuideManager.handleEntityEdited(...)");
            }

            // Any pending requests in m_targetState are replaced by the current state, with only
            // the position recomputed from the entity's new location. LateUpdate then sees a
            // position change and re-shows the guide there.
            m_targetState = m_currentState;
            m_targetState.position = (Vector2)m_currentState.mapEntity.transform.position + m_currentState.offset;
        }
    }
}
