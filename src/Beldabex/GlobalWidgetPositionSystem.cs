/*
 * Positions screen-space UI widgets relative to world targets and to the screen edges. Awake
 * publishes the component as a static Instance, so the seed shop controller can reach it without
 * holding a reference; whichever instance wakes last replaces any earlier one.
 * Widget2TargetPlacement first puts a widget at a world target's screen point and nudges it inside
 * the canvas. Callers then measure the widget's screen rect and pass it, along with the screen
 * rect, to OutOfBoundsDistance for a final shift. CombineRect and GetCombinedScreenRect build
 * bounding rects, and Cart2ScreenCoord maps centre-relative coordinates to screen pixels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	public class GlobalWidgetPositionSystem : MonoBehaviour
	{
		[SerializeField] protected CanvasScaler m_canvasScaler;
		[SerializeField] protected RectTransform m_canvas;
		[SerializeField] protected NavigationCtrl m_navCtrl;

		protected float m_startingOrthographicCameraSize = 3.0f;

		protected static GlobalWidgetPositionSystem m_instance = null;

		public static GlobalWidgetPositionSystem Instance { get { return m_instance; } }

		protected virtual void Awake()
		{
			m_instance = this;

			// Read from Camera.main, so a camera tagged MainCamera must exist when this wakes, or
			// the access throws.
			m_startingOrthographicCameraSize = Camera.main.orthographicSize;
		}

		/// <summary>
		/// Returns the smallest rect enclosing both inputs, starting from b and widening each edge
		/// where a reaches further; a spanning x 0..10 and b spanning x 5..15 give x 0..15.
		/// </summary>
		public Rect CombineRect(Rect a, Rect b)
		{
			Rect newRect = b;
			if (a.xMin < b.xMin) { newRect.xMin = a.xMin; }
			if (a.xMax > b.xMax) { newRect.xMax = a.xMax; }
			if (a.yMin < b.yMin) { newRect.yMin = a.yMin; }
			if (a.yMax > b.yMax) { newRect.yMax = a.yMax; }
			return newRect;
		}

		public Rect GetScreenRect(RectTransform entity)
		{
			Rect entityScreenBounds = new Rect();

			// A null entity yields the default all-zero rect rather than throwing.
			if (entity != null)
				entityScreenBounds = entity.GetScreenRect(RectTransformExtension.OriginPosition.BottomLeft);

			return entityScreenBounds;
		}

		public Rect GetCombinedScreenRect(RectTransform[] entities)
		{
			Rect combinedScreenRect = new Rect();

			if (entities != null && entities.Length > 0)
			{
				for (int i = 0; i < entities.Length; i++)
				{
					RectTransform entity = entities[i];

					// The first rect seeds the result so the empty starting rect at the origin is
					// not folded into the bounds; combining it with itself on the same pass
					// changes nothing.
					if (i == 0)
						combinedScreenRect = entity.GetScreenRect(RectTransformExtension.OriginPosition.BottomLeft);

					combinedScreenRect = CombineRect(entity.GetScreenRect(RectTransformExtension.OriginPosition.BottomLeft), combinedScreenRect);
				}
			}

			return combinedScreenRect;
		}

		/// <summary>
		/// Returns how far to move the entity so it lies inside screenBounds, per axis, or zero on
		/// an axis that already fits. Bottom and left are checked first, so an entity larger than
		/// the screen is aligned to the bottom or left edge. With a screen 0..800 wide, an entity
		/// at xMin -30 gives x = 30, and one at xMax 850 gives x = -50.
		/// </summary>
		public Vector2 OutOfBoundsDistance(Rect screenBounds, Rect entityScreenBounds)
		{
			Vector2 disOff = Vector2.zero;

			if (entityScreenBounds.yMin < screenBounds.yMin)
			{
				disOff.y = screenBounds.yMin - entityScreenBounds.yMin;
			}
			else if (entityScreenBounds.yMax > screenBounds.yMax)
			{
				disOff.y = screenBounds.yMax - entityScreenBounds.yMax;
			}

			if (entityScreenBounds.xMin < screenBounds.xMin)
			{
				disOff.x = screenBounds.xMin - entityScreenBounds.xMin;
			}
			else if (entityScreenBounds.xMax > screenBounds.xMax)
			{
				disOff.x = screenBounds.xMax - entityScreenBounds.xMax;
			}

			return disOff;
		}

		public void FocusOnTarget(Transform target)
		{
			m_navCtrl.FocusOnTarget(target, false);
		}

		/// <summary>
		/// If the specified view is null, widget will be used instead.
		/// </summary>
		/// <param name="widget">Widget.</param>
		/// <param name="target">Target position.</param>
		/// <param name="view">View.</param>
		public void Widget2TargetPlacement(ref RectTransform widget, Vector3 target, RectTransform view = null)
		{
			// Size is measured from view when one is given, so a widget can be placed by the
			// extent of a child panel rather than its own rect.
			RectTransform viewGuage = view != null ? view : widget;

			Vector2 camPosition = (Vector2)Camera.main.transform.position;
			Vector3 screenOffset = Camera.main.WorldToScreenPoint(target);
			Vector3 widgetScreenPos = screenOffset;

			// Rect size times local scale, then times the canvas scale factor below, gives the
			// size in screen pixels.
			Vector2 viewSize = new Vector2(viewGuage.rect.width * viewGuage.localScale.x,
				viewGuage.rect.height * viewGuage.localScale.y);

			Canvas canvas = widget.GetComponentInParent<Canvas>();
			if (canvas != null)
			{
				viewSize *= canvas.scaleFactor;

				// Right edge in pixels from the pivot. For view width 200, scale factor 1.5,
				// pivot.x 0.5 and target x 100, viewSize.x is 300 and the right edge is 250. The
				// left edge is then -50, so the widget moves right by 50 to x 150.
				float screenXPosition = widgetScreenPos.x + (viewSize.x * (1.0f - widget.pivot.x));
				if (screenXPosition < canvas.pixelRect.width)
				{
					// CONCEPT: object is within canvas screen space.
					screenXPosition = widgetScreenPos.x - (viewSize.x * widget.pivot.x);
					if (screenXPosition < 0)
					{
						// CONCEPT: object's view/render entity is cut off. Therefore compensate an offset for it.
						widgetScreenPos.x -= screenXPosition;
					}
				}
				else
				{
					// CONCEPT: object's pivot is outside the canvas rect.
					widgetScreenPos.x -= (screenXPosition - canvas.pixelRect.width);
				}

				float screenYPosition = widgetScreenPos.y + (viewSize.y * (1.0f - widget.pivot.y));
				if (screenYPosition < canvas.pixelRect.height)
				{
					// CONCEPT: object is within canvas screen space.
					screenYPosition = widgetScreenPos.y - (viewSize.y * widget.pivot.y);
					if (screenYPosition < 0)
					{
						// CONCEPT: object's view/render entity is cut off. Therefore compensate an offset for it.
						widgetScreenPos.y -= screenYPosition;
					}
				}
				else
				{
					// CONCEPT: object's pivot is outside the canvas rect.
					widgetScreenPos.y -= (screenYPosition - canvas.pixelRect.height);
				}
			}

			// The screen pixel point is written straight into the world position with z cleared,
			// so it matches the target where the canvas's world units equal screen pixels, as in
			// an overlay canvas.
			widgetScreenPos.z = 0.0f;
			widget.position = widgetScreenPos;
		}

		public void AddToCanvas(Transform element)
		{
			// Reparenting keeps the world transform by default, so scale and position are reset
			// afterwards to show the element at the canvas pivot at its authored size.
			element.SetParent(m_canvas);
			element.localScale = Vector3.one;
			element.localPosition = Vector3.zero;
		}

		/// <summary>
		/// Maps a centre-relative point to screen pixels, scaled by reference resolution over
		/// canvas size, with y flipped so a positive pos.y gives a smaller result. With reference
		/// 1920x1080, a canvas rect of 960x540 and a 1920x1080 screen, the ratio is 2 and pos (10,
		/// 20) becomes (980, 500). Screen.width / 2 uses integer division.
		/// </summary>
		public Vector2 Cart2ScreenCoord(Vector2 pos)
		{
			Vector2 ratio = new Vector2(m_canvasScaler.referenceResolution.x / m_canvas.rect.width,
				m_canvasScaler.referenceResolution.y / m_canvas.rect.height);

			return new Vector2(ratio.x * pos.x + Screen.width / 2,
				Screen.height / 2 - ratio.y * pos.y);
		}
	}
}
