/*
 * Extends the map entity controller into an obstacle that one specific tool removes. Start finds
 * the removal tool's id from the obstacle's catalog entry, and a tap by the local player opens the
 * tool shop widget with that id. When a tool object with that id is dropped through
 * OnEditEntityOnce, it is stored and the cultivate event fires. CultivateObstacle then plays the
 * animation, and MapObstacleCultivated awards experience from the stored tool's score and raises
 * the removed event.
 */
using UnityEngine;

namespace Beldabex
{
    public class MapObstacleCtrl : MapEntityCtrl
    {
        public delegate void MapObstacle(MapObstacleCtrl obj);
        public event MapObstacleToolCollision MapObstacleCultivateEvent;
        public event MapObstacle MapObstacleRemovedEvent;

        public delegate void MapObstacleToolCollision(MapObstacleCtrl obstacle, DragAndDestroyCtrl tool);

        /// <summary>
        /// Stays null unless Start finds a MapObstacleEntry for the data's id.
        /// </summary>
        public string ToolRemovalID { get; protected set; }

        protected ToolShopWidgetCtrl m_toolShopWidget;

        [SerializeField] protected Animator m_animator;
        [Header("Sfx Players")]
		[SerializeField] private Alvotia.Audio.SfxPlayer			m_onTapSfx;

        [SerializeField] protected string m_cultivateObstacleAnimation = string.Empty;
        [SerializeField] protected string m_tappedObstacleAnimation = string.Empty;

        private DragAndDestroyCtrl m_tool;
        /// <summary>
        /// CultivateObstacle clears this flag, so the tool widget stops opening for an obstacle
        /// that is already being removed.
        /// </summary>
        private bool m_active = true;

        public ToolShopWidgetCtrl ToolShopWidget
        {
            get { return m_toolShopWidget; }
            set { m_toolShopWidget = value; }
        }

        protected override void Start()
        {
            base.Start();
            if (BeldabexResources.MapEntityCatalog.ContainsKey(Data.m_id))
            {
                MapObstacleEntry entry = BeldabexResources.MapEntityCatalog[Data.m_id] as MapObstacleEntry;
                if (entry != null)
                {
                    ToolRemovalID = ToolEntry.TagToString(entry.RemovalToolTag);
                }
            }
        }

        /// <summary>
        /// When the object is destroyed, raises the removed event and closes the widget for this
        /// transform. MapObstacleCultivated also raises this same event.
        /// </summary>
        protected override void OnDestroy()
        {
            if (MapObstacleRemovedEvent != null)
            {
                MapObstacleRemovedEvent(this);
            }

            if (m_toolShopWidget != null)
            {
                m_toolShopWidget.OnEntityDeselected(transform);
            }
        }

        public override void UpdateEntity(float deltaTime)
        {
            base.UpdateEntity(deltaTime);
        }

        protected override void OnTap(object sender, System.EventArgs e)
        {
            if (CheckForActiveTouches() >= 1)
            {
                return;
            }

            // The widget is offered before the base handler runs. The base handler starts editing
            // and plays the base tap sound, and then m_onTapSfx plays as well.
            DisplayFanWidget();
            base.OnTap(sender, e);

            if (m_onTapSfx != null)
            {
                m_onTapSfx.PlaySfx();
            }
        }

        protected override void OnPress(object sender, System.EventArgs e)
        {
            base.OnPress(sender, e);
        }

        protected override void OnLongPress(object sender, System.EventArgs e)
        {
            base.OnLongPress(sender, e);
        }

        protected override void OnDrag(object sender, System.EventArgs e)
        {
            base.OnDrag(sender, e);
        }

        protected override void OnRelease(object sender, System.EventArgs e)
        {
            base.OnRelease(sender, e);
        }

        public void OnSetWorldPos()
        {
            // Snaps the current transform position to the grid and stores it. Through
            // Data.WorldPosition this also raises the position event, so a subscribed controller
            // moves onto the snapped spot.
            RestingWorldPosition = Map.SnapToWorldGrid(transform.position);
        }

        public override void OnSelected()
        {
            base.OnSelected();
		}

        public override void OnDeselected()
        {
            // The base call ends any edit and fires DeselectedEvent before the widget is told to
            // close.
            base.OnDeselected();
            if (m_toolShopWidget != null)
            {
                m_toolShopWidget.OnEntityDeselected(transform);
            }
        }

        public override void OnEditEntityStarted()
        {
            IsEditingEntity = true;
            SetViewSelected(IsEditingEntity);
            FireEditEntityStartedEvent();
		}

        public override void OnEditEntityFinished()
        {
            IsEditingEntity = false;
            SetViewSelected(IsEditingEntity);
            FireEditEntityFinishedEvent();
		}

        public void CultivateObstacle()
        {
            // Starts the cultivate state by name. An animation event named
            // OnMapObstacleCultivated, raised on the handler's object, then leads to
            // MapObstacleCultivated.
            m_animator.Play(m_cultivateObstacleAnimation);
            m_active = false;
        }

        public void MapObstacleCultivated()
        {
            // A temporary marker at the obstacle's position is passed to the experience award and
            // destroyed after 10 seconds, apart from this obstacle's own lifetime.
            GameObject destroyObject = new GameObject("Destroy this!");
            destroyObject.transform.position = gameObject.transform.position;            
            Destroy(destroyObject, 10.0f);

            Player localPlayer = PlayerManager.Instance.LocalPlayer;
            // Requires m_tool, which only OnEditEntityOnce assigns. The tool's catalog score goes
            // through two economy conversions and is then rounded half away from zero, so 12.5
            // becomes 13.
            ToolEntry toolEntry = BeldabexResources.ToolCatalog[ m_tool.m_id];
            float xpPoints		= BeldabexResources.EconomyConverter.PointsToValue("tool_used_xp_ratio",toolEntry.Score);
            int amount			= (int)System.Math.Round(BeldabexResources.EconomyConverter.PointsToValue("xp", xpPoints), System.MidpointRounding.AwayFromZero);
            localPlayer.Experience.IncrementExperience(amount, destroyObject);

            if(MapObstacleRemovedEvent != null)
            {
                MapObstacleRemovedEvent(this);
            }
        }

        public override void OnEditEntityOnce(string itemID, GameObject triggeredBy)
        {
            base.OnEditEntityOnce(itemID, triggeredBy);

            DragAndDestroyCtrl dragAndDestroyCtrl = triggeredBy.GetComponent<DragAndDestroyCtrl>();
            // All three checks must pass: the dropped object has a DragAndDestroyCtrl, its id is
            // in the tool catalog, and that id equals ToolRemovalID. Any other tool is ignored and
            // no event is raised.
            if (dragAndDestroyCtrl != null && BeldabexResources.ToolCatalog.ContainsKey(dragAndDestroyCtrl.m_id) && dragAndDestroyCtrl.m_id == ToolRemovalID)
            {
                m_tool = dragAndDestroyCtrl;
                if (MapObstacleCultivateEvent != null)
                {
                    MapObstacleCultivateEvent(this, dragAndDestroyCtrl);
                }
                FireEntityChangedEvent();
            }
        }

        protected virtual void DisplayFanWidget()
        {
            if (IsLocalPlayer == false)
            {
                // Don't display the widgets if it isn't us
                return;
            }

            // Skipped while the widget is already showing or after cultivation has begun.
            // Otherwise the widget receives this obstacle's tool id before it opens on this
            // transform.
            if (m_toolShopWidget != null && m_active && m_toolShopWidget.IsShowing == false)
            {
                m_toolShopWidget.ToolID = ToolRemovalID;
                m_toolShopWidget.OnEntitySelected(transform);
            }
        }
    }
}
