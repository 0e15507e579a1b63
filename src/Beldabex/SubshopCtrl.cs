/*
 * Provides the base for shop panels that feed an infinite scroller. Start hooks drag-and-drop
 * events, Activate and Deactivate show and hide the panel and raise OnActivate and OnDeactivate,
 * and the drag handlers lock and unlock scrolling. IsLoaded makes the first activation, or the
 * first after UnloadShop, reset the scroll position; later activations keep it.
 */
using System;
using Alvotia;
using Alvotia.UserInterface;
using UnityEngine;
using WELRIVEX;

namespace Beldabex {
	public abstract class SubshopCtrl : DataSource {

		public event Action<SubshopCtrl, CatalogEntry> ItemSelectedEvent;
		public event Action<SubshopCtrl> OnActivate;
		public event Action<SubshopCtrl> OnDeactivate;
		public bool m_allowDebug = false;
		public string Title;

		[SerializeField]
		protected ScrollToContent m_scrollToContent;
		[SerializeField]
		protected SubshopView m_subshopView;
		[SerializeField]
		protected SpriteSubstituter m_icon;
		[SerializeField]
		protected ShopCtrl.ShopType m_type = ShopCtrl.ShopType.Undefined;
		[SerializeField]
		protected DragAndDropCtrl m_dragAndDropCtrl;

		public ScrollToContent ScrollToContent { get { return m_scrollToContent; } }
		public SubshopView View { get { return m_subshopView; } }

		public ShopCtrl.ShopType Type { get {return m_type;}}
		public SpriteSubstituter Icon {get { return m_icon; }}

		public bool IsLoaded { get; protected set; }

		/// <summary>
		/// m_allowDebug stays true only when it was set and the build is a debug build.
		/// </summary>
		public virtual void Start() {
			//debug activation
			m_allowDebug = Debug.isDebugBuild && m_allowDebug;

			if(m_dragAndDropCtrl != null) {
				// Subscribed once per Start; dragging out of a cell turns the scroll rect off
				// until the next Activate turns it back on.
				m_dragAndDropCtrl.DropTargetExitedEvent += OnCellExited;
				m_dragAndDropCtrl.DraggableDroppedEvent += OnItemDropped;
				m_dragAndDropCtrl.DraggablePickedUpEvent += OnItemPickedUp;
			}
		}

		/// <summary>
		/// Everything, including the OnActivate event, is skipped when no view is assigned.
		/// </summary>
		public virtual void Activate() {
			if(m_subshopView != null) {
				m_subshopView.Show();
				m_subshopView.Scroller.m_scrollRect.enabled = true;

				if(!IsLoaded) {
					m_subshopView.Scroller.ResetView();
				}

				IsLoaded = true;
				// Fire activation event.
				if(OnActivate != null) {
					OnActivate(this);
				}
			}
		}

		public virtual void Deactivate() {
			if(m_subshopView != null) {
				m_subshopView.Hide();

				// Fire deactivation event.
				if(OnDeactivate != null) {
					OnDeactivate(this);
				}
			}
		}

		public virtual void UnloadShop() {
			if(m_subshopView != null) {
				m_subshopView.Scroller.ClearView();
			}

			IsLoaded = false;
		}

		/// <summary>
		/// Stops vertical scrolling while an item is held, so the drag does not scroll the list;
		/// OnItemDropped turns it back on.
		/// </summary>
		protected virtual void OnItemPickedUp(Draggable draggable, DropTarget dropTarget) {
			m_subshopView.Scroller.m_scrollRect.vertical = false;
		}

		protected virtual void OnCellExited(Draggable draggable, DropTarget dropTarget) {
			m_subshopView.Scroller.m_scrollRect.enabled = false;
		}

		protected virtual void OnItemDropped(Draggable draggable, DropTarget dropTarget) {
			m_subshopView.Scroller.m_scrollRect.vertical = true;
		}

		/// <summary>
		/// Raises ItemSelectedEvent with this shop and the entry when anyone is subscribed;
		/// subclasses call it when a flower is dragged out.
		/// </summary>
		protected void FireItemSelectedEvent(CatalogEntry entry) {
			if(ItemSelectedEvent != null) {
				ItemSelectedEvent(this, entry);
			}
		}

		public abstract CatalogEntry GetDataForCell(int cellIndex);


        public virtual void OnShopClosed()
        {
        }

        public virtual void OnShopOpened()
        {
        }

        public virtual void ProceedWithPurchaseAttempt(ShopItemView view)
        {
        }
	}
}
