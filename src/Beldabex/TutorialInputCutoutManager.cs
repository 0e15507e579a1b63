/*
 * Animates a single cutout image on a canvas, as a singleton, so that it frames a chosen
 * RectTransform or fades away. Show turns the target's screen rectangle into a world position and
 * a size in canvas units, padded by a buffer. Hide keeps the current frame and fades opacity to
 * zero. Both go through AnimateTo, which cancels any running animation and starts a coroutine. The
 * coroutine lerps position, size and canvas-group alpha over m_animationTime of unscaled time.
 * After a hide it parks the image so that it covers the whole canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Beldabex
{
    //CANVAS////////////////////////////////////////////////////
    public class TutorialInputCutoutManager : MonoBehaviour
    {
        //Singleton
        public static TutorialInputCutoutManager Instance
        {
            get; private set;
        }

        [SerializeField]
        private float m_animationTime = 0.5f;
        [SerializeField]
        private AnimationCurve m_positionCurve;
        [SerializeField]
        private AnimationCurve m_opacityCurve;

        [SerializeField]
        private CanvasGroup m_canvasGroup;
        [SerializeField]
        private Image m_centerImage;
        [SerializeField]
        private Graphic m_centerRaycastTarget;

        //---

        private Graphic centerRaycastTarget
        {
            // Falls back to the center image when no separate raycast graphic is assigned.
            get
            {
                return m_centerRaycastTarget != null ? m_centerRaycastTarget : m_centerImage;
            }
        }

        private RectTransform m_canvasRectTransform;
        private Coroutine m_animationCoroutine;

        //#UNITY

        protected virtual void Awake()
        {
            // The first instance to wake becomes the singleton, and any later one destroys its own
            // GameObject. OnDestroy clears Instance only while it still points at this object.
            if (Instance == null)
            {
                Instance = this;
                // Cached from the center image's canvas, and used to size the cutout to the full
                // canvas.
                m_canvasRectTransform = m_centerImage.canvas.GetComponent<RectTransform>();
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        private void OnEnable()
        {
            // Each enable resets the cutout to world x and y of zero, at full canvas size, with
            // zero alpha and the image inactive.
            m_centerImage.rectTransform.position = new Vector3(0, 0, m_centerImage.rectTransform.position.z);
            m_centerImage.rectTransform.sizeDelta = m_canvasRectTransform.sizeDelta;
            m_canvasGroup.alpha = 0f;
            m_centerImage.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            // Forgets the running animation, so the next AnimateTo starts without trying to stop
            // it.
            m_animationCoroutine = null;
        }

        //---

        public void Show(RectTransform rectTransform, int buffer, float opacity, bool disable9Slicing = false)
        {
            var screenRect = rectTransform.GetScreenRect();
            var screenPosition = rectTransform.TransformPoint(rectTransform.ScreenPointToLocalPoint(screenRect.center));
            // Dividing by the canvas scale factor turns screen pixels into canvas units for
            // sizeDelta. For example, a 200-pixel-wide target on a canvas scaled by 2 gives 100.
            var screenSize = screenRect.size / m_centerImage.canvas.scaleFactor;
            screenSize.x = Mathf.Abs(screenSize.x);
            screenSize.y = Mathf.Abs(screenSize.y);

            // The buffer pads both sides, so it is added twice per axis. A buffer of 10 turns a
            // width of 100 into 120.
            screenSize.x += buffer * 2;
            screenSize.y += buffer * 2;

            AnimateTo(screenPosition, screenSize, opacity, disable9Slicing, false);
        }

        public void Hide()
        {
            var screenRect = m_centerImage.rectTransform.GetScreenRect();
            var screenPosition = m_centerImage.transform.position;
            var screenSize = screenRect.size / m_centerImage.canvas.scaleFactor;

            // Passing whether the image is currently Simple keeps its slicing mode unchanged
            // during the fade-out.
            AnimateTo(screenPosition, screenSize, 0f, m_centerImage.type == Image.Type.Simple, true);
        }

        //---

        private void AnimateTo(Vector2 position, Vector2 size, float alpha, bool disable9Slicing, bool hideOnComplete = false)
        {
            // Stopping the previous coroutine first leaves only one animation writing to the
            // image. The new one reads its starting values wherever the old one stopped.
            if (m_animationCoroutine != null)
            {
                StopCoroutine(m_animationCoroutine);
                m_animationCoroutine = null;
            }

            m_animationCoroutine = StartCoroutine(AnimateToCoroutine(position, size, alpha, disable9Slicing, hideOnComplete));
        }

        private IEnumerator AnimateToCoroutine(Vector2 position, Vector2 size, float alpha, bool disable9Slicing, bool hideOnComplete = false)
        {
            if (disable9Slicing)
            {
                m_centerImage.type = Image.Type.Simple;
            }
            else
            {
                m_centerImage.type = Image.Type.Sliced;
            }

            // The center graphic blocks raycasts only while the animation runs, and is released
            // once the final values are applied.
            centerRaycastTarget.raycastTarget = true;

            var fromPosition = m_centerImage.rectTransform.position;
            var fromSize = m_centerImage.rectTransform.sizeDelta;
            var fromAlpha = m_canvasGroup.alpha;

            Vector2 toPosition = new Vector3(position.x, position.y, m_centerImage.rectTransform.position.z);

            m_centerImage.gameObject.SetActive(true);

            // With a zero or negative animation time the loop is skipped, and the target values
            // are applied at once.
            if (m_animationTime > 0f)
            {
                var t = 0f;
                while (t < 1f)
                {
                    // Yielding first means each step advances t by elapsed unscaled time, so the
                    // animation keeps running when Time.timeScale is zero. With 0.5 seconds at 60
                    // fps, t grows about 0.033 per frame, which takes about 30 frames. The frame
                    // where t reaches 1 skips the lerp and falls through to the exact target
                    // values.
                    yield return null;
                    t += Time.unscaledDeltaTime / m_animationTime;

                    if (t < 1f)
                    {
                        m_centerImage.rectTransform.position = Vector3.Lerp(fromPosition, toPosition, m_positionCurve.Evaluate(t));
                        m_centerImage.rectTransform.sizeDelta = Vector2.Lerp(fromSize, size, m_positionCurve.Evaluate(t));
                        m_canvasGroup.alpha = Mathf.Lerp(fromAlpha, alpha, m_opacityCurve.Evaluate(t));
                    }
                }
            }

            m_centerImage.rectTransform.position = toPosition;
            m_centerImage.rectTransform.sizeDelta = size;
            m_canvasGroup.alpha = alpha;
            centerRaycastTarget.raycastTarget = false;

            // After a hide the image is deactivated and moved to the canvas centre at full canvas
            // size. The next Show therefore animates inward from the whole canvas.
            if (hideOnComplete)
            {
                m_centerImage.gameObject.SetActive(false);
                var canvasScreenRect = m_canvasRectTransform.GetScreenRect();
                var hidePosition = m_canvasRectTransform.TransformPoint(m_canvasRectTransform.ScreenPointToLocalPoint(canvasScreenRect.center));
                var hideSize = canvasScreenRect.size / m_centerImage.canvas.scaleFactor;
                m_centerImage.rectTransform.position = new Vector3(hidePosition.x, hidePosition.y, m_centerImage.rectTransform.position.z);
                m_centerImage.rectTransform.sizeDelta = hideSize;
            }

            // This yield matters when m_animationTime is not positive. Without it the coroutine
            // would finish inside StartCoroutine and clear m_animationCoroutine before AnimateTo
            // stores the returned handle, leaving a stale non-null handle.
            yield return null;

            m_animationCoroutine = null;
        }
    }
}
