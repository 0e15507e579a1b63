/*
 * Shop state of the over world: entering it clears focus, and items dragged out of the shop become
 * map objects according to their catalog tag. Flowers and tools become drag controls and switch
 * the controller to Cultivation, while other entries become map entities in purchase mode.
 * Selecting an entity hides the shop, and finishing an entity edit shows it again.
 */
namespace Beldabex
{
    using UnityEngine;
    using Alvotia;

    public class ShopState : OverWorldState
    {
        /// <summary>
        /// Any tag other than these two is handled as a cultivation item in OnShopObjectEnteredMap.
        /// </summary>
        private const int FlowerItemTag = 5;
        private const int ToolItemTag = 7;

        [SerializeField]
        private GameObject m_overworldFlowerUICtrl;

        [SerializeField]
        private GameObject m_toolCtrl;

        private WELRIVEX.CatalogEntry m_queuedEntry;

        protected override void SetStateID()
        {
            StateID = (int)OverWorldStateID.Shop;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            if(m_controller != null)
            {
                m_controller.FocusEntity(null);
            }
        }

        #region OverWorld
        /// <summary>
        /// Replaces the base behaviour, so no state switch happens here; the shop is simply shown
        /// again.
        /// </summary>
        public override void OnEditEntityFinished(MapEntityCtrl entity)
        {
            m_controller.ToggleShopVisibility(true);
        }

        public override void OnEntitySelected(MapEntityCtrl entity)
        {
            // The shop is hidden before the base call focuses the entity.
            m_controller.ToggleShopVisibility(false);
            base.OnEntitySelected(entity);
        }

        public override void OnShopObjectEnteredMap(WELRIVEX.CatalogEntry entry, SubshopCtrl ctrl, ShopCtrl shop)
        {
            switch(entry.Tag)
            {
                case FlowerItemTag:
                    HandleFlowerItem(entry);
                    break;
                case ToolItemTag:
                    HandleTool(entry);
                    break;
                default:
                    HandleCultivationItem(entry);
                    break;
            }
        }

        public override void OnShopClosed(ShopCtrl shop, bool wasForced)
        {
            // A forced close keeps the current focus, and only an unforced close clears it.
            if(m_controller != null && !wasForced)
            {
                m_controller.FocusEntity(null);
            }
        }
        #endregion // OverWorld

        #region Shop Items
        protected void HandleCultivationItem(WELRIVEX.CatalogEntry entry)
        {
            CreateMapEditableItem(entry);
        }

        protected MapEditableCtrl CreateMapEditableItem(WELRIVEX.CatalogEntry entry)
        {
            MapEditableCtrl editable = null;
            if(m_controller.MapCtrl != null)
            {
                // The direct cast requires entry to be a MapEntityEntry, so the null check below
                // only catches a null entry.
                MapEntityEntry mapEntry = (MapEntityEntry)entry;
                if(mapEntry != null)
                {
                    editable = m_controller.MapCtrl.CreateMapEntity(mapEntry) as MapEditableCtrl;
                    if(editable != null)
                    {
                        // Marked as purchasing before map editing starts, so the edit begins as a
                        // purchase.
                        editable.IsPurchasing = true;
                        editable.OnEditMapStarted();
                    }
                }
            }
            return editable;
        }

        protected void HandleFlowerItem(WELRIVEX.CatalogEntry entry)
        {
            CreateFlowerItem(entry);
        }

        protected DragAndDestroyCtrl CreateFlowerItem(WELRIVEX.CatalogEntry entry)
        {
            GameObject flowerUI = null;
            // With no MapCtrl, nothing is spawned, null is returned and the state stays Shop; the
            // same holds for tools below.
            if(m_controller.MapCtrl != null)
            {
                m_queuedEntry = entry;
                // The flower UI is created under the map, then reparented below onto the drag
                // control's canvas.
                flowerUI = FlowerFactory.Instance.CreateUICtrl(entry.ID, m_controller.MapCtrl.transform);

                DragAndDestroyCtrl dragCtrl = Instantiate(m_overworldFlowerUICtrl).GetComponent<DragAndDestroyCtrl>();
                // Starts at the mouse position in world space, after which the drag control tracks
                // the first touch each frame.
                dragCtrl.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                dragCtrl.ItemTag = DragAndDestroyCtrl.Tag.Flower;
                flowerUI.transform.SetParent(dragCtrl.m_canvas.transform);
                dragCtrl.m_id = entry.ID;
                dragCtrl.transform.localScale = Vector3.one * 0.01f;

                ToolTip toolTip = ToolTipManager.Instance.ActiveTip;
                if(toolTip != null)
                {
                    // An active tooltip is attached to the drag control and shown; if none is
                    // active, this step is skipped.
                    toolTip.Configure(dragCtrl.transform as RectTransform, null, false);
                    toolTip.Show();
                }

                m_controller.SwitchState((int)OverWorldStateID.Cultivation);
                return flowerUI.GetComponent<DragAndDestroyCtrl>();
            }
            return null;
        }

        protected void HandleTool(WELRIVEX.CatalogEntry entry)
        {
            CreateTool(entry);
        }

        protected DragAndDestroyCtrl CreateTool(WELRIVEX.CatalogEntry entry)
        {
            GameObject tool = null;
            if(m_controller.MapCtrl != null)
            {
                m_queuedEntry = entry;

                DragAndDestroyCtrl dragCtrl = Instantiate(m_toolCtrl).GetComponent<DragAndDestroyCtrl>();
                dragCtrl.m_id = entry.ID;

                // The tool is built under the drag control's canvas and centred on it with a zero
                // local position.
                tool = ToolFactory.Instance.CreateTool(entry.ID).ParentedTo(dragCtrl.m_canvas.transform).GetConstructedEntity();
                tool.transform.localPosition = Vector3.zero;

                // As with flowers, a created tool moves the controller to Cultivation.
                m_controller.SwitchState((int)OverWorldStateID.Cultivation);
                return dragCtrl;
            }
            return null;
        }
        #endregion // Shop Items
    }
}
