/*
 * Keeps a camera navigation state machine and forwards focus, move and camera-control calls to
 * whichever state is current. Speed, zoom and pan tuning comes from the manifest loader into
 * m_navValues on each enable. World bounds are reloaded after a player level-up and passed to the
 * state. Press and release gestures toggle IsNavigating and raise the started and finished events.
 * EaseInToView computes m_targetPos so that a selected entity and its open panel fit together
 * inside a screen safe zone. Start claims the camera's ControllableCamera2D and OnDestroy gives it
 * back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Alvotia;
using Alvotia.Parsing;
using Alvotia.Progression;
using Alvotia.Progression.Experience;
using MAR;
using WELRIVEX;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Beldabex
{
    /// <summary>
    /// Camera controller state machine; public calls are forwarded to the current state and do
    /// nothing when there is none.
    /// </summary>
    public class NavigationCtrl : StateMachine<NavigationState>, ICameraController2D
    {
        /// <summary>
        /// Its transform supplies positions for EaseInToView and the camera-control resets. Start
        /// reads its ControllableCamera2D, so it must be assigned before Start runs.
        /// </summary>
        [SerializeField]
        Camera m_camera;

        /// <summary>
        /// Null until Start runs, which is why OnDestroy checks it before releasing control.
        /// </summary>
        public ControllableCamera2D ControllableCamera { get; private set; }
        public Camera Camera { get { return m_camera; } }

        /// <summary>
        /// Every tuning property below reads through this struct, so each reflects the most recent
        /// load from OnEnable or RefreshNavVals.
        /// </summary>
        [SerializeField]
        protected NavValues m_navValues;

        /// <summary>
        /// Only FocusOnTarget and FocusOnEntity consult this flag. EaseInToView and MoveTo ignore
        /// it.
        /// </summary>
        public bool FocusDisabled { get; set; }

        public float TransformSpeed { get { return m_navValues.m_transformSpeed; } }
        public float FlickSpeed { get { return m_navValues.m_flickSpeed; } }
        public float FlickTime { get { return m_navValues.m_flickTime; } }
        public float ZoomSpeed { get { return m_navValues.m_zoomSpeed; } }
        public float MinZoom { get { return m_navValues.m_minZoom; } }
        public float MaxZoom { get { return m_navValues.m_maxZoom; } }
        public float OverZoom { get { return m_navValues.m_overZoom; } }

        public float MinPanAuto { get { return m_navValues.m_minPanAuto; } }
        public float MaxPanAuto { get { return m_navValues.m_maxPanAuto; } }
        public float PanScreenPCT { get { return m_navValues.m_panScreenPCT; } }
        public float VelocityStrength { get { return m_navValues.m_velocityStrength; } }

        /// <summary>
        /// The gizmo drawing also reads this, and it needs all four boundary transforms to be set.
        /// </summary>
        public OverBoard OverWorldBoundaries { get { return m_navValues.m_overWorldBoundaries; } }

        [SerializeField]
        public OverWorldCtrl m_overWorld;

        [SerializeField]
        ScreenTransformGesture m_transformGesture;
        /// <summary>
        /// OnEnable subscribes to the press and release gestures without null checks, so those two
        /// must be assigned. The transform and zoom gestures are only exposed here.
        /// </summary>
        public ScreenTransformGesture TransformGesture { get { return m_transformGesture; } }

        [SerializeField]
        ScreenTransformGesture m_zoomGesture;
        public ScreenTransformGesture ZoomGesture { get { return m_zoomGesture; } }

        [SerializeField]
        ReleaseGesture m_releaseGesture;
        public ReleaseGesture ReleaseGesture { get { return m_releaseGesture; } }

        [SerializeField]
        PressGesture m_pressGesture;
        public PressGesture PressGesture { get { return m_pressGesture; } }

        /// <summary>
        /// When this is null, EaseInToView skips the panel fitting and centres on the target.
        /// </summary>
        [SerializeField]
        RectTransform m_infocusBounds;
        /// <summary>
        /// Rewritten by each EaseInToView call that finds an open panel.
        /// </summary>
        Rect m_safeZoneBounds;
        /// <summary>
        /// The last union of the target rect and panel rect, kept between calls.
        /// </summary>
        Rect entityBounds = new Rect();

        /// <summary>
        /// This is the position EaseInToView writes. Camera control start and stop reset it to the
        /// camera's current position.
        /// </summary>
        public Vector3 m_targetPos = new Vector3();

        [SerializeField]
        [Space(10f)]
        bool m_drawGrid = true;

        /// <summary>
        /// Raised on every press, after IsNavigating has been set. The finished event follows on
        /// release.
        /// </summary>
        public event Action<NavigationCtrl> NavigationStartedEvent;
        public event Action<NavigationCtrl> NavigationFinishedEvent;

        void OnLevelUp(ExperienceManager<BeldabexLevelData> manager, BeldabexLevelData prevLevelData, Dictionary<string, StateData> stateDiff)
        {
            // A level-up can widen the map, so bounds are reloaded and handed to the state.
            RefreshNavVals(this);
        }

        /// <summary>
        /// FocusDisabled blocks automatic focusing unless the caller overrides it.
        /// </summary>
        public void FocusOnTarget(Transform target, bool ignoreFocusDisabled = false)
        {
            // Either flag lets the call through. With no current state, the call is dropped
            // silently.
            if (ignoreFocusDisabled || !FocusDisabled)
            {
                if (CurrentState != null)
                {
                    CurrentState.FocusOnTarget(target);
                }
            }
        }

        /// <summary>
        /// Gated the same way as FocusOnTarget, but the state receives the entity controller
        /// instead of a transform.
        /// </summary>
        public void FocusOnEntity(MapEntityCtrl target, bool ignoreFocusDisabled = false)
        {
            if (ignoreFocusDisabled || !FocusDisabled)
            {
                if (CurrentState != null)
                {
                    CurrentState.FocusOnEntity(target);
                }
            }
        }

        /// <summary>
        /// This only sets m_targetPos. It neither moves the camera nor calls the current state.
        /// </summary>
        public void EaseInToView(Transform target)
        {
            if (m_infocusBounds != null)
            {
                // The target's render bounds are turned into a screen rect from its corners, so it
                // can be joined with the widget rect.
                Rect focusRect = target.gameObject.GetRenderBounds(m_camera);

                // For example, world corners that map to screen points (100,50) and (300,200) give
                // a rect at (100,50) with size 200x150.
                Vector2 botLeftPos = m_camera.WorldToScreenPoint(new Vector2(focusRect.xMin, focusRect.yMin));
                Vector2 size = (Vector2)m_camera.WorldToScreenPoint(new Vector2(focusRect.xMax, focusRect.yMax)) - botLeftPos;
                focusRect = new Rect(botLeftPos, size);
                RectTransform worldWidgetRect = null;
                GameObject viewRoot = null;
                // Order sets priority: growth widget, then seed or tool shop, then obstacle tool
                // shop, then edit widget; the first found wins.
                bool widgetValid = false;

                if (!widgetValid)
                {
                    worldWidgetRect = GetGrowthWidgetRT(target, ref widgetValid, ref viewRoot);
                }

                if (!widgetValid)
                {
                    worldWidgetRect = GetMapEditableWidgetRT(target, ref widgetValid, ref viewRoot);
                }

                if (!widgetValid)
                {
                    worldWidgetRect = GetMapEntityWidgetRT(target, ref widgetValid, ref viewRoot);
                }

                if (!widgetValid)
                {
                    worldWidgetRect = GetEditWidgetRT(target, ref widgetValid, ref viewRoot);
                }

                if (worldWidgetRect == null || !widgetValid)
                {
                    // With no panel showing, the camera target is left unchanged.
                    return;
                }

                //Get InfocusBounds info
                m_safeZoneBounds = m_infocusBounds.GetScreenRect(RectTransformExtension.OriginPosition.BottomLeft);

                // viewRoot must carry a RectTransform, which is passed by ref to the placement
                // call.
                RectTransform renderRoot = viewRoot.transform as RectTransform;

                // The panel is placed first so its screen rect matches where it will be drawn.
                GlobalWidgetPositionSystem.Instance.Widget2TargetPlacement(ref renderRoot, target.position, worldWidgetRect);
                Rect widgetRect = worldWidgetRect.GetScreenRect(RectTransformExtension.OriginPosition.BottomLeft);

                // Target and panel together must fit inside the safe zone.
                entityBounds = GlobalWidgetPositionSystem.Instance.CombineRect(widgetRect, focusRect);

                // A nonzero result means the combined rect reaches past the safe zone. For
                // example, (40,0) shifts the camera's screen point 40 pixels left before it is
                // converted back to world space.
                Vector2 outOfBounds = GlobalWidgetPositionSystem.Instance.OutOfBoundsDistance(m_safeZoneBounds, entityBounds);
                
                // The camera moves by the overshoot in screen space, then is mapped back to world
                // space, keeping its own depth.
                Vector3 newPos = m_camera.WorldToScreenPoint(m_camera.transform.position) - (Vector3)outOfBounds;
                newPos = m_camera.ScreenToWorldPoint(newPos);
                newPos.z = m_targetPos.z;

                m_targetPos = newPos;
            }
            else
            {
                // Without a safe zone the camera simply centres on the target.
                m_targetPos = target.transform.position;
            }
        }

        /// <summary>
        /// viewRoot can be written even when ActiveBounds is null and valid stays false.
        /// EaseInToView only reads viewRoot after some helper reports valid.
        /// </summary>
        RectTransform GetMapEditableWidgetRT(Transform target, ref bool valid, ref GameObject viewRoot)
        {
            RectTransform worldWidgetRect = null;
            MapEditableCtrl mec = target.GetComponent<MapEditableCtrl>();
            if (mec != null)
            {
                if (mec.SeedShopWidget != null && mec.SeedShopWidget.View != null)
                {
                    worldWidgetRect = mec.SeedShopWidget.View.ActiveBounds;
                    viewRoot = mec.SeedShopWidget.View.gameObject;
                }
                // When both shops exist, the tool shop wins because it is checked last.
                if (mec.ToolShopWidget != null && mec.ToolShopWidget.View != null)
                {
                    worldWidgetRect = mec.ToolShopWidget.View.ActiveBounds;
                    viewRoot = mec.ToolShopWidget.View.gameObject;
                }
                if (worldWidgetRect != null)
                    valid = true;
            }
            return worldWidgetRect;
        }

        /// <summary>
        /// Succeeds only for obstacles whose tool shop view exists, and returns that view's
        /// ActiveBounds.
        /// </summary>
        RectTransform GetMapEntityWidgetRT(Transform target, ref bool valid, ref GameObject viewRoot)
        {
            RectTransform worldWidgetRect = null;
            MapObstacleCtrl moc = target.GetComponent<MapObstacleCtrl>();
            if (moc != null && moc.ToolShopWidget != null && moc.ToolShopWidget.View != null)
            {
                worldWidgetRect = moc.ToolShopWidget.View.ActiveBounds;
                viewRoot = moc.ToolShopWidget.View.gameObject;
                valid = true;
            }
            return worldWidgetRect;
        }

        /// <summary>
        /// Requires a CanvasRect on the growth widget, but returns the widget's own RectTransform
        /// rather than the CanvasRect.
        /// </summary>
        RectTransform GetGrowthWidgetRT(Transform target, ref bool valid, ref GameObject viewRoot)
        {
            RectTransform worldWidgetRect = null;
            PlanterCtrl box = target.GetComponent<PlanterCtrl>();
            if (box != null && box.GrowthWidget != null && box.GrowthWidget.CanvasRect != null)
            {
                worldWidgetRect = box.GrowthWidget.transform as RectTransform;
                viewRoot = box.GrowthWidget.gameObject;
                valid = true;
            }
            return worldWidgetRect;
        }

        /// <summary>
        /// The edit view's options root serves as both the measured rect and the view root.
        /// </summary>
        RectTransform GetEditWidgetRT(Transform target, ref bool valid, ref GameObject viewRoot)
        {
            RectTransform worldWidgetRect = null;
            MapEditableCtrl mec = target.GetComponent<MapEditableCtrl>();
            if (mec != null && mec.EditWidgetView != null)
            {
                worldWidgetRect = mec.EditWidgetView.OptionsRoot.transform as RectTransform;
                viewRoot = worldWidgetRect.gameObject;
                if (worldWidgetRect == null)
                    return worldWidgetRect;
                valid = true;
            }
            return worldWidgetRect;
        }

        /// <summary>
        /// Pans without changing zoom. The call is dropped when there is no current state.
        /// </summary>
        public void MoveTo(float x, float y)
        {
            if (CurrentState != null)
            {
                CurrentState.MoveTo(x, y);
            }
        }

        /// <summary>
        /// Same as the two-argument overload, but the state also receives a zoom value.
        /// </summary>
        public void MoveTo(float x, float y, float zoom)
        {
            if (CurrentState != null)
            {
                CurrentState.MoveTo(x, y, zoom);
            }
        }

        protected void OnEnable()
        {
            // Values are reloaded on each enable so changes in the manifest take effect.
            new ManifestNavValuesLoader().LoadValues(ref m_navValues);
            // Press and release mark the start and end of navigation for listeners.
            PressGesture.Pressed += OnPress;
            ReleaseGesture.Released += OnRelease;
        }

        /// <summary>
        /// Removing the same handlers added in OnEnable keeps repeated enable and disable cycles
        /// from stacking duplicate subscriptions.
        /// </summary>
        protected void OnDisable()
        {
            PressGesture.Pressed -= OnPress;
            ReleaseGesture.Released -= OnRelease;
        }

        /// <summary>
        /// True from a press until the next release.
        /// </summary>
        public bool IsNavigating { get; protected set; }

        protected void OnPress(object sender, EventArgs e)
        {
            if (m_allowDebug)
                UnityEngine.Debug.Log("OnPress reached");
            FireNavigationStartedEvent();
        }

        protected void OnRelease(object sender, EventArgs e)
        {
            if (m_allowDebug)
                UnityEngine.Debug.Log("OnRelease reached");
            FireNavigationFinishedEvent();
        }

        /// <summary>
        /// The flag is set before listeners run, so a listener reading IsNavigating already sees
        /// true.
        /// </summary>
        void FireNavigationStartedEvent()
        {
            IsNavigating = true;
            if (NavigationStartedEvent != null)
            {
                NavigationStartedEvent(this);
            }
        }

        /// <summary>
        /// Clears the flag before notifying listeners, mirroring the started case.
        /// </summary>
        void FireNavigationFinishedEvent()
        {
            IsNavigating = false;
            if (NavigationFinishedEvent != null)
            {
                NavigationFinishedEvent(this);
            }
        }

        /// <summary>
        /// Only the bounds are reloaded here. The speed and zoom values loaded in OnEnable are left
        /// as they were.
        /// </summary>
        public void RefreshNavVals(NavigationCtrl target)
        {
            new ManifestNavValuesLoader().LoadBounds(ref m_navValues);
            // Needs a current state; unlike the other calls this one is not null-checked.
            CurrentState.UpdateBounds(this);
        }

        public void OnCameraControlStart()
        {
            // Resetting the target to the camera's position keeps the camera from jumping to an
            // old target.
            m_targetPos = m_camera.transform.position;
            if (CurrentState != null)
            {
                CurrentState.OnCameraControlStart();
            }
        }

        /// <summary>
        /// Resetting here as well means a later EaseInToView that finds no panel leaves the target
        /// at the camera's position, not at a stale one.
        /// </summary>
        public void OnCameraControlStop()
        {
            m_targetPos = m_camera.transform.position;
            if (CurrentState != null)
            {
                CurrentState.OnCameraControlStop();
            }
        }

        /// <summary>
        /// The level-up subscription happens only if a current player with experience exists at
        /// Start. A player that appears later never triggers RefreshNavVals.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            if (PlayerManager.Instance != null && PlayerManager.Instance.CurrentPlayer != null && PlayerManager.Instance.CurrentPlayer.Experience != null)
            {
                PlayerManager.Instance.CurrentPlayer.Experience.LevelReachedEvent += OnLevelUp;
            }
            // The camera must have a ControllableCamera2D, because TakeControl is called on the
            // result without a null check.
            ControllableCamera = Camera.GetComponent<ControllableCamera2D>();
            // Control is claimed in Start and released in OnDestroy, so each controller claims the
            // camera only once.
            ControllableCamera.TakeControl(this);
        }

        /// <summary>
        /// Repeats Start's null checks so that unsubscribing works even if the player was never
        /// present.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (PlayerManager.Instance != null && PlayerManager.Instance.CurrentPlayer != null && PlayerManager.Instance.CurrentPlayer.Experience != null)
            {
                PlayerManager.Instance.CurrentPlayer.Experience.LevelReachedEvent -= OnLevelUp;
            }
            if (ControllableCamera != null)
            {
                ControllableCamera.RelinquishControl(this);
            }
        }

        /// <summary>
        /// Draws in the editor scene view only when m_drawGrid is set. It needs m_navValues and its
        /// four boundary transforms to be populated.
        /// </summary>
        void OnDrawGizmos()
        {
            if (m_drawGrid)
            {
                Gizmos.color = Color.black;
                // Draws the world boundary rectangle from the four boundary transforms.
                Gizmos.DrawLine(new Vector3(OverWorldBoundaries.minX.position.x, OverWorldBoundaries.minY.position.y), new Vector3(OverWorldBoundaries.minX.position.x, OverWorldBoundaries.maxY.position.y));
                Gizmos.DrawLine(new Vector3(OverWorldBoundaries.minX.position.x, OverWorldBoundaries.maxY.position.y), new Vector3(OverWorldBoundaries.maxX.position.x, OverWorldBoundaries.maxY.position.y));
                Gizmos.DrawLine(new Vector3(OverWorldBoundaries.maxX.position.x, OverWorldBoundaries.maxY.position.y), new Vector3(OverWorldBoundaries.maxX.position.x, OverWorldBoundaries.minY.position.y));
                Gizmos.DrawLine(new Vector3(OverWorldBoundaries.maxX.position.x, OverWorldBoundaries.minY.position.y), new Vector3(OverWorldBoundaries.minX.position.x, OverWorldBoundaries.minY.position.y));
            }
        }
    }
}
