/*
 * Creates draggable arrangement items for flowers, bases and gifts, and removes the active one.
 * Each Create method looks up a resource path in its catalog and passes it to CreateDraggable.
 * CreateDraggable spawns the prefab under m_dragParent, links the item back to this controller,
 * loads its icon and raises OnArrangementDraggableCreated. DestroyDraggable works on the active
 * draggable and drop target held by the DragAndDropCtrl base. It notifies the target and clears
 * both references before removing the object.
 */
using System;
using Alvotia;
using Alvotia.ResourceManagement;
using UnityEngine;

namespace Beldabex
{
	public class ArrangementDragAndDropCtrl : DragAndDropCtrl
	{
		[Header("Prefab")]
		[SerializeField] ArrangementDraggable m_draggableArrangementItemPrefab = null;

		[Header("Parents")]
		[SerializeField] Transform m_dragParent = null;

		/// <summary>
		/// Raised once per created item, after its controller, id, tag and icon are set. It still
		/// fires when the icon failed to load.
		/// </summary>
		public Action<ArrangementDraggable> OnArrangementDraggableCreated;


		[SerializeField] ArrangementBasePathCatalog 			m_arrangementBasePathCatalog = null;
		[SerializeField] ArrangementGiftPathCatalog 			m_arrangementGiftPathCatalog = null;
		[SerializeField] FlowerPathCatalog 						m_flowerPathCatalog = null;

		/// <summary>
		/// Null when there is no active draggable, or when the active one is not an
		/// ArrangementDraggable, because of the as cast.
		/// </summary>
		public ArrangementDraggable ActiveArrangementDraggable { get { return m_activeDraggable as ArrangementDraggable; } }

		public ArrangementDraggable CreateFlowerDraggable(string itemId, Vector2 screenPoint)
		{
			if(AllowDebug)
				Debug.LogFormat("ArrangementDragAndDropCtrl.CreateFlowerDraggable({0})", itemId);

			int index = 0;
			string path = m_flowerPathCatalog.GetPath(itemId, index);

			return CreateDraggable(itemId, BeldabexResources.BeldabexTag.Seed, path, screenPoint);
		}

		/// <summary>
		/// Spawns the flower at the target's DropPosition and seats it there. MoveToDropTarget
		/// throws if the target already holds an item.
		/// </summary>
		public void CreateFlowerDraggableOnDropTarget(string itemId, ArrangementDropTarget dropTarget)
		{
			CreateFlowerDraggable(itemId, dropTarget.DropPosition)
				.MoveToDropTarget(dropTarget);
		}

		public ArrangementDraggable CreateBaseDraggable(string itemId, ArrangementData.BaseVariantType baseVariant, Vector2 screenPoint)
		{
			if(AllowDebug)
				Debug.LogFormat("ArrangementDragAndDropCtrl.CreateBaseDraggable({0})", itemId);

			// The base variant picks which icon resource of the item is used. Flowers and gifts
			// always take index 0.
			int index = ArrangementBasePathCatalog.IconVariantToResourceIndex(baseVariant);
			string path = m_arrangementBasePathCatalog.GetPath(itemId, index);

			return CreateDraggable(itemId, BeldabexResources.BeldabexTag.DecorBase, path, screenPoint);
		}

		public ArrangementDraggable CreateGiftDraggable(string itemId, Vector2 screenPoint)
		{
			if(AllowDebug)
				Debug.LogFormat("ArrangementDragAndDropCtrl.CreateGiftDraggable({0})", itemId);

			int index = 0;
			string path = m_arrangementGiftPathCatalog.GetPath(itemId, index);

			return CreateDraggable(itemId, BeldabexResources.BeldabexTag.DecorGift, path, screenPoint);
		}

		private ArrangementDraggable CreateDraggable(string itemId, BeldabexResources.BeldabexTag itemTag, string resourcePath, Vector2 screenPoint)
		{
			Vector3 v3 = new Vector3(screenPoint.x, screenPoint.y, 0);
			ArrangementDraggable draggable = Instantiate(m_draggableArrangementItemPrefab, v3, Quaternion.identity, m_dragParent) as ArrangementDraggable;
			draggable.transform.localScale = Vector3.one;
			draggable.m_controller = this;
			draggable.DragParent = m_dragParent;
			draggable.ItemId = itemId;
			draggable.ItemTag = itemTag;
			draggable.SetQuantityEnabled(false);

			GameObject icon = ResourceManager.Inventory.CreateResourceAtPathParentedTo(resourcePath, draggable.IconParent);

			// If the load fails, the draggable is still returned without an icon, and the error is
			// logged only when AllowDebug is on.
			if(icon != null)
			{
				icon.transform.localScale = Vector3.one;
			}
			else if(AllowDebug)
			{
				Debug.LogError("Unable to create the draggable view from resource " + resourcePath);
			}

			if(OnArrangementDraggableCreated != null)
			{
				OnArrangementDraggableCreated(draggable);
			}

			return draggable;
		}

		/// <summary>
		/// With animate set, an ArrangementDraggable plays its out animation and then destroys
		/// itself. Any other draggable, or animate false, is destroyed at once. Nothing happens
		/// when there is no active draggable.
		/// </summary>
		public void DestroyDraggable(bool animate = false)
		{
			if(ActiveDraggable != null)
			{
				if(AllowDebug) Debug.Log("ArrangementDragAndDropCtrl.DestroyDraggable()");

				Draggable draggable = ActiveDraggable;

				// The target receives OnPickedUp and then OnDragExited, which for an
				// ArrangementDropTarget raise hover-enter and then hover-exit.
				if(draggable.ActiveDropTarget != null)
				{
					draggable.ActiveDropTarget.OnPickedUp(draggable);
					draggable.ActiveDropTarget.OnDragExited(draggable);
				}

				// Both references are cleared before removal, so the controller no longer points
				// at an object that is being destroyed or animated out.
				m_activeDropTarget = null;
				m_activeDraggable = null;

				if(animate && draggable is ArrangementDraggable)
					(draggable as ArrangementDraggable).AnimateOut();
				else
					Destroy(draggable.gameObject);
			}
		}

		private int getResourcePathIndex(BeldabexResources.BeldabexTag tag, string itemId)
		{
			switch(tag)
			{
				case BeldabexResources.BeldabexTag.DecorBase:
					ArrangementTypeEntry data = null;
					if (BeldabexResources.ArrangementTypeCatalog.TryGetValue(itemId, out data))
						return ArrangementBasePathCatalog.IconVariantToResourceIndex(data.BaseVariant);
					else
						return 0;
				case BeldabexResources.BeldabexTag.DecorGift:
					return 0;
				case BeldabexResources.BeldabexTag.Seed:
					return 0;
				default:
					return -1;
			}
		}
	}
}
