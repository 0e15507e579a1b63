using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Alvotia.UserInterface
{
	/// <summary>
	/// A UI button that can be dragged after left-clicking.
	/// Can also be used with touch interfaces.
	/// </summary>
	public class DraggableButton : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
	{
		/// <summary>
		/// The button the is being dragged.
		/// </summary>
		public Button button { get; private set; }

		/// <summary>
		/// Stores the interactable value from before the press so it can be restored on release.
		/// </summary>
		bool buttonInteractable = false;
		/// <summary>
		/// Determines whether or not the mouse is held down on this button.
		/// </summary>
		bool down = false;
		/// <summary>
		/// Determines whether or not this button is currently being dragged.
		/// </summary>
		bool dragging = false;
		/// <summary>
		/// The last known screen position of the down event.
		/// </summary>
		Vector2 downPos;
		/// <summary>
		/// The change as the cursor is moved across the slider.
		/// </summary>
		Vector3 delta;
		/// <summary>
		/// The minimum distance the mouse must have travelled to indicate a drag in inches.
		/// (You can also think of this as the radius of the dead zone where drag behaviors don't work.)
		/// </summary>
		[SerializeField] float dragThreshold = 0.1f;

		void Awake()
		{
			button = GetComponent<Button>();
		}

		#region IPointerDownHandler

		/// <summary>
		/// Handles mouse down event.
		/// Used for tracking the mouse cursor even if it's no longer over the slider with the PointerEventData.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)
		{
			down = true;
			downPos = eventData.position;

			// Disable the button interactability while dragging.
			buttonInteractable = button.interactable;
			// While pressed the button is not interactable, so it shows no pressed state and does
			// not fire during a drag.
			button.interactable = false;
		}

		#endregion IPointerDownHandler

		#region IPointerUpHandler

		/// <summary>
		/// Handles mouse up event.
		/// </summary>
		public void OnPointerUp(PointerEventData eventData)
		{
			if (down)
			{
				button.interactable = buttonInteractable;

				// Cursor is no longer down.
				down = false;

				// Don't click if we're dragging.
				if (dragging)
				{
					// Marks the release as not a click, so a drag does not also press the button.
					eventData.eligibleForClick = false;
					dragging = false;
				}
			}
		}

		#endregion IPointerUpHandler

		#region IDragHandler

		/// <summary>
		/// Handles mouse drag event.
		/// </summary>
		public void OnDrag(PointerEventData eventData)
		{
			if(!dragging)
			{
				//separated while mouse was being held down
				float dist = Vector2.Distance(downPos, eventData.position) / Screen.dpi;
				if (dist >= dragThreshold)
				{
					// Cursor is dragging.
					dragging = true;

					// Compute the drag.
					delta.x = eventData.position.x - downPos.x;
					delta.y = eventData.position.y - downPos.y;
				}
			}
			else
			{
				//use delta given by the drag instead
				delta.x = eventData.delta.x;
				delta.y = eventData.delta.y;
			}

			if(dragging)
			{
				// Moves the object in world space, so its layout position is not kept.
				transform.position += delta;
			}
		}

		#endregion IDragHandler
	}
}
