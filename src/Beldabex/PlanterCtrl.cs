/*
 * Runs a planter on the map: it plants a flower, tracks its growth, lets the local player spend
 * gems to finish growing at once, and harvests the bloomed flower. PlanterData holds the saved
 * state and OverworldFlwrCtrl shows the flower, and every write to the flower id, start date or
 * growth time goes to both. Taps and long presses lead to OnEntityEdit. It shows a growth widget
 * while a flower is still growing, the seed shop for an empty planter, or the tool shop once the
 * flower has bloomed. Items dragged onto the planter are passed to listeners through
 * FlowerPlantEvent and HarvestFlowersEvent. Start replants any saved flower without raising the
 * planted event, so Awake's casts must have run first.
 */
namespace Beldabex
{
    using Alvotia;
    using Alvotia.Audio;
    using Alvotia.EventDispatcher;
    using Alvotia.RestfulService;
    using Alvotia.Store;
    using System;
    using System.Runtime.CompilerServices;
    using TMPro;
    using TouchScript.Gestures;
    using UnityEngine;

    public class PlanterCtrl : MapEditableCtrl
    {
        /// <summary>
        /// Harvest sounds; HarvestFlower plays every entry that is not null.
        /// </summary>
        [SerializeField]
        private SfxPlayer[] m_cultivateSfx;
        [SerializeField]
        private SfxPlayer m_plantingSfx;
        [Header("Planter Ctrl"), SerializeField]
        private UnityEngine.Transform m_growthWidgetRoot;
        [SerializeField]
        private GrowthWidgetView m_growthWidgetPrototype;
        [SerializeField]
        private UnityEngine.Transform m_clusterAnchor;
        /// <summary>
        /// Starts as the particle prefab. After the first speed-up it holds the spawned instance,
        /// which m_particlesActive records, and later speed-ups reuse that instance.
        /// </summary>
        [SerializeField]
        private UnityEngine.GameObject m_particles;
        [SerializeField]
        private OverworldFlwrCtrl m_flwrCtrl;
        private const string k_shears = "shears";
        private const string m_confirmFilePath = "Prefabs/Beldabex/UserInterface/Generic/ConfirmationDoubleTap";
        private bool m_purchase;
        private bool m_particlesActive;
        private PlanterView m_planterView;
        private PlanterData m_planterData;
        /// <summary>
        /// Cached main camera, looked up lazily in LateUpdate.
        /// </summary>
        private UnityEngine.Camera cam;

        public event HarvestFlowersCollision HarvestFlowersEvent;

        public event PlantFlowerCollision FlowerPlantEvent;

        protected override void Awake()
        {
            base.Awake();
            // The `as` casts give null if the base view or data is of another type; of the code
            // here, only Start checks the data for null.
            this.m_planterView = base.m_editableView as PlanterView;
            this.m_planterData = base.m_data as PlanterData;
        }

        /// <summary>
        /// Does nothing when there is no widget, so every close path can call it. The handler is
        /// removed before the widget is destroyed, so a destroyed widget has no route back into
        /// this planter.
        /// </summary>
        public void DestroyGrowthWidget()
        {
            if (this.GrowthWidget != null)
            {
                this.GrowthWidget.Controller = null;
                this.GrowthWidget.OptionSelectedEvent -= new Action<GrowthWidgetView.Option>(this.OnWidgetOptionSelected);
                UnityEngine.Object.Destroy(this.GrowthWidget.gameObject);
                this.GrowthWidget = null;
            }
        }

        /// <summary>
        /// Picks the shop for the planter's state. With no flower it shows the seed shop, tinted
        /// with this planter's catalogue colour, and hides the tool shop. With a bloomed flower it
        /// shows the tool shop, but only if the player owns shears; without them it deselects the
        /// planter, then hides the seed shop. While a flower is still growing it does nothing.
        /// </summary>
        protected void DisplayFanWidget()
        {
            if (string.IsNullOrEmpty(this.m_flwrCtrl.FlowerID))
            {
                if ((this.m_seedShopWidget != null) && !this.m_seedShopWidget.IsShowing)
                {
                    PlanterEntry entry = BeldabexResources.MapEntityCatalog[this.m_planterData.m_id] as PlanterEntry;
                    this.m_seedShopWidget.Colour = entry.Colour;
                    this.m_seedShopWidget.OnEntitySelected(base.transform);
                }
                if (this.m_toolShopWidget != null)
                {
                    this.m_toolShopWidget.OnEntityDeselected(base.transform);
                }
            }
            else if (this.m_flwrCtrl.HasBloomed)
            {
                if ((this.m_toolShopWidget != null) && !this.m_toolShopWidget.IsShowing)
                {
                    Player localPlayer = PlayerManager.Instance.LocalPlayer;
                    // The literal matches k_shears; OnEditEntityOnce compares a dragged tool's id
                    // against the same string.
                    if (localPlayer.Greenhouse.Contains("shears"))
                    {
                        this.m_toolShopWidget.ToolID = ToolEntry.TagToString(0);
                        this.m_toolShopWidget.OnEntitySelected(base.transform);
                    }
                    else
                    {
                        this.OnDeselected();
                    }
                }
                if ((this.m_seedShopWidget != null) && this.m_seedShopWidget.IsShowing)
                {
                    this.m_seedShopWidget.OnEntityDeselected(base.transform);
                    return;
                }
            }
        }

        /// <summary>
        /// Runs only when no widget exists and both the prototype and root are assigned. The
        /// widget's name is looked up in FlowerCatalogue by FlowerID, so a flower must already be
        /// planted.
        /// </summary>
        private void CreateGrowthWidget()
        {
            if (((this.GrowthWidget == null) && (this.m_growthWidgetPrototype != null)) && (this.m_growthWidgetRoot != null))
            {
                this.GrowthWidget = UnityEngine.Object.Instantiate<GrowthWidgetView>(this.m_growthWidgetPrototype);
                this.GrowthWidget.Controller = base.gameObject;
                if (this.GrowthWidget != null)
                {
                    this.GrowthWidget.OptionSelectedEvent += new Action<GrowthWidgetView.Option>(this.OnWidgetOptionSelected);
                    this.GrowthWidget.DisplayEditCountdown(true);
                    this.GrowthWidget.m_name.text = BeldabexResources.FlowerCatalogue[this.FlowerID].Name;
                    this.GrowthWidget.m_startDate = this.m_planterData.m_startDate;
                    this.GrowthWidget.m_growthTime = this.m_flwrCtrl.GrowthTime;
                    // The widget is parented to the global canvas instead of the planter, so
                    // LateUpdate has to keep moving it over m_growthWidgetRoot.
                    GlobalWidgetPositionSystem.Instance.AddToCanvas(this.GrowthWidget.transform);
                    this.ToggleGrowthWidget(true);
                }
            }
        }

        public void HarvestFlower()
        {
            // The id is kept before the data is cleared, so the harvested event still names the
            // flower that was removed.
            string flowerID = this.m_planterData.m_flowerID;
            this.m_planterData.m_flowerID = string.Empty;
            this.m_flwrCtrl.OnFlowerAction(OverworldFlwrCtrl.Action.Harvest);
            EventDispatcher.PushEvent("Cultivation_OnFlowerHarvested", flowerID, new object[0]);
            for (int i = 0; i < this.m_cultivateSfx.Length; i++)
            {
                if (this.m_cultivateSfx[i] != null)
                {
                    this.m_cultivateSfx[i].PlaySfx();
                }
            }
        }

        protected virtual void LateUpdate()
        {
            if (this.GrowthWidget != null)
            {
                if (this.cam == null)
                {
                    this.cam = Camera.main;
                }
                // Projects the world anchor to screen space each frame. Z is zeroed because
                // WorldToScreenPoint puts the camera depth there, and that depth is not wanted for
                // the UI position.
                Vector3 position = this.cam.WorldToScreenPoint(this.m_growthWidgetRoot.position);
                position.z = 0f;
                this.GrowthWidget.transform.position = position;
            }
        }

        /// <summary>
        /// Spends gems to finish growing at once, and is reached through the widget's Confirm
        /// option. The cost is parsed from the widget's cost text, so text that is not a number
        /// makes int.Parse throw. For example, with 50 gems and a cost of 20, the balance drops to
        /// 30 and the logged skip rate is 50/20 = 2.5. With a cost of 0 the rate is 0 and no gems
        /// are taken.
        /// </summary>
        public void OnForceGrowFlowerEvent()
        {
            Player localPlayer = PlayerManager.Instance.LocalPlayer;
            int num2 = int.Parse(this.GrowthWidget.m_cost.text);
            int num = localPlayer.Resources["gems"].Count;
            if (num >= num2)
            {
                float skipRate = (num2 <= 0) ? 0f : (((float)num) / ((float)num2));
                localPlayer.Resources.IncrementCount("gems", -num2, null, true, -1);
                BeldabexAnalytics.Instance.LogSpeedUpFlower(skipRate, num2);
                // Growth time is zeroed in both the data and the flower controller, so the saved
                // state and the visuals agree that the flower is done.
                this.m_flwrCtrl.GrowthTime = this.m_planterData.m_growthTime = 0f;
                this.m_flwrCtrl.ForceGrowFlowerCluster();
                EventDispatcher.PushEvent("Cultivation_OnFlowerSpedUp", this.m_planterData.m_flowerID, new object[0]);
                if (!this.m_particlesActive)
                {
                    this.m_particlesActive = true;
                    this.m_particles = UnityEngine.Object.Instantiate<GameObject>(this.m_particles, base.transform.position, Quaternion.identity);
                }
                else
                {
                    this.m_particles.SetActive(false);
                    this.m_particles.transform.position = base.transform.position;
                    this.m_particles.SetActive(true);
                }
                this.m_purchase = false;
                // Marks both inventory and world dirty, because the gem spend and the planter's
                // new growth time both changed.
                this.SavePurchase();
                this.DestroyGrowthWidget();
                this.OnDeselected();
                base.FireEntityChangedEvent();
            }
            else
            {
                BeldabexAnalytics.Instance.LogStoreEntered("coins", "speeding_flower", true);
                Store.Instance.OpenStoreFront("gems", 0f);
            }
        }

        /// <summary>
        /// Acts only for the local player. A growing flower outside map editing gets the growth
        /// widget, created on first use. Otherwise the fan widget is shown only when there is no
        /// edit widget or the caller passes ignoreEditWidget. The long-press path passes true so
        /// that it can override this check.
        /// </summary>
        protected void OnEntityEdit(bool ignoreEditWidget = false)
        {
            if (MapEntityCtrl.IsLocalPlayer)
            {
                if (!string.IsNullOrEmpty(this.FlowerID) && (this.m_flwrCtrl.HasFlower && !this.m_flwrCtrl.HasBloomed) && !this.IsEditingMap)
                {
                    if (this.GrowthWidget == null)
                    {
                        this.CreateGrowthWidget();
                    }
                    else
                    {
                        this.GrowthWidget.ToggleDisplay(true);
                    }
                }
                else if ((this.m_editWidget == null) || ignoreEditWidget)
                {
                    this.DisplayFanWidget();
                }
            }
        }

        /// <summary>
        /// Rescales the time left, counted in minutes from the start date, when fast mode is turned
        /// on. Example: growth 120, 30 elapsed, so 90 left; divided by 60 that is 1.5, and the new
        /// total is 31.5. When fast mode is turned off, the total stays as it is.
        /// </summary>
        private void OnFastModeChanged(bool fastMode)
        {
            if (!string.IsNullOrEmpty(this.FlowerID))
            {
                float time = (float) (ServiceSession.ServerNow - this.m_flwrCtrl.StartDate).TotalMinutes;
                float num2 = this.m_planterData.m_growthTime - time;
                if (fastMode)
                {
                    num2 /= 60f;
                }
                float num3 = num2 + time;
                this.m_planterData.m_growthTime = this.m_flwrCtrl.GrowthTime = num3;
                if (this.GrowthWidget != null)
                {
                    this.GrowthWidget.m_growthTime = num3;
                }
            }
        }

        /// <summary>
        /// Reacts to a dragged item only when the planter is not holding a growing flower, that is,
        /// when it is empty or the flower has bloomed. The planter does not plant or harvest here;
        /// it raises the matching event with the item and itself, and listeners decide what to do.
        /// </summary>
        public override void OnEditEntityOnce(string id, GameObject triggedBy)
        {
            base.OnEditEntityOnce(id, triggedBy);
            if (((this.m_flwrCtrl == null) || !this.m_flwrCtrl.HasFlower) || this.m_flwrCtrl.HasBloomed)
            {
                DragAndDestroyCtrl component = triggedBy.GetComponent<DragAndDestroyCtrl>();
                if (component != null)
                {
                    switch (component.ItemTag)
                    {
                        case DragAndDestroyCtrl.Tag.Flower:
                            if (this.FlowerPlantEvent != null)
                            {
                                this.FlowerPlantEvent(component, this);
                            }
                            break;

                        case DragAndDestroyCtrl.Tag.Tool:
                            if ((component.m_id == "shears") && (this.HarvestFlowersEvent != null))
                            {
                                this.HarvestFlowersEvent(component, this);
                            }
                            break;
                    }
                }
            }
        }

        public override void OnSelected()
        {
            base.OnSelected();
            this.m_purchase = false;
        }

        /// <summary>
        /// The growth widget is destroyed before the base handler runs, so no widget stays over the
        /// planter during map editing.
        /// </summary>
        public override void OnEditMapStarted()
        {
            this.DestroyGrowthWidget();
            base.OnEditMapStarted();
        }

        /// <summary>
        /// Clears the growth widget and both shops before the base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            this.DestroyGrowthWidget();
            if (this.m_toolShopWidget != null)
            {
                this.m_toolShopWidget.OnEntityDeselected(base.transform);
            }
            if (this.m_seedShopWidget != null)
            {
                this.m_seedShopWidget.OnEntityDeselected(base.transform);
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Closes the growth widget and both shops whenever the planter loses selection;
        /// DisplayFanWidget and the gem purchase also call this.
        /// </summary>
        public override void OnDeselected()
        {
            this.DestroyGrowthWidget();
            if (this.m_toolShopWidget != null)
            {
                this.m_toolShopWidget.OnEntityDeselected(base.transform);
            }
            if (this.m_seedShopWidget != null)
            {
                this.m_seedShopWidget.OnEntityDeselected(base.transform);
            }
            base.OnDeselected();
        }

        protected override void OnLongPressStateChanged(object sender, EventArgs e)
        {
            Gesture.GestureState state = ((GestureStateChangeEventArgs) e).State;
            if ((state == Gesture.GestureState.Failed) || (state == Gesture.GestureState.Ended))
            {
                // Runs after a long press ends or fails, but only if an edit would have started,
                // the map is not being edited, an edit widget exists and no touches remain. It
                // then shows the planter's own widget regardless of the edit widget.
                if (((base.EditWillStart && !this.IsEditingMap) && (this.m_editWidget != null)) && (this.CheckForActiveTouches() < 1))
                {
                    this.OnEntityEdit(true);
                }
            }
            base.OnLongPressStateChanged(sender, e);
        }

        protected override void OnTap(object sender, EventArgs e)
        {
            this.OnEntityEdit(false);
            base.OnTap(sender, e);
        }

        protected override void OnRelease(object sender, EventArgs e)
        {
            // If other touches are still down when this one lifts, as in a multi-touch gesture,
            // both shops are hidden.
            if (this.CheckForActiveTouches() > 0)
            {
                if (this.m_toolShopWidget != null)
                {
                    this.m_toolShopWidget.OnEntityDeselected(base.transform);
                }
                if (this.m_seedShopWidget != null)
                {
                    this.m_seedShopWidget.OnEntityDeselected(base.transform);
                }
            }
            base.OnRelease(sender, e);
        }

        /// <summary>
        /// Player-initiated planting: it raises the planted event and plays the planting sound.
        /// </summary>
        public void PlantFlower(string id, DateTime startDate, float growthTime)
        {
            this.PlantFlower(id, startDate, growthTime, true);
            if (this.m_plantingSfx != null)
            {
                this.m_plantingSfx.PlaySfx();
            }
        }

        /// <summary>
        /// Writes the same start date, growth time and id into both the data and the flower
        /// controller before the Plant action, which therefore sees the new values. In fast mode
        /// the growth time is divided by 60, so 120 becomes 2.
        /// </summary>
        private void PlantFlower(string id, DateTime startDate, float growthTime, bool playerAction)
        {
            this.m_flwrCtrl.StartDate = this.m_planterData.m_startDate = startDate;
            if (BeldabexDebug.FastMode)
            {
                growthTime /= 60f;
            }
            this.m_flwrCtrl.GrowthTime = this.m_planterData.m_growthTime = growthTime;
            this.m_flwrCtrl.FlowerID = this.m_planterData.m_flowerID = id;
            this.m_flwrCtrl.ClusterAnchor = this.m_clusterAnchor;
            this.m_flwrCtrl.OnFlowerAction(OverworldFlwrCtrl.Action.Plant);
            if (playerAction)
            {
                EventDispatcher.PushEvent("Cultivation_OnFlowerPlanted", id, new object[0]);
            }
            base.FireEntityChangedEvent();
        }

        private void SavePurchase()
        {
            // Inventory and world are marked dirty only when the map belongs to the local player.
            if (Singleton<GameDataManager>.Instance.m_isLocalPlayerMap)
            {
                PlayerManager.Instance.LocalPlayer.MarkComponentDirty(Player.PlayerComponent.Inventory);
                PlayerManager.Instance.LocalPlayer.MarkComponentDirty(Player.PlayerComponent.World);
            }
        }

        protected override void Start()
        {
            base.Start();
            // Restores a saved flower with playerAction false, so loading a map does not raise the
            // planted event.
            if (((this.m_planterData != null) && !string.IsNullOrEmpty(this.m_planterData.m_flowerID)) && (this.m_flwrCtrl != null))
            {
                this.PlantFlower(this.m_planterData.m_flowerID, this.m_planterData.m_startDate, this.m_planterData.m_growthTime, false);
            }
            BeldabexDebug.OnFastModeChanged += new Action<bool>(this.OnFastModeChanged);
        }

        /// <summary>
        /// Hiding is always allowed, but showing is refused when the current player is not local.
        /// On show, the widget is placed over the anchor at once, so it does not wait a frame for
        /// LateUpdate.
        /// </summary>
        private void ToggleGrowthWidget(bool doShow)
        {
            if (this.GrowthWidget != null)
            {
                if (!PlayerManager.Instance.CurrentPlayer.isLocal && doShow)
                {
                    return;
                }
                this.GrowthWidget.ToggleDisplay(doShow);
                if (doShow)
                {
                    Vector3 position = Camera.main.WorldToScreenPoint(this.m_growthWidgetRoot.position);
                    position.z = 0f;
                    this.GrowthWidget.transform.position = position;
                    this.UpdateWidget();
                }
            }
        }

        /// <summary>
        /// Advances the flower each entity update. If the flower blooms while the growth widget is
        /// on screen, the tool shop opens in its place, unless it is already showing or the map is
        /// being edited.
        /// </summary>
        public override void UpdateEntity(float deltaTime)
        {
            base.UpdateEntity(deltaTime);
            if (!string.IsNullOrEmpty(this.FlowerID) && (this.m_flwrCtrl != null))
            {
                this.m_flwrCtrl.UpdateFlowerEntity();
                if ((((this.m_flwrCtrl.HasFlower && this.m_flwrCtrl.HasBloomed) && ((this.GrowthWidget != null) && this.GrowthWidget.IsDisplaying)) && ((this.m_toolShopWidget != null) && !this.m_toolShopWidget.IsShowing)) && !this.IsEditingMap)
                {
                    this.m_toolShopWidget.ToolID = ToolEntry.TagToString(0);
                    this.m_toolShopWidget.OnEntitySelected(base.transform);
                }
            }
        }

        private void UpdateWidget()
        {
            this.GrowthWidget.SetVisibleOptions(1);
            this.GrowthWidget.SetEnabledOptions(1);
            this.GrowthWidget.DisplayEditOptions();
        }

        /// <summary>
        /// Only Confirm is acted on; any other option is ignored here.
        /// </summary>
        private void OnWidgetOptionSelected(GrowthWidgetView.Option option)
        {
            switch (option)
            {
                case GrowthWidgetView.Option.Confirm:
                    this.OnForceGrowFlowerEvent();
                    break;
            }
        }

        /// <summary>
        /// False when there is no flower controller, no flower, or a flower that has not bloomed.
        /// </summary>
        public bool CanHarvest
        {
            get
            {
                return (((this.m_flwrCtrl != null) && this.m_flwrCtrl.HasFlower) && this.m_flwrCtrl.HasBloomed);
            }
        }

        /// <summary>
        /// True only for an empty planter that has a flower controller.
        /// </summary>
        public bool CanPlant
        {
            get
            {
                return ((this.m_flwrCtrl != null) && !this.m_flwrCtrl.HasFlower);
            }
        }

        public string FlowerID
        {
            get
            {
                return this.m_planterData.m_flowerID;
            }
        }

        public GrowthWidgetView GrowthWidget { get; private set; }

        public UnityEngine.Transform GrothWidgetRoot
        {
            get
            {
                return this.m_growthWidgetRoot;
            }
        }

        public string PlanterID
        {
            get
            {
                return this.m_planterData.m_id;
            }
        }

        /// <summary>
        /// Both delegates receive the dragged item and the planter it landed on.
        /// </summary>
        public delegate void HarvestFlowersCollision(DragAndDestroyCtrl tool, PlanterCtrl pltr);

        public delegate void PlantFlowerCollision(DragAndDestroyCtrl flwr, PlanterCtrl pltr);
    }
}
