/*
 * Drives a tray of flower drop targets for one arrangement type: it syncs the view's targets with
 * an ordered list of flower ids, shows each flower's quantity split between greenhouse stock and
 * reserves, and keeps capacity and the upgrade button in step with the player's upgrade count.
 * Awake subscribes handlers to the view, the drag-and-drop controller and the upgrade controller,
 * and OnDestroy removes the same handlers. While a draggable is held, LateUpdate auto-scrolls the
 * view. A long press on a drop target shows an edit widget with a countdown. Item events from the
 * view are passed on through public delegates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Alvotia;
using Alvotia.Inventory;

namespace Beldabex
{
	public class ArrangementTrayCtrl : MonoBehaviour
	{
		[SerializeField] private bool m_allowDebug;
		[SerializeField] private ArrangementTrayView m_view;
		[SerializeField] private FlowerShopCtrl m_flowerShopCtrl;
		[SerializeField] private ArrangementDragAndDropCtrl m_dragAndDropCtrl;

		private Player m_player;
		private ArrangementTypeEntry m_arrangementTypeEntry;

		[SerializeField] private ArrangementTypeUpgradeCtrl m_arrangementTypeUpgradeCtrl;

		[SerializeField] private Transform m_widgetParent;
		[SerializeField] private EditWidgetView m_editWidgetPrefab;
		private EditWidgetView m_editWidgetInstance;
		[SerializeField] private Vector3 m_editWidgetOffset;

		[SerializeField] private float m_offsetScrollVelocity = 1f;

		private List<ArrangementDraggable> draggables = new List<ArrangementDraggable>();
		private Dictionary<string, ArrangementDraggable> draggableLookup = new Dictionary<string, ArrangementDraggable>();

		private List<string> flowerTypeIdList = new List<string>();

		/// <summary>
		/// The setter calls UpdateUpgradeButton, so assigning null also zeroes quantity and
		/// capacity, disables the flower list and hides the upgrade button.
		/// </summary>
		public ArrangementTypeEntry arrangementTypeEntry
		{
			get { return m_arrangementTypeEntry; }
			set {
				m_arrangementTypeEntry = value;
				UpdateUpgradeButton();
			}
		}

		private void Awake()
		{
			m_player = PlayerManager.Instance.CurrentPlayer;

			m_arrangementTypeUpgradeCtrl.OnUpgrade += handleUpgrade;

			m_dragAndDropCtrl.DraggablePickedUpEvent += handleDraggablePickedUp;
			m_dragAndDropCtrl.DraggableDroppedEvent += handleDraggableDropped;

			m_view.OnPressBegan += handlePressBegan;
			m_view.OnPressProgressUpdate += handlePressProgressUpdate;
			m_view.OnPressEnded += handlePressEnded;
			m_view.OnItemAdded += handleItemAdded;
			m_view.OnItemRemoved += handleItemRemoved;
			m_view.OnItemHoverEnter  += handleItemHoverEnter;
			m_view.OnItemHoverExit  += handleItemHoverExit;
		}

		/// <summary>
		/// Scrolls only when the held draggable is outside the view horizontally but within it
		/// vertically (offset.y is 0). For example, 40 units left of the view with velocity 1 at 60
		/// fps moves ScrollPosition by about -0.67 per frame. The arrows show whether there is more
		/// content before and after the current position.
		/// </summary>
		private void LateUpdate()
		{
			if(m_dragAndDropCtrl.ActiveArrangementDraggable != null && m_offsetScrollVelocity > 0f)
			{
				Vector2 offset = GetViewOffset(m_dragAndDropCtrl.ActiveArrangementDraggable.transform.position);
				if(offset.y == 0f)
				{
					m_view.ScrollPosition += offset.x * m_offsetScrollVelocity * Time.deltaTime;
				}

				m_view.ShowScrollArrows(m_view.NormalizedScrollPosition > 0f, m_view.NormalizedScrollPosition < 1f, true);
			}
			else
			{
				m_view.HideScrollArrows(true);
			}
		}

		private void OnDestroy()
		{
			m_arrangementTypeUpgradeCtrl.OnUpgrade -= handleUpgrade;

			m_dragAndDropCtrl.DraggablePickedUpEvent -= handleDraggablePickedUp;
			m_dragAndDropCtrl.DraggableDroppedEvent -= handleDraggableDropped;

			m_view.OnPressBegan -= handlePressBegan;
			m_view.OnPressProgressUpdate -= handlePressProgressUpdate;
			m_view.OnPressEnded -= handlePressEnded;
			m_view.OnItemAdded -= handleItemAdded;
			m_view.OnItemRemoved -= handleItemRemoved;
			m_view.OnItemHoverEnter  -= handleItemHoverEnter;
			m_view.OnItemHoverExit  -= handleItemHoverExit;
		}

		/// <summary>
		/// Turns off the view's own scrolling while an item is held; handleDraggableDropped turns
		/// it back on.
		/// </summary>
		private void handleDraggablePickedUp(Draggable draggable, DropTarget dropTarget)
		{
			m_view.ScrollEnabled = false;
		}

		private void handleDraggableDropped(Draggable draggable, DropTarget dropTarget)
		{
			m_view.ScrollEnabled = true;
		}

		/// <summary>
		/// Moves the local rect's center by the view's world position to compare it with positions
		/// in the same space; scale and rotation are not applied. Each axis returns the signed
		/// distance past the nearer edge, or 0 if inside: with xMin 0 and xMax 500, x = 530 gives
		/// 30 and x = -20 gives -20.
		/// </summary>
		public Vector2 GetViewOffset(Vector2 position)
		{
			Vector2 offset = new Vector2();

			RectTransform view = m_view.transform as RectTransform;
			Rect screenRect = view.rect;
			screenRect.center += (Vector2)view.position;

			if(position.x < screenRect.xMin)
			{
				offset.x = position.x - screenRect.xMin;
			}
			else if(position.x > screenRect.xMax)
			{
				offset.x = position.x - screenRect.xMax;
			}
			else
			{
				offset.x = 0f;
			}

			if(position.y < screenRect.yMin)
			{
				offset.y = position.y - screenRect.yMin;
			}
			else if(position.y > screenRect.yMax)
			{
				offset.y = position.y - screenRect.yMax;
			}
			else
			{
				offset.y = 0f;
			}

			return offset;
		}

		/// <summary>
		/// Returns the first target in DropTargets order whose screen rect contains the point, or
		/// null if none does.
		/// </summary>
		public ArrangementDropTarget GetDropTarget(Vector2 screenPoint)
		{
			for(int i = 0; i < m_view.DropTargets.Count; ++i)
			{
				if((m_view.DropTargets[i].transform as RectTransform).GetScreenRect().Contains(screenPoint))
					return m_view.DropTargets[i];
			}

			return null;
		}

		/// <summary>
		/// Opens the upgrade dialog for the next level (current count + 1, so 2 upgrades shows
		/// level 3). Does nothing when no arrangement type is set.
		/// </summary>
		public void Upgrade()
		{
			if(arrangementTypeEntry != null)
			{
				int currentCount = ArrangementTypeUpgradeExtensions.GetUpgradeCount(arrangementTypeEntry, m_player);

				m_arrangementTypeUpgradeCtrl.Show(arrangementTypeEntry, currentCount + 1, "arrangement_creation");
			}
		}

		/// <summary>
		/// Ignores upgrades of other arrangement types and recomputes capacity from the player's
		/// stored upgrade count.
		/// </summary>
		void handleUpgrade(ArrangementTypeUpgradeCtrl sender, int capacityIncrease)
		{
			if(arrangementTypeEntry != null && sender.CurrentArrangementType == arrangementTypeEntry)
			{
				int count = ArrangementTypeUpgradeExtensions.GetUpgradeCount(arrangementTypeEntry, m_player);
				m_view.SetCapacity(m_arrangementTypeEntry.GetCapacity(count));
				UpdateUpgradeButton();
			}
		}

		/// <summary>
		/// Below the upgrade maximum the button is always shown. At the maximum, the unlock level
		/// of the next step (count + 1) decides: above 0 shows the button, locked if the player's
		/// level is still lower; 0 or less hides it.
		/// </summary>
		private void UpdateUpgradeButton()
		{
			if(m_arrangementTypeEntry != null)
			{
				int count = ArrangementTypeUpgradeExtensions.GetUpgradeCount(arrangementTypeEntry, m_player);
				m_view.SetCapacity(m_arrangementTypeEntry.GetCapacity(count));
				m_view.SetFlowerListEnabled(true);

				if(count < ArrangementTypeUpgradeExtensions.GetUpgradeMax(arrangementTypeEntry, m_player))
				{
					m_view.ShowUpgradeButton();
				}
				else
				{
					int unlockLevel = m_player.Experience.LevelDataProvider.GetUnlockLevel(m_arrangementTypeEntry.UpgradeResourceKey, count + 1);
					if(unlockLevel > 0)
					{
						m_view.ShowUpgradeButton();

						// Lock icon enabled
						if(unlockLevel > m_player.Experience.Level)
						{
							m_view.LockUpgradeButton(unlockLevel);
						}
					}
					else
					{
						m_view.HideUpgradeButton();
					}
				}
			}
			else
			{
				m_view.SetQuantity(0);
				m_view.SetCapacity(0);
				m_view.SetFlowerListEnabled(false);
				m_view.HideUpgradeButton();
			}
		}

		public void ClearFlowers()
		{
			m_view.Clear();
			m_view.SetQuantity(0);
		}

		public void SetFlowerCount(int totalQuantity)
		{
			m_view.SetQuantity(totalQuantity);
		}

		/// <summary>
		/// The quantity is served from greenhouse stock first and the rest counts as reserves:
		/// quantity 5 with 3 in the greenhouse gives 3 and 2, and a missing entry gives 0 and 5. A
		/// missing target or an empty target gets created here. A quantity of 0 or less removes the
		/// flower's target.
		/// </summary>
		public void SetFlowerCount(string flowerTypeId, int quantity)
		{
			ArrangementDropTarget dropTarget = m_view.GetDropTarget(flowerTypeId);
			if(quantity > 0)
			{
				InventoryEntry<GreenhouseItemData> greenhouseEntry = m_flowerShopCtrl.GetGreenhouseInventory().GetEntry(flowerTypeId);
				int reserveCount = greenhouseEntry != null ? greenhouseEntry.Count : 0;

				int inBagCount = Mathf.Min(quantity, reserveCount);
				int reservesCount = Mathf.Max(0, quantity - reserveCount);

				if(dropTarget == null)
				{
					dropTarget = m_view.CreateDropTarget(true);
				}

				if(dropTarget.CurrentItem == null)
				{
					m_dragAndDropCtrl.CreateFlowerDraggableOnDropTarget(flowerTypeId, dropTarget);
				}
				dropTarget.CurrentItem.SetQuantity(inBagCount, reservesCount);
				dropTarget.CurrentItem.SetQuantityEnabled(true);
			}
			else if(dropTarget != null)
			{
				m_view.RemoveDropTarget(dropTarget, true);
			}
		}

		public void SetFlowers(IEnumerable<string> flowerTypeIds)
		{
			// Collects every draggable currently on a target. The lookup keeps only the first
			// draggable for each id, so duplicates stay only in the list.
			draggables.Clear();
			draggableLookup.Clear();

			for(int i = 0; i < m_view.DropTargets.Count; ++i)
			{
				ArrangementDraggable item = m_view.DropTargets[i].CurrentItem;
				if(item != null)
				{
					draggables.Add(item);
					if(draggableLookup.ContainsKey(item.ItemId) == false)
					{
						draggableLookup.Add(item.ItemId, item);
					}
				}
			}

			flowerTypeIdList.Clear();
			if(flowerTypeIds != null)
			{
				flowerTypeIdList.AddRange(flowerTypeIds);
			}

			// Loops up to the larger of the two counts. A target whose item already matches the id
			// at the same index keeps it and takes it out of the leftover pools. Any other item is
			// detached. Missing indices get new targets. For example, targets [rose, lily] and ids
			// [lily, rose, tulip] detach both items and add a third target.
			for(int i = 0; i < flowerTypeIdList.Count || i < m_view.DropTargets.Count; ++i)
			{
				if(i < m_view.DropTargets.Count)
				{
					ArrangementDropTarget dropTarget = m_view.DropTargets[i];
					if(i < flowerTypeIdList.Count && dropTarget.CurrentItem != null && dropTarget.CurrentItem.ItemId.Equals(flowerTypeIdList[i]))
					{
						draggableLookup.Remove(dropTarget.CurrentItem.ItemId);
						draggables.Remove(dropTarget.CurrentItem);
					}
					else if(dropTarget.CurrentItem != null)
					{
						dropTarget.CurrentItem.currentArrangementDropTarget = null;
						dropTarget.RemoveItem();
					}
				}
				else
				{
					m_view.CreateDropTarget(false);
				}
			}

			// Fills empty targets in order, reusing a detached draggable with the same id before
			// creating one. In the example, index 0 gets the old lily, index 1 the old rose, and
			// index 2 a new tulip.
			for(int i = 0; i < m_view.DropTargets.Count && i < flowerTypeIdList.Count; ++i)
			{
				ArrangementDropTarget dropTarget = m_view.DropTargets[i];
				if(dropTarget.CurrentItem == null)
				{
					ArrangementDraggable draggable = null;
					if(draggableLookup.ContainsKey(flowerTypeIdList[i]))
					{
						draggable = draggableLookup[flowerTypeIdList[i]];
						draggable.MoveToDropTarget(dropTarget, true);
						draggableLookup.Remove(draggable.ItemId);
						draggables.Remove(draggable);
					}
					else
					{
						m_dragAndDropCtrl.CreateFlowerDraggableOnDropTarget(flowerTypeIdList[i], dropTarget);
					}
				}
			}

			// Whatever was not reused, such as a duplicate-id item, animates out, starting from
			// the end of the list. The loop above already detached these, so one still on a target
			// is logged and detached here.
			while(draggables.Count > 0)
			{
				int index = draggables.Count - 1;
				if(draggables[index].currentArrangementDropTarget != null && draggables[index].currentArrangementDropTarget.CurrentItem == draggables[index])
				{
					Debug.LogFormat("IMPOSSIBLE CONDITION: {0} was found on drop target {1} but should have been removed during the first pass.", draggables[index].ItemId, index);
					draggables[index].currentArrangementDropTarget.RemoveItem();
					draggables[index].currentArrangementDropTarget = null;
				}
				draggables[index].AnimateOut(false);
				draggables.RemoveAt(index);
			}

			// Targets past the end of a shorter id list were emptied above and are dropped here.
			m_view.RemoveEmptyDropTargets();
		}

		private Transform WidgetParent
		{ get { return m_widgetParent != null ? m_widgetParent : transform; } }

		[SerializeField] private float m_showWidgetAfter = 0.2f;

		/// <summary>
		/// Creates the widget once and then reuses it, moving and reactivating it. It always sits
		/// at the target's drop position plus the offset.
		/// </summary>
		private void ShowWidget(ArrangementDropTarget dropTarget)
		{
			if(m_editWidgetInstance == null)
			{
				m_editWidgetInstance = Instantiate(m_editWidgetPrefab, dropTarget.DropPosition + m_editWidgetOffset, Quaternion.identity, WidgetParent) as EditWidgetView;
				m_editWidgetInstance.ScaleToCamera = false;
				m_editWidgetInstance.transform.localScale = Vector3.one;
			}
			else
			{
				m_editWidgetInstance.transform.position = dropTarget.DropPosition + m_editWidgetOffset;
				m_editWidgetInstance.gameObject.SetActive(true);
			}
			m_editWidgetInstance.DisplayEditCountdown(true);

		}

		private void HideWidget()
		{
			if(m_editWidgetInstance != null)
			{
				m_editWidgetInstance.gameObject.SetActive(false);
			}
		}


		/// <summary>
		/// Only one pressed target is tracked at a time.
		/// </summary>
		private ArrangementDropTarget touchedDropTarget;
		/// <summary>
		/// A new press cancels the pickup on any previously pressed target before tracking the new
		/// one.
		/// </summary>
		private void handlePressBegan(ArrangementDropTarget sender)
		{
			if(touchedDropTarget != null)
			{
				touchedDropTarget.CancelPickup();
				touchedDropTarget = null;
			}
			touchedDropTarget = sender;
			ShowWidget(touchedDropTarget);
		}

		/// <summary>
		/// Progress from any target other than the tracked one is ignored. The widget is recreated
		/// if it was destroyed in the meantime.
		/// </summary>
		private void handlePressProgressUpdate(ArrangementDropTarget sender, float progress)
		{
			if(sender == touchedDropTarget)
			{
				if(m_editWidgetInstance == null)
				{
					ShowWidget(touchedDropTarget);
				}
				m_editWidgetInstance.SetEditCountdown(progress);
			}
		}

		private void handlePressEnded(ArrangementDropTarget sender)
		{
			if(sender == touchedDropTarget)
			{
				touchedDropTarget = null;
				HideWidget();
			}
		}

		/// <summary>
		/// Ends tracking and hides the widget the same way a press end does, but only for the
		/// tracked target.
		/// </summary>
		private void OnPickupComplete(ArrangementDropTarget sender)
		{
			if(sender == touchedDropTarget)
			{
				touchedDropTarget = null;
				HideWidget();
			}
		}

		/// <summary>
		/// Raises the public delegate only when it has subscribers, since invoking a null delegate
		/// would throw.
		/// </summary>
		private void handleItemAdded(ArrangementDropTarget sender, ArrangementDraggable item)
		{
			if(OnItemAdded != null)
				OnItemAdded(sender, item);
		}

		private void handleItemRemoved(ArrangementDropTarget sender, ArrangementDraggable item)
		{
			if(OnItemRemoved != null)
				OnItemRemoved(sender, item);
		}

		private void handleItemHoverEnter(ArrangementDropTarget sender, ArrangementDraggable item)
		{
			if(OnItemHoverEnter != null)
				OnItemHoverEnter(sender, item);
		}

		private void handleItemHoverExit(ArrangementDropTarget sender, ArrangementDraggable item)
		{
			if(OnItemHoverExit != null)
				OnItemHoverExit(sender, item);
		}

		/// <summary>
		/// Public delegates re-raise the view's item events with the same sender and item.
		/// </summary>
		public ArrangementDropTarget.ItemEventDelegate OnItemAdded;
		public ArrangementDropTarget.ItemEventDelegate OnItemRemoved;
		public ArrangementDropTarget.ItemEventDelegate OnItemHoverEnter;
		public ArrangementDropTarget.ItemEventDelegate OnItemHoverExit;
	}

}
