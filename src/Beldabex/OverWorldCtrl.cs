/*
 * Runs the overworld as a state machine over OverWorldState and routes events from its
 * collaborators to whichever state is current. Awake hooks the map and navigation controllers,
 * Start hooks the dialog manager and then polls each frame for a ShopCtrl to hook, and
 * SubscribeToEntity hooks each map entity as MapCtrl reports it added. Nearly every handler only
 * forwards to CurrentState when one is set, so events arriving with no current state are dropped.
 * It also tracks the focused entity, turns touch input on the camera layer off and on, and raises
 * OverworldStateChangedEvent after each switch.
 */
using Alvotia;
using Alvotia.EntityManagement;
using WELRIVEX;
using System.Collections;
using TouchScript;
using TouchScript.Layers;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;

namespace Beldabex
{
	public class OverWorldCtrl : StateMachine<OverWorldState>
	{
		/// <summary>
		/// Signature of OverworldStateChangedEvent; it receives the id of the state just switched
		/// to.
		/// </summary>
		public delegate void OverworldStateInfo (OverWorldState.OverWorldStateID stateID);
		public event OverworldStateInfo OverworldStateChangedEvent;

		public MapCtrl MapCtrl { get { return m_mapCtrl; } }
		public NavigationCtrl NavCtrl { get { return m_navCtrl; } }
		public MapEntityCtrl EntityInFocus { get { return m_entityInFocus; } }
		public ShopCtrl Shop { get { return m_shopCtrl; } }

		[SerializeField]
		protected MapCtrl m_mapCtrl;
		[SerializeField]
		protected NavigationCtrl m_navCtrl;
		[SerializeField]
		protected MapEntityCtrl m_entityInFocus;
		public RectTransform m_canvas;

		/// <summary>
		/// Not serialized: DelayStart finds it at runtime, so it is null until that search succeeds
		/// and ToggleShopVisibility does nothing before then.
		/// </summary>
		protected ShopCtrl m_shopCtrl;

		protected virtual void Awake ()
		{
			// The null checks let the controller run without a map or navigation controller; their
			// events then never reach the states.
			if (m_mapCtrl != null)
			{
				m_mapCtrl.EntityAddedEvent += OnMapEntityAdded;
				m_mapCtrl.EntityRemovedEvent += OnMapEntityRemoved;
			}
			if (m_navCtrl != null)
			{
				m_navCtrl.NavigationStartedEvent += OnWorldSelected;
				m_navCtrl.NavigationFinishedEvent += OnWorldDeselected;
			}
		}

		protected override void Start ()
		{
			base.Start ();

			if (DialogManager.Instance != null)
			{
				DialogManager.Instance.DialogShownEvent += OnDialogShownEvent;
			}

			// The shop may not be in the scene yet when Start runs, so the lookup continues in a
			// coroutine.
			StartCoroutine (DelayStart ());
		}

		private IEnumerator DelayStart ()
		{
			// Searches the scene with FindObjectOfType once per frame until a ShopCtrl appears,
			// then subscribes to its events a single time and ends.
			while (m_shopCtrl == null)
			{
				m_shopCtrl = FindObjectOfType<ShopCtrl> ();

				if (m_shopCtrl != null)
				{
					// ShopExitedEvent is routed to OnShopObjectEnteredMap, which hands the catalog
					// entry, subshop and shop to the current state.
					m_shopCtrl.ShopExitedEvent += OnShopObjectEnteredMap;
					m_shopCtrl.ShopOpenedEvent += OnShopOpened;
					m_shopCtrl.ShopClosedEvent += OnShopClosed;
					m_shopCtrl.ShopHiddenEvent += OnShopHidden;
					m_shopCtrl.ShopShownEvent += OnShopShown;
				}
				else
				{
					yield return null;
				}
			}
		}

		private void OnMapEntityAdded (Alvotia.EntityManagement.Entity entity)
		{
			var mapEntity = entity as MapEntityCtrl;

			// Entities that are not MapEntityCtrl are ignored; a map entity is hooked before the
			// state hears of it, so events it raises during the state's handler are already
			// routed.
			if (mapEntity != null)
			{
				SubscribeToEntity (mapEntity);
			
				if (CurrentState != null)
				{
					CurrentState.OnMapEntityAdded (mapEntity);
				}
			}
		}

		private void OnMapEntityRemoved (Alvotia.EntityManagement.Entity entity)
		{
			MapEntityCtrl mapEntity = entity as MapEntityCtrl;

			if (mapEntity != null)
			{
				// Unhooked before the state is told, so the removed entity's events stop reaching
				// any state.
				UnsubscribeFromEntity (mapEntity);

				if (CurrentState != null)
				{
					CurrentState.OnMapEntityRemoved (mapEntity);
				}
			}
		}

		protected void OnWorldSelected(NavigationCtrl navCtrl)
		{
			if (CurrentState != null)
			{
				CurrentState.OnWorldSelected (navCtrl);
			}
		}

		protected void OnWorldDeselected(NavigationCtrl navCtrl)
		{
			if (CurrentState != null)
			{
				CurrentState.OnWorldDeselected (navCtrl);
			}
		}

		private void OnEntitySelected(MapEntityCtrl entity)
		{
			if (CurrentState != null)
			{
				CurrentState.OnEntitySelected (entity);
			}
		}

		private void OnEntityDeselected(MapEntityCtrl entity)
		{
			if (CurrentState != null)
			{
				CurrentState.OnEntityDeselected (entity);
			}
		}

		private void OnEditEntityStarted(MapEntityCtrl entity)
		{
			if (CurrentState != null)
			{
				CurrentState.OnEditEntityStarted (entity);
			}

			// After the state reacts, navigation focuses on the entity being edited, passing true
			// to FocusOnEntity.
			if (entity != null)
			{
				NavCtrl.FocusOnEntity (entity, true);
			}
		}

		private void OnEditEntityFinished(MapEntityCtrl entity)
		{
			if (CurrentState != null)
			{
				CurrentState.OnEditEntityFinished (entity);
			}
		}

		private void OnEditMapStarted(MapEditableCtrl entity)
		{
			if (CurrentState != null)
			{
				CurrentState.OnEditMapStarted (entity);
			}

			if (entity != null)
			{
				NavCtrl.FocusOnEntity (entity, true);
			}
		}

		private void OnEditMapFinished(MapEditableCtrl entity, bool didConfirm)
		{
			if (CurrentState != null)
			{
				CurrentState.OnEditMapFinished (entity, didConfirm);
			}
		}

		private void OnPurchaseEntityCanceled(MapEditableCtrl entity)
		{
			if(CurrentState != null)
			{
				CurrentState.OnPurchaseEntityCanceled(entity);
			}
		}

		private void OnPurchaseEntity(MapEditableCtrl entity)
		{
			if (CurrentState != null)
			{
				CurrentState.OnPurchaseEntity (entity);
			}
		}

		private void OnStoreEntity(MapEditableCtrl entity)
		{
			if (CurrentState != null)
			{
				CurrentState.OnStoreEntity (entity);
			}
		}

		private void OnEditableDropped(MapEditableCtrl entity)
		{
			if (CurrentState != null)
			{
				CurrentState.OnEditableDropped(entity);
			}
		}

		private void OnShopOpened(ShopCtrl shop, SubshopCtrl subshop, bool wasForced)
		{
			if (CurrentState != null)
			{
				CurrentState.OnShopOpened (shop, subshop, wasForced);
			}
		}

		private void OnShopClosed(ShopCtrl shop, bool wasForced)
		{
			if (CurrentState != null)
			{
				CurrentState.OnShopClosed (shop, wasForced);
			}
		}

		private void OnShopShown(ShopCtrl shop)
		{
			if (CurrentState != null)
			{
				CurrentState.OnShopShown (shop);
			}
		}

		private void OnShopHidden(ShopCtrl shop)
		{
			if (CurrentState != null)
			{
				CurrentState.OnShopHidden (shop);
			}
		}

		private void OnShopObjectEnteredMap(CatalogEntry entry, SubshopCtrl ctrl, ShopCtrl shop)
		{
			if (CurrentState != null)
			{
				CurrentState.OnShopObjectEnteredMap (entry, ctrl, shop);
			}
		}

		private void OnShopObjectExitedMap(CatalogEntry entry, ShopCtrl shop)
		{

		}

		/// <summary>
		/// SubscribeToEntity binds this to each planter's FlowerPlantEvent; it can also be called
		/// directly to send a plant action to the current state.
		/// </summary>
		public void FireFlowerPlantEvent(DragAndDestroyCtrl flower, PlanterCtrl planter )
		{
		    if(CurrentState != null )
		    {
		        CurrentState.OnFlowerPlantEvent(flower, planter);
		    }
		}

		public void FireHarvestFlowersEvent(DragAndDestroyCtrl tool, PlanterCtrl planter)
		{
			if (CurrentState != null)
			{
				CurrentState.OnHarvestFlowersEvent(tool, planter);
			}
		}

		public void FireMapObstacleCultivateEvent(MapObstacleCtrl obstacle, DragAndDestroyCtrl tool)
		{
			if(CurrentState != null)
			{
				CurrentState.OnMapObstacleCultivateEvent(obstacle, tool);
			}
		}

		public virtual void OnDialogShownEvent(IDialog dialog)
		{
			if (CurrentState != null)
			{
				CurrentState.OnDialogShownEvent (dialog);
			}
		}

		/// <summary>
		/// Attaches handlers by type: every MapEntityCtrl gets selection and edit handlers, a
		/// MapEditableCtrl adds map edit, purchase, store and drop, a PlanterCtrl among those adds
		/// plant and harvest, and a MapObstacleCtrl adds cultivate. Calling it twice for one entity
		/// adds each handler twice, so each state callback would then run twice per event.
		/// </summary>
		public void SubscribeToEntity(Entity entity)
		{
			if (entity != null)
			{
				MapEntityCtrl mapEntity = entity as MapEntityCtrl;

				if (mapEntity != null)
				{
					mapEntity.SelectedEvent += OnEntitySelected;
					mapEntity.DeselectedEvent += OnEntityDeselected;
					mapEntity.EditEntityStartedEvent += OnEditEntityStarted;
					mapEntity.EditEntityFinishedEvent += OnEditEntityFinished;

					MapEditableCtrl editable = entity as MapEditableCtrl;
					if (editable != null)
					{
						editable.EditMapStartedEvent += OnEditMapStarted;
						editable.EditMapFinishedEvent += OnEditMapFinished;
						editable.PurchaseEntityCanceledEvent += OnPurchaseEntityCanceled;
						editable.PurchaseEntityEvent += OnPurchaseEntity;
						editable.StoreEntityEvent += OnStoreEntity;
						editable.EditableDroppedEvent += OnEditableDropped;

						PlanterCtrl planter = mapEntity as PlanterCtrl;

						if (planter != null)
						{
						    planter.FlowerPlantEvent += FireFlowerPlantEvent;
						    planter.HarvestFlowersEvent += FireHarvestFlowersEvent;
						}
					}

					MapObstacleCtrl obstacle = mapEntity as MapObstacleCtrl;

					if(obstacle != null)
					{
						obstacle.MapObstacleCultivateEvent += FireMapObstacleCultivateEvent;
					}
				}
			}
		}

		/// <summary>
		/// Detaches handlers from the entity's events, testing its type with as-casts; a null or
		/// non-map entity does nothing.
		/// </summary>
		public void UnsubscribeFromEntity(Entity entity)
		{
			if (entity != null)
			{
				MapEntityCtrl mapEntity = entity as MapEntityCtrl;

				if (mapEntity != null)
				{
					mapEntity.SelectedEvent -= OnEntitySelected;
					mapEntity.DeselectedEvent -= OnEntityDeselected;
					mapEntity.EditEntityStartedEvent -= OnEditEntityStarted;
					mapEntity.EditEntityFinishedEvent -= OnEditEntityFinished;

					MapEditableCtrl editable = entity as MapEditableCtrl;
					if (editable != null)
					{
						editable.EditMapStartedEvent -= OnEditMapStarted;
						editable.EditMapFinishedEvent -= OnEditMapFinished;
						editable.PurchaseEntityCanceledEvent -= OnPurchaseEntityCanceled;
						editable.PurchaseEntityEvent -= OnPurchaseEntity;
						editable.StoreEntityEvent -= OnStoreEntity;
						editable.EditableDroppedEvent -= OnEditableDropped;

						PlanterCtrl planter = mapEntity as PlanterCtrl;

						if (planter != null)
						{
						    planter.FlowerPlantEvent -= FireFlowerPlantEvent;
						    planter.HarvestFlowersEvent -= FireHarvestFlowersEvent;
						}

						MapObstacleCtrl obstacle = mapEntity as MapObstacleCtrl;

						if (obstacle != null)
						{
							obstacle.MapObstacleCultivateEvent -= FireMapObstacleCultivateEvent;
						}
					}
				}
			}
		}

		/// <summary>
		/// Stores the new focus first, then deselects the previous entity unless it is the same
		/// one; passing null clears focus and deselects the old entity.
		/// </summary>
		public void FocusEntity (MapEntityCtrl entity)
		{
			var prevEntityInFocus = m_entityInFocus;
			m_entityInFocus = entity;

			if (prevEntityInFocus != null && prevEntityInFocus != m_entityInFocus)
			{
				prevEntityInFocus.OnDeselected ();
			}
		}

		public void DisableEntityTouch ()
		{
			var touchManager = TouchManager.Instance;
			// Needs m_navCtrl and its camera to be set, since neither is null-checked here.
			var cameraLayer = m_navCtrl.Camera.GetComponent<CameraLayer2D> ();

			if (cameraLayer != null && cameraLayer.enabled)
			{
				// Acts only when the camera is not navigating or more than one finger is down, as
				// in a pinch; it then disables the layer so new touches skip it and cancels each
				// active touch.
				if (!NavCtrl.IsNavigating || touchManager.NumberOfTouches > 1)
				{
					// prevent touches from reaching that layer
					cameraLayer.enabled = false;

					// cancel the touches on the layer
					foreach (var touch in touchManager.ActiveTouches)
					{
						if (m_allowDebug)
						{
							Debug.Log("Cancelling Touches");
						}

						touchManager.CancelTouch (touch.Id, true);
					}
				}
			}
		}

		public void EnableEntityTouch ()
		{
			var cameraLayer = m_navCtrl.Camera.GetComponent<CameraLayer2D> ();

			// Only re-enables a disabled layer; a camera without CameraLayer2D is left alone.
			if (cameraLayer != null && !cameraLayer.enabled)
			{
				// allow touches to reach that layer
				cameraLayer.enabled = true;
			}
		}

		public void ToggleShopVisibility (bool doShow)
		{
			if (m_shopCtrl != null)
			{
				// Showing forces the shop open whatever its state, while hiding closes it only if
				// it is visible, passing false to ForceClose.
				if (doShow)
				{
					m_shopCtrl.ForceOpen ();
				}
				else
				{
					if (m_shopCtrl.IsVisible)
					{
						m_shopCtrl.ForceClose (false);
					}
				}
			}
		}

		public override void SwitchState (int stateID)
		{
			base.SwitchState (stateID);

			// Fires after the base switch, so listeners see the new state already current; the int
			// id is cast to OverWorldStateID.
			if (OverworldStateChangedEvent != null) {
				OverworldStateChangedEvent ((OverWorldState.OverWorldStateID)stateID);
			}
		}

		protected virtual void OnDestroy()
		{
			// Removes the handler added in Start so the dialog manager singleton keeps no
			// reference to a destroyed controller.
			if (DialogManager.Instance != null)
			{
				DialogManager.Instance.DialogShownEvent -= OnDialogShownEvent;
			}
		}
	}
}
