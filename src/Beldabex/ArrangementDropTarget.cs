/*
 * Acts as a slot that holds at most one ArrangementDraggable and reports changes through public
 * delegates. AddItem and RemoveItem maintain CurrentItem, and the DropTarget overrides turn drag
 * notifications into hover events. A press starts a coroutine that raises press-began after
 * m_longPressDelay and then progress every frame. A completed long press picks the held item up.
 * Ending, cancelling or failing the long press raises press-ended and stops that coroutine.
 */
using System;
using System.Collections;
using Alvotia;
using TouchScript.Gestures;
using UnityEngine;

namespace Beldabex
{
	public class ArrangementDropTarget : DropTarget
    {
		[SerializeField] Transform m_itemParent = null;
		[SerializeField] Transform m_dropPosition = null;

		public ItemEventDelegate OnItemAdded = null;
		public ItemEventDelegate OnItemRemoved = null;

		public ItemEventDelegate OnItemHoverEnter = null;
		public ItemEventDelegate OnItemHoverExit = null;

		public PressDelegate OnPressBegan = null;
		public PressDelegate OnPressEnded = null;
		public PressProgressDelegate OnPressProgressUpdate = null;

		[SerializeField] PressGesture m_pressGesture = null;
		[SerializeField] LongPressGesture m_longPressGesture = null;
		[SerializeField] [Range(0, 1)] float m_longPressDelay = 0.2f;

		Coroutine m_longPressHeldCoroutine = null;

		public Transform ItemParent
		{
			get { return m_itemParent != null ? m_itemParent : transform; }
		}

		/// <summary>
		/// Uses the world position of the drop marker if one is set, otherwise that of ItemParent.
		/// ItemScale uses the matching local scale.
		/// </summary>
		public Vector3 DropPosition
		{
			get { return m_dropPosition != null ? m_dropPosition.position : ItemParent.position; }
		}

		public Vector3 ItemScale
		{
			get { return m_dropPosition != null ? m_dropPosition.localScale : ItemParent.localScale; }
		}

		public ArrangementDraggable CurrentItem
		{
			get;
			private set;
		}

		/// <summary>
		/// Adding the item already held does nothing and raises no event. An existing occupant is
		/// removed first, which fires OnItemRemoved. A null item just empties the slot.
		/// </summary>
		public void AddItem(ArrangementDraggable item)
		{
			if(item == CurrentItem)
				return;

			if(CurrentItem != null)
				RemoveItem();

			if(item != null)
			{
				// Add item to container
				CurrentItem = item;

				if(OnItemAdded != null)
				{
					OnItemAdded(this, CurrentItem);
				}
			}
		}

		public void RemoveItem()
		{
			if(CurrentItem != null)
			{
				// Hold a ptr to the current item so we can call OnItemRemoved
				ArrangementDraggable item = CurrentItem;

				// Remove it from the container
				CurrentItem = null;

				if(OnItemRemoved != null)
				{
					OnItemRemoved(this, item);
				}
			}
		}

		#region DropTarget

		public override void OnDragEntered(Draggable draggable)
		{
			ArrangementDraggable item = draggable as ArrangementDraggable;
			if(item != null && OnItemHoverEnter != null)
				OnItemHoverEnter(this, item);
		}

		public override void OnDragExited(Draggable draggable)
		{
			ArrangementDraggable item = draggable as ArrangementDraggable;
			if(item != null && OnItemHoverExit != null)
				OnItemHoverExit(this, item);
		}

		/// <summary>
		/// A drop maps to hover-exit and a pickup maps to hover-enter, mirroring the drag-exited
		/// and drag-entered events.
		/// </summary>
		public override void OnDropped(Draggable draggable)
		{
			ArrangementDraggable item = draggable as ArrangementDraggable;
			if(item != null && OnItemHoverExit != null)
				OnItemHoverExit(this, item);
		}

		public override void OnPickedUp(Draggable draggable)
		{
			ArrangementDraggable item = draggable as ArrangementDraggable;
			if(item != null && OnItemHoverEnter != null)
				OnItemHoverEnter(this, item);
		}

		/// <summary>
		/// Cancels the long-press gesture. A Cancelled state reaching OnLongPressStateChanged ends
		/// the press and stops the progress coroutine.
		/// </summary>
		public void CancelPickup()
		{
			m_longPressGesture.Cancel();
		}

		#endregion

		#region Touches

		void OnLongPressStateChanged(object sender, GestureStateChangeEventArgs e)
		{
			Debug.Log("LongPress: " + e.State, this);
			switch(e.State)
			{
				case Gesture.GestureState.Ended:
				case Gesture.GestureState.Cancelled:
				case Gesture.GestureState.Failed:
					if(OnPressEnded != null)
						OnPressEnded(this);

					// Clearing the handle lets the next press start a fresh coroutine.
					if(m_longPressHeldCoroutine != null)
					{
						StopCoroutine(m_longPressHeldCoroutine);
						m_longPressHeldCoroutine = null;
					}

					break;
			}
		}

		private IEnumerator LongPressHeldCoroutine()
		{
			yield return new WaitForSeconds(m_longPressDelay);

			if(OnPressBegan != null)
				OnPressBegan(this);

			// Progress is measured from the end of the delay. If TimeToPress is 1.2 and the loop
			// starts at 0.2 seconds, 0.7 seconds elapsed gives (0.7 - 0.2) / (1.2 - 0.2) = 0.5.
			// Once the gesture's time ratio reaches 1, the value is pinned at 1. The loop runs
			// until it is stopped.
			float startTime = m_longPressGesture.ElapsedPressTime;

			while(true)
			{
				if(OnPressProgressUpdate != null)
				{
					if(m_longPressGesture.ElapsedTimeRatio < 1)
					{
						float progress = (m_longPressGesture.ElapsedPressTime - startTime) / (m_longPressGesture.TimeToPress - startTime);
						OnPressProgressUpdate(this, progress);
					}
					else
					{
						OnPressProgressUpdate(this, 1f);
					}
				}
				yield return null;
			}
		}

		void OnPress(object sender, EventArgs e)
		{
			// Only one progress coroutine runs at a time; further presses while one is active are
			// ignored.
			if(m_longPressHeldCoroutine == null)
				m_longPressHeldCoroutine = StartCoroutine(LongPressHeldCoroutine());
		}

		private void OnLongPress(object sender, EventArgs e)
		{
			if(CurrentItem != null)
			{
				// Pointer id -1 makes the picked-up item follow the mouse in
				// ArrangementDraggable.Update.
				CurrentItem.PickUp(-1);
			}
		}

		#endregion

		#region lifecycle

		void Awake()
		{
			// Lengthens the long press by the delay. The pickup then fires only after the delay
			// plus the configured press time, and the progress, which starts after the delay,
			// still spans the original press time.
			m_longPressGesture.TimeToPress += m_longPressDelay;
		}

		protected void OnEnable()
		{
			m_pressGesture.Pressed += OnPress;
			m_longPressGesture.LongPressed += OnLongPress;
			m_longPressGesture.StateChanged += OnLongPressStateChanged;
		}

		protected void OnDisable()
		{
			m_pressGesture.Pressed -= OnPress;
			// Mirrors OnEnable. The coroutine handle is dropped so that a press after re-enabling
			// can start a new one.
			m_longPressHeldCoroutine = null;
			m_longPressGesture.LongPressed -= OnLongPress;
			m_longPressGesture.StateChanged -= OnLongPressStateChanged;
		}

		#endregion

		#region Delegates

		public delegate void ItemEventDelegate(ArrangementDropTarget sender, ArrangementDraggable item);

		public delegate void PressDelegate(ArrangementDropTarget sender);
		public delegate void PressProgressDelegate(ArrangementDropTarget sender, float progress);

		#endregion

	}
}
