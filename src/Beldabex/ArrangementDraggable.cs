/*
 * Represents one arrangement item that the player carries between drop targets. PickUp reparents
 * the item to a drag parent and sets IsDragging. Update then follows the mouse, or the touch with
 * the matching finger id, and calls OnDropped when that pointer is released or gone. OnDropped
 * informs the controller and records the landing target. While the item rests on a target,
 * LateUpdate eases its position and scale toward that target. MoveToDropTarget seats the item from
 * code, and AnimateOut ends any drag before removing the object.
 */
using Alvotia;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Beldabex
{
	public class ArrangementDraggable : Draggable, IPointerDownHandler
	{
		private const string k_Bounce = "Bounce";
		private const string k_Out = "Out";

		#region

		private BeldabexResources.BeldabexTag m_itemTag = BeldabexResources.BeldabexTag.Undefined;

		/// <summary>
		/// The target the item rests on. LateUpdate glides toward it, OnPickedUp clears it, and
		/// OnDropped sets it from the active drop target.
		/// </summary>
		private ArrangementDropTarget m_currentArrangementDropTarget = null;
		public ArrangementDropTarget currentArrangementDropTarget {
			get {
				return this.m_currentArrangementDropTarget;
			}
			set {
				this.m_currentArrangementDropTarget = value;
			}
		}

		private ArrangementDropTarget m_previousArrangementDropTarget = null;
		public ArrangementDropTarget previousArrangementDropTarget
		{ 
			get 
			{ 
				return this.m_previousArrangementDropTarget; 
			}
		}

		private Vector3 position = default(Vector3);

		#endregion

		#region Components

		[SerializeField] Transform m_iconParent = null;
		[SerializeField] Animator m_animator = null;
		[SerializeField] TMPro.TMP_Text m_quantityTMP = null;
		[SerializeField] TMPro.TMP_Text m_overdrawTMP = null;

		#endregion

		#region Properties

		public string ItemId { get; set; }

		public BeldabexResources.BeldabexTag ItemTag
		{
			get { return m_itemTag; }
			set { m_itemTag = value; }
		}

		public int DragPointerId { get; private set; }

		public Transform IconParent
		{
			get { return m_iconParent != null ? m_iconParent : transform; }
		}

		public Transform DragParent
		{
			get;
			set;
		}

		protected int _availableQuantity = 0;
		protected int _overdrawnQuantity = 0;

		#endregion

		#region Animation Wrappers

		public void Bounce()
		{
			if(m_animator != null)
			{
				m_animator.SetTrigger(k_Bounce);
			}
		}

		/// <summary>
		/// An active drag is ended with m_activeDropTarget already cleared, so OnDropped leaves the
		/// current and previous targets null.
		/// </summary>
		public void AnimateOut(bool detachFromParent = true)
		{
			if(IsDragging)
			{
				m_activeDropTarget = null;
				IsDragging = false;
				OnDropped();
			}

			if(detachFromParent)
				DetachFromParent();

			if(m_animator != null)
			{
				StartCoroutine(AnimateOutCoroutine());
			}
			else
			{
				Destroy(gameObject);
			}
		}

		IEnumerator AnimateOutCoroutine()
		{
			m_animator.SetTrigger(k_Out);
			// Waits one frame so the Out trigger has taken effect before the state length is read;
			// otherwise the previous state's length would be used.
			yield return null;
			yield return new WaitForSeconds(m_animator.GetCurrentAnimatorStateInfo(0).length);
			Destroy(gameObject);
		}

		#endregion

		#region Quantity Management

		public void SetQuantityEnabled(bool enabled)
		{
			if(m_quantityTMP != null)
				m_quantityTMP.gameObject.SetActive(enabled);

			if(m_overdrawTMP != null)
				m_overdrawTMP.gameObject.SetActive(enabled);
		}

		/// <summary>
		/// Either label shows the total. With 2 available and 1 overdrawn, only the overdraw label
		/// reads 3. With 4 available and none overdrawn, only the quantity label reads 4. With
		/// neither positive, both are blank. Every call ends with a bounce.
		/// </summary>
		public void SetQuantity(int availableQuantity, int overdrawnQuantity = 0)
		{
			_availableQuantity = availableQuantity;
			_overdrawnQuantity = overdrawnQuantity;

			int totalQuantity = availableQuantity + overdrawnQuantity;

			if(overdrawnQuantity > 0)
			{
				if(m_quantityTMP != null)
				{
					m_quantityTMP.SetText(string.Empty);
				}

				if(m_overdrawTMP != null)
				{
					m_overdrawTMP.SetText(totalQuantity.ToString());
				}
			}
			else if(availableQuantity > 0)
			{
				if(m_quantityTMP != null)
				{
					m_quantityTMP.SetText(totalQuantity.ToString());
				}

				if(m_overdrawTMP != null)
				{
					m_overdrawTMP.SetText(string.Empty);
				}
			}
			else
			{
				if(m_quantityTMP != null)
				{
					m_quantityTMP.SetText(string.Empty);
				}

				if(m_overdrawTMP != null)
				{
					m_overdrawTMP.SetText(string.Empty);
				}
			}

			Bounce();
		}

		#endregion

		#region Drag and Drop

		public SubshopCtrl subshopCtrl
		{
			get;
			set;
		}

		Draggable m_shopDraggable = null;

		public Draggable shopDraggable
		{
			get { return m_shopDraggable; }
			// Assigning a new value reactivates the previous shop draggable and hides the new one.
			// Setting null shows the hidden one again.
			set {
				if(m_shopDraggable != null)
					m_shopDraggable.gameObject.SetActive(true);

				m_shopDraggable = value;

				if(m_shopDraggable != null)
					m_shopDraggable.gameObject.SetActive(false);
			}
		}

		public void PickUp(int pointerId)
		{
			PickUp(pointerId, m_controller, DragParent);
		}

		public void PickUp(int pointerId, DragAndDropCtrl dragAndDropCtrl)
		{
			PickUp(pointerId, dragAndDropCtrl, DragParent);
		}

		public void PickUp(int pointerId, Transform dragParent)
		{
			PickUp(pointerId, m_controller, dragParent);
		}

		/// <summary>
		/// The shorter overloads fill in the stored controller or DragParent. SetParent keeps the
		/// world position so the item does not jump. Moving it to the last sibling places it after
		/// its siblings in drawing order.
		/// </summary>
		public void PickUp(int pointerId, DragAndDropCtrl dragAndDropCtrl, Transform dragParent)
		{
			m_controller = dragAndDropCtrl;
			DragParent = dragParent;
			DragPointerId = pointerId;
			IsDragging = true;

			transform.SetParent(dragParent, true);
			transform.SetAsLastSibling();

			OnPickedUp();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
		}

		void Update()
		{
			if(!IsDragging)
				return;

			bool pressed = false;

			// A negative id, such as the -1 used by long-press pickups, means the mouse with
			// button 0. Otherwise the touch with that finger id is tracked.
			if(DragPointerId < 0)
			{
				pressed = Input.GetMouseButton(0);
				position = Input.mousePosition;
			}
			else
			{
				// If no touch has the id, pressed stays false and the item drops this frame. Ended
				// and Canceled phases also count as released.
				for(int i = 0; i < Input.touchCount; i++)
				{
					if(Input.touches[i].fingerId == DragPointerId)
					{
						pressed = 
							Input.touches[i].phase == TouchPhase.Began ||
							Input.touches[i].phase == TouchPhase.Moved ||
							Input.touches[i].phase == TouchPhase.Stationary;

						position = Input.touches[i].position;

						break;
					}
				}
			}

			if(pressed)
			{
				position.z = this.gameObject.transform.position.z;
				this.gameObject.transform.position = position;
				transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * 5);
				OnDragged();
			}
			else
			{
				IsDragging = false;
				OnDropped();
			}
		}

		/// <summary>
		/// LateUpdate is called after all Update functions have been called.
		/// </summary>
		void LateUpdate()
		{
			// Each lerp closes deltaTime*5 of the remaining gap, about 8 percent per frame at 60
			// fps.
			if(IsDragging)
			{
				transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * 5);
			}
			else if(m_currentArrangementDropTarget != null)
			{
				// When the item rests on a target, it glides to the target's drop point and scale
				// while keeping its own z, so an off-centre drop settles into place.
				position = m_currentArrangementDropTarget.DropPosition;
				position.z = transform.position.z;

				transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * 5);

				transform.localScale = Vector3.Lerp(transform.localScale, m_currentArrangementDropTarget.ItemScale, Time.deltaTime * 5);
			}
		}

		public override void OnPickedUp()
		{
			m_currentArrangementDropTarget = null;

			base.OnPickedUp();
		}

		public override void OnDropped()
		{
			shopDraggable = null;

			if(subshopCtrl != null)
			{
				subshopCtrl.View.Scroller.m_scrollRect.enabled = true;
				subshopCtrl = null;
			}

			if(m_controller != null)
			{
				m_controller.OnDraggableDropped(this, ActiveDropTarget);
			}

			// Runs after the controller has been told. It sets both current and previous to the
			// active drop target, or to null when that target is not an ArrangementDropTarget.
			m_currentArrangementDropTarget = m_previousArrangementDropTarget = m_activeDropTarget as ArrangementDropTarget;
		}

		protected override void DetachFromParent()
		{
			m_activeDropTarget = null;

			if(DragParent != null)
			{
				transform.SetParent(DragParent, true);
			}

			transform.SetAsLastSibling();
		}

		#endregion

		public void MoveToDropTarget(ArrangementDropTarget arrangementDropTarget, bool animate = false)
		{
			if(arrangementDropTarget == null)
				throw new System.ArgumentNullException("arrangementDropTarget");

			if(arrangementDropTarget.CurrentItem != null)
				throw new System.Exception("Cannot move the item to a drop target that already has an item on it.");

			transform.SetParent(arrangementDropTarget.ItemParent);

			// During a drag, the item snaps to the drop point unless animate is set; in that case
			// LateUpdate glides it there after the drop. Switching targets sends exit and enter
			// notifications. The drop then finishes through OnDropped, and this branch does not
			// call AddItem.
			if(IsDragging)
			{
				if(!animate)
					transform.position = arrangementDropTarget.DropPosition;
				
				if(m_activeDropTarget != arrangementDropTarget)
				{
					if(m_activeDropTarget != null)
					{
						m_activeDropTarget.OnDragExited(this);
						OnDropTargetExited(m_activeDropTarget);
					}

					m_activeDropTarget = arrangementDropTarget;
					m_activeDropTarget.OnDragEntered(this);
					OnDropTargetEntered(m_activeDropTarget);
				}

				IsDragging = false;
				OnDropped();
			}
			else
			{
				// Outside a drag, the item leaves its old target, all three target fields are set,
				// and then AddItem registers it with the new target.
				if(currentArrangementDropTarget != null)
				{
					currentArrangementDropTarget.RemoveItem();
				}
		
				m_activeDropTarget	= 
				m_currentArrangementDropTarget = 
				m_previousArrangementDropTarget = 
					arrangementDropTarget;

				arrangementDropTarget.AddItem(this);
			}
		}
	}
}
