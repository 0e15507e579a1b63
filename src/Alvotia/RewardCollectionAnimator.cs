/*
 * Plays a UI reward animation. A reward prefab is spawned under m_animParent at the origin's
 * screen position, labelled with "+value", and optionally given an icon. It is then flown toward a
 * target once its Animator enters the travel state. The coroutine first waits out any scene load
 * and follows the origin while the Animator is in earlier states. It then moves the instance along
 * per-axis curves driven by the travel state's normalized time, re-reading the target each frame
 * so a moving target is tracked. Events fire at start, at travel start, at travel end and on
 * completion, and the spawned objects are recycled at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI ;
using TMPro;
using Alvotia.Audio;
using System;
using Alvotia.SceneManagement;

namespace Alvotia
{
    public class RewardCollectionAnimator : MonoBehaviour
    {

        /// <summary>
        /// val is the reward amount; origin is the origin position captured when the animation
        /// started, even if the origin has moved since.
        /// </summary>
        public delegate void TravelAnimationEvent(int val, Vector3 origin);

        public event TravelAnimationEvent TravelFinishedEvent;
        public event TravelAnimationEvent TravelStartedEvent;

        [SerializeField]
        private bool m_debugTravel;
        [SerializeField]
        private GameObject m_rewardUIPrafab;
        [SerializeField]
        private Transform m_animParent; // this should be something that's being instantiated

        [SerializeField]
        private string m_rewardUIIconParentName = "RewardRoot";
        [SerializeField]
        private string travelAnimationName = "HarvestComplete";
        /// <summary>
        /// Hash of travelAnimationName, computed in Awake and compared against the shortNameHash of
        /// Animator layer 0.
        /// </summary>
        private int travelAnimationNameHash;

        [SerializeField]
        private AnimationCurve horizontalAnimationCurve;
        [SerializeField]
        private AnimationCurve verticalAnimationCurve;

        [SerializeField]
        private float m_animationStartDelay;
        [SerializeField]
        private SfxPlayer m_onStartSfx;
        [SerializeField]
        private SfxPlayer m_OnEndSfx;

        public System.Action<int> OnAnimationStarted;
        public System.Action<int> OnAnimationComplete;

        private List<List<Vector3>> rootPositions = new List<List<Vector3>>();
        private List<List<Vector3>> childPositions = new List<List<Vector3>>();

        /// <summary>
        /// Debug logging needs both the inspector flag and a development build.
        /// </summary>
        public bool AllowDebugMessaging => m_debugTravel && Debug.isDebugBuild;

        /// <summary>
        /// Searches every descendant, inactive ones included, for an exact name match and returns
        /// the first one found. If there is no match, it falls back to the instance root.
        /// </summary>
        Transform GetIconParent(GameObject rewardInstance)
        {
            Transform[] transforms = rewardInstance.transform.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < transforms.Length; i++)
            {
                if (transforms[i].gameObject.name.Equals(m_rewardUIIconParentName))
                    return transforms[i];
            }

            return rewardInstance.transform;
        }

        public Transform animParent => m_animParent;

        private bool isTravelling(int currentStateHash) => currentStateHash == travelAnimationNameHash;

        private void Awake()
        {
            travelAnimationNameHash = Animator.StringToHash(travelAnimationName);
        }

        /// <summary>
        /// The origin is required and throws when null. Without a target, the reward travels to the
        /// origin's starting position. The returned Coroutine lets callers yield until the
        /// animation completes.
        /// </summary>
        public Coroutine Animate(int value, GameObject iconPrefab, Transform animOrigin,
            Transform animTarget, Camera originCamera = null)
        {
            if (AllowDebugMessaging)
            {
                Debug.Log("Reward Anim Starting", this);
            }

            if (animOrigin == null)
                throw new ArgumentNullException(nameof(animOrigin));

            return StartCoroutine(AnimationCoroutine(value, iconPrefab, animOrigin, animTarget, originCamera));
        }

        private IEnumerator AnimationCoroutine(
            int value, GameObject iconPrefab, Transform animOrigin, Transform animTarget, Camera originCamera)
        {
            // Waits out any scene load first, so OnAnimationStarted and the spawn only happen once
            // loading has finished.
            while (SceneManager.Instance.IsLoadingScene)
            {
                yield return null;
            }
            rootPositions.Clear();
            childPositions.Clear();

            OnAnimationStarted?.Invoke(value);

            Vector3 originPosition = animOrigin.position;
            Vector3 targetPosition = animTarget != null ? animTarget.position : originPosition;

            if (m_animationStartDelay > 0)
                yield return new WaitForSecondsRealtime(m_animationStartDelay);

            if (m_onStartSfx != null)
                m_onStartSfx.PlaySfx();

            GameObject rewardGameObject = m_rewardUIPrafab.Spawn(m_animParent);
            rewardGameObject.transform.localScale = Vector3.one;

            Vector3 screenPosition = GetScreenPosition(animOrigin, originCamera);
            // The target's z is applied, and then local z is forced to 0, so the instance sits on
            // its parent's plane whatever the world depth is.
            screenPosition.z = targetPosition.z;
            rewardGameObject.transform.position = screenPosition;
            ClampLocalZ(rewardGameObject.transform);

            Animator rewardAnimator = rewardGameObject.GetComponentInChildren<Animator>();

            string valueToString = StringFormatter.Instance.GetFormattedString(value);


            Text rewardText = rewardGameObject.GetComponentInChildren<Text>(true);
            // Both the legacy Text and the TMP_Text label are set when present; for example, 25
            // becomes "+25".
            if (rewardText != null)
                rewardText.text = string.Format("+{0}", value);

            TMP_Text rewardTextTMP = rewardGameObject.GetComponentInChildren<TMP_Text>(true);
            if (rewardTextTMP != null)
                rewardTextTMP.text = string.Format("+{0}", value);

            GameObject rewardIcon = null;

            if (iconPrefab != null)
            {
                Transform iconParent = GetIconParent(rewardGameObject);
                rewardIcon = iconPrefab.Spawn(iconParent);

                if (rewardIcon != null)
                {
                    rewardIcon.transform.localPosition = Vector3.zero;
                    rewardIcon.transform.localScale = Vector3.one;

                    // Raycasts on the icon are disabled while it flies and are turned back on
                    // before it is recycled.
                    Image img = rewardIcon.GetComponentInChildren<Image>();
                    if (img != null)
                        img.raycastTarget = false;

                    Text txt = rewardIcon.GetComponentInChildren<Text>();
                    if (txt != null)
                        txt.raycastTarget = false;
                }
            }

            // Without an Animator, the whole flight is skipped: TravelStartedEvent never fires,
            // but TravelFinishedEvent and completion still do.
            if (rewardAnimator != null)
            {
                // One frame's wait before the Animator state is read.
                yield return null; // wait for instance to be put in hierarchy
                
                if (animTarget != null)
                    targetPosition = animTarget.position;

                AnimatorStateInfo stateInfo = rewardAnimator.GetCurrentAnimatorStateInfo(0);
                bool travelling = isTravelling(stateInfo.shortNameHash);
                // Until the travel state is reached, the reward stays pinned to the origin's
                // screen position while the origin is active in the hierarchy; the coroutine stays
                // in this loop until that state appears.
                while (!travelling)
                {
                    yield return null;

                    if (animTarget != null)
                        targetPosition = animTarget.position;

                    if (animOrigin != null && animOrigin.gameObject.activeInHierarchy)
                    {
                        screenPosition = GetScreenPosition(animOrigin, originCamera);
                        screenPosition.z = targetPosition.z;
                        rewardGameObject.transform.position = screenPosition;
                        ClampLocalZ(rewardGameObject.transform);
                    }

                    stateInfo = rewardAnimator.GetCurrentAnimatorStateInfo(0);
                    travelling = isTravelling(stateInfo.shortNameHash);
                }

                // The flight starts from wherever the reward sits when travel begins.
                Vector3 fromPosition = rewardGameObject.transform.position;

                if (TravelStartedEvent != null)
                    TravelStartedEvent(value, originPosition);

                while (travelling)
                {

                    Vector3 travelPosition;

                    travelPosition = targetPosition - fromPosition;

                    // Each axis is set to from + (target - from) * curve(normalizedTime). For
                    // example, with from x 100, target x 500 and a curve value of 0.5, x becomes
                    // 300.
                    float p = horizontalAnimationCurve.Evaluate(stateInfo.normalizedTime);
                    travelPosition.x = travelPosition.x * p + fromPosition.x;
                    p = verticalAnimationCurve.Evaluate(stateInfo.normalizedTime);
                    travelPosition.y = travelPosition.y * p + fromPosition.y;

                    rewardGameObject.transform.position = travelPosition;
                    yield return null;

                    if (animTarget != null)
                        targetPosition = animTarget.position;

                    stateInfo = rewardAnimator.GetCurrentAnimatorStateInfo(0);
                    // Travel ends when the state changes or its normalized time reaches 1.
                    travelling = isTravelling(stateInfo.shortNameHash) && stateInfo.normalizedTime < 1;
                }
            }

            if (TravelFinishedEvent != null)
                TravelFinishedEvent(value, originPosition);

            //Hook for sounds at a certain point in the game
            if (m_OnEndSfx != null)
                m_OnEndSfx.PlaySfx();

            if (rewardIcon != null)
            {
                Image image = rewardIcon.GetComponentInChildren<Image>();
                if (image != null)
                    image.raycastTarget = true;

                Text text = rewardIcon.GetComponentInChildren<Text>();
                if (text != null)
                    text.raycastTarget = true;
            }

            if (rewardIcon != null)
            {
                // The icon is detached from the reward instance, so each of them is recycled
                // separately.
                rewardIcon.transform.SetParent(null);
                rewardIcon.Recycle();
            }

            rewardGameObject.Recycle();
            OnAnimationComplete?.Invoke(value);
        }

        /// <summary>
        /// Without a camera, the origin's world position is used directly. With a camera, viewport
        /// coordinates are scaled by the canvas rect size and then by its scaleFactor; for example,
        /// viewport (0.5, 0.25) on a 1080 by 1920 rect at scale 1 gives (540, 480). Returning a
        /// Vector2 drops z, which the callers then set themselves.
        /// </summary>
        private Vector2 GetScreenPosition(Transform origin, Camera originCamera)
        {
            // assume we are going to use a screenspace camera
            if (originCamera == null)
                return origin.position;
            
            Canvas canvas = m_animParent.GetComponentInParent<Canvas>();
            RectTransform canvasRect = canvas.transform as RectTransform;

            Vector3 screenPoint = originCamera.WorldToViewportPoint(origin.position);
            screenPoint.x *= canvasRect.rect.width;
            screenPoint.y *= canvasRect.rect.height;

            return screenPoint * canvas.scaleFactor;
        }

        private void ClampLocalZ(Transform t)
        {
            t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, 0);
        }
    }
}
