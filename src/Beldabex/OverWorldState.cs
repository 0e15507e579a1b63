/*
 * Base for the over-world game states, giving each event a default response through the shared
 * OverWorldCtrl: focusing or unfocusing an entity and switching the controller to another state by
 * ID. Subclasses set their own ID and override only the events that differ, while the empty
 * handlers are hooks with no default effect. Most handlers do nothing when no controller was
 * found.
 */
namespace Beldabex
{
    using UnityEngine;

    public abstract class OverWorldState : WELRIVEX.State
    {
        /// <summary>
        /// Values are cast to int, compared with StateID and passed to SwitchState; counting from
        /// Initialize at 0, FreeRoam is 1 and Race is 7.
        /// </summary>
        public enum OverWorldStateID
        {
            Undefined = -1,
            Initialize,
            FreeRoam,
            EditMap,
            EditEntity,
            Shop,
            Pause,
            Cultivation,
            Race
        }

        [SerializeField]
        protected OverWorldCtrl m_controller;
        protected override void Init()
        {
            base.Init();

            // A serialized controller takes precedence; otherwise the one on the same object is
            // used.
            if(m_controller == null)
            {
                m_controller = GetComponent<OverWorldCtrl>();
            }
        }

        #region State implementation
        public override void UpdateState(float dt) { }

        // State is entered (this can only be hit when the state becomes active)
        public override void OnEnter() { }
        // State is exited (this can only be hit when the active state is changing)
        public override void OnExit() { }
        #endregion // State implementation

        #region OverWorld
        /// <summary>
        /// Disables entity touch and clears any focused entity, then falls back to FreeRoam unless
        /// that is already the current state.
        /// </summary>
        public virtual void OnWorldSelected(NavigationCtrl navCtrl)
        {
            if(m_controller != null)
            {
                if(m_controller.EntityInFocus != null)
                {
                    m_controller.DisableEntityTouch();
                    m_controller.FocusEntity(null);
                }

                if(m_controller.CurrentState.StateID != (int)OverWorldStateID.FreeRoam)
                {
                    m_controller.SwitchState((int)OverWorldStateID.FreeRoam);
                }
            }
        }

        public virtual void OnWorldDeselected(NavigationCtrl navCtrl)
        {
            // Unity's bool check on the controller also treats a destroyed controller as missing;
            // touch is restored and FreeRoam entered only when nothing is focused.
            if(m_controller && m_controller.EntityInFocus == null)
            {
                m_controller.EnableEntityTouch();
                m_controller.SwitchState((int)OverWorldStateID.FreeRoam);
            }
        }

        public virtual void OnMapEntityAdded(MapEntityCtrl entity) { }

        public virtual void OnMapEntityRemoved(MapEntityCtrl entity) { }

        /// <summary>
        /// Selecting only focuses the entity; the state is not switched here.
        /// </summary>
        public virtual void OnEntitySelected(MapEntityCtrl entity)
        {
            if(m_controller != null)
            {
                m_controller.FocusEntity(entity);
            }
        }

        public virtual void OnEntityDeselected(MapEntityCtrl entity)
        {
            // Only the currently focused entity counts, so deselecting any other entity does
            // nothing; a match is handled as selecting the world.
            if(m_controller != null &&
               m_controller.EntityInFocus != null && 
               entity == m_controller.EntityInFocus)
            {
                OnWorldSelected(m_controller.NavCtrl);
            }
        }

        /// <summary>
        /// Focus is set before the switch, so the entity is already focused when the new state is
        /// entered.
        /// </summary>
        public virtual void OnEditEntityStarted(MapEntityCtrl entity)
        {
            if(m_controller != null)
            {
                m_controller.FocusEntity(entity);
                PlanterCtrl isPlanter = entity as PlanterCtrl;
                MapObstacleCtrl isObstacle = entity as MapObstacleCtrl;
                // Planters and obstacles go to Cultivation, and any other entity goes to
                // EditEntity.
                if(isPlanter == null && isObstacle == null)
                {
                    m_controller.SwitchState((int)OverWorldStateID.EditEntity);
                }
                else 
                {
                    m_controller.SwitchState((int)OverWorldStateID.Cultivation);
                }
            }
        }
        public virtual void OnEditEntityFinished(MapEntityCtrl entity)
        {
            // While an entity is still focused, the current state is kept.
            if(m_controller != null && m_controller.EntityInFocus == null)
            {
                m_controller.SwitchState((int)OverWorldStateID.FreeRoam);
            }
        }

        /// <summary>
        /// Map editing also focuses the entity first, then always switches to EditMap.
        /// </summary>
        public virtual void OnEditMapStarted(MapEditableCtrl entity)
        {
            if(m_controller != null)
            {
                m_controller.FocusEntity(entity);
                m_controller.SwitchState((int)OverWorldStateID.EditMap);
            }
        }
        public virtual void OnEditMapFinished(MapEditableCtrl entity, bool didConfirm)
        {
            if(m_controller != null)
            {
                // With no focus, the state goes straight to FreeRoam; otherwise, deselecting the
                // focused entity clears focus and reaches FreeRoam through OnWorldSelected.
                if(m_controller.EntityInFocus == null)
                {
                    m_controller.SwitchState((int)OverWorldStateID.FreeRoam);
                }
                else 
                {
                    OnEntityDeselected(m_controller.EntityInFocus);
                }
            }
        }

        public virtual void OnEditableDropped(MapEditableCtrl entity) { }

        public virtual void OnPurchaseEntity(MapEditableCtrl entity) { }

        public virtual void OnPurchaseEntityCanceled(MapEditableCtrl entity) { }

        public virtual void OnStoreEntity(MapEditableCtrl entity) { }

        /// <summary>
        /// Opening or showing the shop both switch to Shop, and the switch is skipped when Shop is
        /// already current.
        /// </summary>
        public virtual void OnShopOpened(ShopCtrl shop, SubshopCtrl subshop, bool wasForced)
        {
            if(m_controller != null && m_controller.CurrentState.StateID != (int)OverWorldStateID.Shop)
            {
                m_controller.SwitchState((int)OverWorldStateID.Shop);
            }
        }

        public virtual void OnShopClosed(ShopCtrl shop, bool wasForced) { }

        public virtual void OnShopShown(ShopCtrl shop)
        {
            if(m_controller != null && m_controller.CurrentState.StateID != (int)OverWorldStateID.Shop)
            {
                m_controller.SwitchState((int)OverWorldStateID.Shop);
            }
        }

        public virtual void OnShopHidden(ShopCtrl shop) { }

        public virtual void OnShopObjectEnteredMap(WELRIVEX.CatalogEntry entry, SubshopCtrl ctrl, ShopCtrl shop) { }

        public virtual void OnFlowerPlantEvent(DragAndDestroyCtrl flower, PlanterCtrl planter) { }
        public virtual void OnHarvestFlowersEvent(DragAndDestroyCtrl tool, PlanterCtrl planter) { }
        public virtual void OnMapObstacleCultivateEvent(MapObstacleCtrl obstacle, DragAndDestroyCtrl tool) { }

        public virtual void OnDialogShownEvent(Alvotia.IDialog dialog) { }
        #endregion // OverWorld
    }
}
