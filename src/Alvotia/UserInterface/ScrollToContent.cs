/*
 * Scrolls a ScrollRect so that a child of its content comes into view, or is centered, by easing
 * normalizedPosition with SmoothDamp in LateUpdate. BringIntoView or CenterOn sets the target and
 * raises the started event. Each LateUpdate compares the world corners of the viewport and the
 * target, converts the needed shift into a normalized position and moves toward it. When the
 * target is reached or progress stalls, the target is cleared and the ended event is raised. A
 * pointer press drops the target silently. CancelScroll, which also runs on enable, drops it and
 * raises the cancelled event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Alvotia.UserInterface {

	public class ScrollToContent : MonoBehaviour, IPointerDownHandler {

		public delegate void ScrollEventInfo();

		public event ScrollEventInfo ScrollStartedEvent;
		public event ScrollEventInfo ScrollEndedEvent;
		public event ScrollEventInfo ScrollCancelledEvent;

		public const float k_SCROLL_TO_POINT_TIME = 0.3f;

		/// <summary>
		/// Read once in Awake from this same GameObject, which must carry the ScrollRect.
		/// </summary>
		public ScrollRect scrollRect { get; private set; }
		public float MaxScrollSpeed {
			get { return m_maxScrollSpeed; }
			set { m_maxScrollSpeed = value; }
		}
		/// <summary>
		/// Speed cap passed to SmoothDamp. It limits how fast normalizedPosition changes, and
		/// normalizedPosition spans 0 to 1.
		/// </summary>
		[SerializeField] private float m_maxScrollSpeed = 2000.0f;

		/// <summary>
		/// Null means idle. While it is non-null, LateUpdate keeps scrolling.
		/// </summary>
		private RectTransform m_targetRectTransform;
		/// <summary>
		/// Buffers reused by GetWorldCorners. The corners run clockwise from bottom-left, so index
		/// 0 is the minimum corner and index 2 the maximum.
		/// </summary>
		private Vector3[] m_viewportCorners = new Vector3[4];
		private Vector3[] m_targetCorners = new Vector3[4];

		private bool m_center;

		private Vector2 targetViewCenter = Vector2.zero;
		private Vector2 targetRectCenter = Vector2.zero;
		private Vector2 offset = Vector2.zero;
		/// <summary>
		/// Carried between frames for SmoothDamp and never reset when a new target starts.
		/// </summary>
		private Vector2 smoothDampVelocity = Vector2.zero;


		private void Awake() {
			scrollRect = GetComponent<ScrollRect>();
		}

		private void OnEnable() {
			// This raises the cancelled event on every enable, even when nothing was scrolling.
			CancelScroll();
		}

		private void LateUpdate() {
			if(m_targetRectTransform == null) {
				return;
			}

			// The centers are recomputed every frame because the content moves while scrolling.
			targetViewCenter = Vector2.zero;
			targetRectCenter = Vector2.zero;

			scrollRect.viewport.GetWorldCorners(m_viewportCorners);
			m_targetRectTransform.GetWorldCorners(m_targetCorners);

			// Centering mode sets the offset that moves the target's center onto the viewport's
			// center on both axes.
			if(m_center) {
				targetViewCenter.x = Mathf.Lerp(m_viewportCorners[0].x, m_viewportCorners[2].x, 0.5f);
				targetViewCenter.y = Mathf.Lerp(m_viewportCorners[0].y, m_viewportCorners[2].y, 0.5f);
				targetRectCenter.x = Mathf.Lerp(m_targetCorners[0].x, m_targetCorners[2].x, 0.5f);
				targetRectCenter.y = Mathf.Lerp(m_targetCorners[0].y, m_targetCorners[2].y, 0.5f);
				offset = targetViewCenter - targetRectCenter;
			} else {
				// Minimal-shift mode works per axis. A target that sticks out on both sides is
				// wider than the view and is centered. Sticking out on one side shifts it by that
				// gap, and a target fully inside needs no shift. For example, a view spanning x 0
				// to 100 and a target spanning 120 to 150 give offset.x = 100 - 150 = -50.
				if(m_targetCorners[0].x < m_viewportCorners[0].x) {
					if(m_targetCorners[2].x > m_viewportCorners[2].x) {
						targetViewCenter.x = Mathf.Lerp(m_viewportCorners[0].x, m_viewportCorners[2].x, 0.5f);
						targetRectCenter.x = Mathf.Lerp(m_targetCorners[0].x, m_targetCorners[2].x, 0.5f);
						offset.x = targetViewCenter.x - targetRectCenter.x;
					} else {
						offset.x = m_viewportCorners[0].x - m_targetCorners[0].x;
					}
				} else if(m_targetCorners[2].x > m_viewportCorners[2].x) {
					offset.x = m_viewportCorners[2].x - m_targetCorners[2].x;
				} else {
					offset.x = 0.0f;
				}
				
				// The same rule applies on y, with index 0 as the bottom edge and index 2 as the
				// top.
				if(m_targetCorners[0].y < m_viewportCorners[0].y) {
					if(m_targetCorners[2].y > m_viewportCorners[2].y) {
						targetViewCenter.y = Mathf.Lerp(m_viewportCorners[0].y, m_viewportCorners[2].y, 0.5f);
						targetRectCenter.y = Mathf.Lerp(m_targetCorners[0].y, m_targetCorners[2].y, 0.5f);
						offset.y = targetViewCenter.y - targetRectCenter.y;
					} else {
						offset.y = m_viewportCorners[0].y - m_targetCorners[0].y;
					}
				} else if(m_targetCorners[2].y > m_viewportCorners[2].y) {
					offset.y = m_viewportCorners[2].y - m_targetCorners[2].y;
				} else {
					offset.y = 0.0f;
				}
			}

			// This is the scrollable extent per axis. Content 300 larger than the viewport gives
			// 300. Smaller content or a disabled axis gives 0.
			float contentSpaceWidth = scrollRect.horizontal ? Mathf.Max(0.0f, scrollRect.content.rect.width - scrollRect.viewport.rect.width) : 0.0f;
			float contentSpaceHeight = scrollRect.vertical ? Mathf.Max(0.0f, scrollRect.content.rect.height - scrollRect.viewport.rect.height) : 0.0f;
			
			// Current scroll distance in content units, so a normalized 0.5 over an extent of 300
			// is 150.
			Vector2 scrollRectPosition = new Vector2(contentSpaceWidth * scrollRect.horizontalNormalizedPosition, contentSpaceHeight * scrollRect.verticalNormalizedPosition);
			// The content scrolls opposite to the shift the target needs, hence the subtraction.
			// Continuing the example, 150 - (-50) = 200, which is about 0.67 of 300.
			Vector2 contentPosition = scrollRectPosition - offset;
			// The result is clamped to 0 to 1, so targets at an edge stop there. A zero extent
			// yields 0.
			Vector2 normalizedTargetPosition = new Vector2(Mathf.Clamp01(contentSpaceWidth > 0.0f ? contentPosition.x / contentSpaceWidth : 0.0f), Mathf.Clamp01(contentSpaceHeight > 0.0f ? contentPosition.y / contentSpaceHeight : 0.0f));
			
			// A locked axis keeps its current value, so SmoothDamp leaves it unchanged.
			if(!scrollRect.horizontal) {
				normalizedTargetPosition.x = scrollRect.normalizedPosition.x;
			}
			
			if(!scrollRect.vertical) {
				normalizedTargetPosition.y = scrollRect.normalizedPosition.y;
			}

			// Kept to detect a frame with no progress.
			Vector2 previousPosition = scrollRect.normalizedPosition;
			scrollRect.normalizedPosition = Vector2.SmoothDamp(scrollRect.normalizedPosition, normalizedTargetPosition, ref smoothDampVelocity, k_SCROLL_TO_POINT_TIME, m_maxScrollSpeed, Time.deltaTime);

			// The scroll ends on an exact match or when a frame made no progress. object.Equals
			// compares components exactly, while == on Vector2 allows a small tolerance.
			if(object.Equals(scrollRect.normalizedPosition, normalizedTargetPosition) || previousPosition == scrollRect.normalizedPosition) {
				m_targetRectTransform = null;
				FireScrollEndedEvent();
			}
		}

		public void OnPointerDown(PointerEventData eventData) {
			// A press hands scrolling back to the user and raises no event.
			m_targetRectTransform = null;
		}

		public void BringIntoView(RectTransform childRectTransform) {
			// A transform that is not under the content is refused with an error. Any running
			// scroll is dropped without the cancelled event.
			if(!childRectTransform.IsChildOf(scrollRect.content)) {
				Debug.LogError(childRectTransform.name + " is not a child of the scroll rect content.", this);
				m_targetRectTransform = null;
				return;
			}

			m_targetRectTransform = childRectTransform;
			// False selects minimal-shift mode in LateUpdate.
			m_center = false;

			// Replacing a running target raises only another started event.
			FireScrollStartedEvent();
		}

		public void CenterOn(RectTransform childRectTransform) {
			if(!childRectTransform.IsChildOf(scrollRect.content)) {
				Debug.LogError(childRectTransform.name + " is not a child of the scroll rect content.", this);
				m_targetRectTransform = null;
				return;
			}

			m_targetRectTransform = childRectTransform;
			// True selects centering mode in LateUpdate.
			m_center = true;

			FireScrollStartedEvent();
		}

		public void CancelScroll() {
			// This clears the target whether or not a scroll was running.
			m_targetRectTransform = null;

			FireScrollCancelledEvent();
		}


		private void FireScrollStartedEvent() {
			if(ScrollStartedEvent != null) {
				ScrollStartedEvent();
			}
		}

		private void FireScrollEndedEvent() {
			if(ScrollEndedEvent != null) {
				ScrollEndedEvent();
			}
		}

		private void FireScrollCancelledEvent() {
			if(ScrollCancelledEvent != null) {
				ScrollCancelledEvent();
			}
		}
	}
}
