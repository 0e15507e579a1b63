/*
 * Drives the camera while the player edits the map: each frame it edge-pans while a drag is near a
 * screen edge, then moves the camera toward a target clamped inside the world bounds. OnEnter
 * records the mouse and camera positions and the bounds, and subscribes to touch starts; OnExit
 * ends any drag and unsubscribes. PanCamera and MoveCamera share the controller's m_targetPos:
 * PanCamera shifts it toward the pointer, and MoveCamera clamps it and places the camera. A touch
 * handler turns off the 2D camera touch layer and cancels every touch once more than one finger is
 * down.
 */
namespace Beldabex
{
    public class EditMapNavState : NavigationState
    {
        // Varibles DRAGGING
        private bool                    m_isDragging;
        private float                   m_targetZoom;

        /// <summary>
        /// World-space pointer position, refreshed after every camera move; PanCamera pans along
        /// the direction from the camera toward it.
        /// </summary>
        private UnityEngine.Vector3     m_lastTouchPos    = new UnityEngine.Vector3();
        /// <summary>
        /// Min x and y, and below the max x and y, of the world area, read from the controller's
        /// OverWorldBoundaries markers when the state is entered.
        /// </summary>
        private UnityEngine.Vector2     m_clampValsMin    = new UnityEngine.Vector2();
        private UnityEngine.Vector2     m_clampValsMax    = new UnityEngine.Vector2();

        /// <summary>
        /// The focused entity if it is a MapEditableCtrl, otherwise null; edge-panning only happens
        /// while it is set.
        /// </summary>
        private MapEditableCtrl         editable;

        /// <summary>
        /// Mouse position recorded on entry and at each drag start; any difference from it starts a
        /// drag.
        /// </summary>
        private UnityEngine.Vector3     m_previousMousePos = UnityEngine.Vector3.zero;

        public EditMapNavState() : base()
        {
            
        }

        protected override void SetStateID()
        {
            StateID = (int)NavigationStateID.EditMap;
        }

        public override void UpdateState(float deltaTime)
        {
            // The as-cast yields null when the focused entity is not a MapEditableCtrl, which
            // switches panning off for this frame.
            editable = (m_controller.m_overWorld.EntityInFocus as MapEditableCtrl);

            // PanCamera runs first so the target it sets is clamped and applied by MoveCamera in
            // the same frame.
            PanCamera(deltaTime);
            MoveCamera(deltaTime);
        }

        public override void OnEnter()
        {
            base.OnEnter();

            m_previousMousePos = UnityEngine.Input.mousePosition;

            // Setup Clamp Values
            m_controller.m_targetPos = m_controller.Camera.transform.position;

            // Seeds the pointer's world position so the first pan frame has a direction to move
            // in.
            m_lastTouchPos = m_controller.Camera.GetComponent<UnityEngine.Camera>().ScreenToWorldPoint(UnityEngine.Input.mousePosition);

            // Each bound comes from its own marker: x from the minX and maxX markers, y from the
            // minY and maxY markers.
            m_clampValsMin.x = m_controller.OverWorldBoundaries.minX.position.x;
            m_clampValsMin.y = m_controller.OverWorldBoundaries.minY.position.y;
            
            m_clampValsMax.x = m_controller.OverWorldBoundaries.maxX.position.x;
            m_clampValsMax.y = m_controller.OverWorldBoundaries.maxY.position.y;

            if (m_controller != null)
            {
                m_targetZoom = m_controller.Camera.orthographicSize;
                // Added here and removed in OnExit, so the handler only fires while this state is
                // active.
                TouchScript.TouchManager.Instance.TouchesBegan += TouchHandler;
            }
        }

        public override void OnExit()
        {
            m_isDragging = false;

            if (m_controller != null)
            {
                TouchScript.TouchManager.Instance.TouchesBegan -= TouchHandler;
            }
        }

        /// <summary>
        /// Fires on each touch start; with two or more active touches and the 2D camera touch layer
        /// enabled, it disables that layer and cancels every active touch.
        /// </summary>
        private void TouchHandler(object sender, System.EventArgs e)
        {
            TouchScript.ITouchManager manager = (TouchScript.ITouchManager)sender;
            TouchScript.Layers.CameraLayer2D care = m_controller.Camera.GetComponent<TouchScript.Layers.CameraLayer2D>();

            if (manager.ActiveTouches.Count > 1 && care != null && care.enabled)
            {
                m_controller.Camera.GetComponent<TouchScript.Layers.CameraLayer2D>().enabled = false;
                foreach (var touch in manager.ActiveTouches)
                    manager.CancelTouch(touch.Id);
            }
        }

        protected void MoveCamera(float dt)
        {
            if (m_controller != null)
            {
                UnityEngine.Vector3     currentPosition     = m_controller.Camera.transform.position;

                // Keeps the camera's current depth so only x and y change.
                m_controller.m_targetPos.z = currentPosition.z;

                // For an orthographic camera the half-height is orthographicSize and the
                // half-width is that times the aspect ratio; at 1920x1080 with size 5 the extents
                // are about 8.89 and 5.
                float   screenPCT       = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
                float   widthExtent     = m_controller.Camera.orthographicSize * screenPCT;
                float   heightExtent    = m_controller.Camera.orthographicSize;

                // Clamps the centre so the view's edges stay inside the bounds: with min x 0, max
                // x 40 and a width extent of 8.89, the centre stays within 8.89 to 31.11.
                m_controller.m_targetPos.x = UnityEngine.Mathf.Clamp(m_controller.m_targetPos.x, m_clampValsMin.x + widthExtent, m_clampValsMax.x - widthExtent);
                m_controller.m_targetPos.y = UnityEngine.Mathf.Clamp(m_controller.m_targetPos.y, m_clampValsMin.y + heightExtent, m_clampValsMax.y - heightExtent);

                // The factor is TransformSpeed * dt, e.g. 10 * 0.016 = 0.16 of the remaining
                // distance; Lerp clamps the factor, so 1 or more reaches the target at once.
                UnityEngine.Vector3     moveToPosition      = UnityEngine.Vector3.Lerp(currentPosition, m_controller.m_targetPos, m_controller.TransformSpeed * dt);

                // True whenever the lerped x or y is not exactly the target's, and in that case
                // the camera is placed on the target itself.
                if (moveToPosition.x > m_controller.m_targetPos.x || moveToPosition.x < m_controller.m_targetPos.x || moveToPosition.y > m_controller.m_targetPos.y || moveToPosition.y < m_controller.m_targetPos.y)
                {
                    moveToPosition = m_controller.m_targetPos;
                }

                m_controller.ControllableCamera.SetPosition(m_controller, moveToPosition);
                // Refreshed after the move, so the next PanCamera measures the direction from the
                // camera's new position.
                m_lastTouchPos = m_controller.Camera.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
            }
        }

        /// <summary>
        /// Edge-pan: while dragging with an editable in focus, the speed on each axis grows
        /// linearly from MinPanAuto at the inner edge of a margin band to MaxPanAuto at the screen
        /// edge; the band is PanScreenPCT of the pixel width and is used on both axes.
        /// </summary>
        private void PanCamera(float dt)
        {
            // The recorded position changes only when a drag starts, so after a drag ends any
            // mouse position other than that one starts a new drag.
            if (!m_isDragging && m_previousMousePos != UnityEngine.Input.mousePosition)
            {
                m_isDragging = true;
                m_previousMousePos = UnityEngine.Input.mousePosition;
            }

            // Releasing the left button ends the drag, even one that started just above.
            if (!UnityEngine.Input.GetMouseButton(0))
            {
                m_isDragging = false;
            }

            // The band is PanScreenPCT of the pixel width, e.g. 0.1 of 1000 px gives 100 px, and
            // that same width-based band is also used for the top and bottom edges.
            if (editable != null && m_isDragging)
            {
                // Determine if we need to pan at all
                UnityEngine.Vector2 panSpeed = UnityEngine.Vector2.zero;

                // get the amount of the screen we need to pan on both axes
                float screenPan = m_controller.Camera.pixelWidth * m_controller.PanScreenPCT;

                // Right band: at x 950 of 1000 the fraction is (950 - 900) / 100 = 0.5, so with
                // min 0.05 and max 5 the speed is 0.5 * 4.95 + 0.05 = 2.525.
                if (UnityEngine.Input.mousePosition.x > m_controller.Camera.pixelWidth - screenPan)
                {
                    panSpeed.x = ((UnityEngine.Input.mousePosition.x - (m_controller.Camera.pixelWidth - screenPan)) / screenPan) * (m_controller.MaxPanAuto - m_controller.MinPanAuto) + m_controller.MinPanAuto;
                }
                else if (UnityEngine.Input.mousePosition.x < screenPan)
                {
                    // The left band mirrors it: x 25 gives 1 - 0.25 = 0.75 of the range. Speeds
                    // stay positive; the sign of the motion comes from the direction vector.
                    panSpeed.x = (1 - (UnityEngine.Input.mousePosition.x / screenPan)) * (m_controller.MaxPanAuto - m_controller.MinPanAuto) + m_controller.MinPanAuto;
                }

                if (UnityEngine.Input.mousePosition.y > m_controller.Camera.pixelHeight - screenPan)
                {
                    panSpeed.y = ((UnityEngine.Input.mousePosition.y - (m_controller.Camera.pixelHeight - screenPan)) / screenPan) * (m_controller.MaxPanAuto - m_controller.MinPanAuto) + m_controller.MinPanAuto;
                }
                else if (UnityEngine.Input.mousePosition.y < screenPan)
                {
                    panSpeed.y = (1 - (UnityEngine.Input.mousePosition.y / screenPan)) * (m_controller.MaxPanAuto - m_controller.MinPanAuto) + m_controller.MinPanAuto;
                }

                //Update TargetPos to pan
                UnityEngine.Vector2 dirToMove = (m_lastTouchPos - m_controller.Camera.transform.position).normalized;

                // Restarts the target from the main camera's current position each frame, so the
                // pan step is added to where the camera is rather than piling up on an old target.
                m_controller.m_targetPos = UnityEngine.Camera.main.transform.position;

                // The direction is the normalized vector from the camera toward the last pointer
                // world position, cut to x and y, and is scaled by each axis's speed and the frame
                // time.
                m_controller.m_targetPos.x += dirToMove.x * panSpeed.x * dt;
                m_controller.m_targetPos.y += dirToMove.y * panSpeed.y * dt;

                // Clamped only to the raw bounds here; MoveCamera then narrows it by the view
                // extents.
                m_controller.m_targetPos.x = UnityEngine.Mathf.Clamp(m_controller.m_targetPos.x, m_clampValsMin.x, m_clampValsMax.x);
                m_controller.m_targetPos.y = UnityEngine.Mathf.Clamp(m_controller.m_targetPos.y, m_clampValsMin.y, m_clampValsMax.y);
            }
        }
    }

}

/* Class: EditMapNavState
 * 
 * Super: NavigationState
 * 
 * Description: Navigation state for when player is actively editing a multi-entity configuration in-world
 * 
 * Public Functions:
 * [=====================================================================================]
 * | Signature                                |   Description                            |
 * [=====================================================================================]
 * | public EditMapNavState() : base()        |                                          |
 * | protected override void SetStateID()     |                                          |
 * | public override void UpdateState         |                                          |
 * | public override void OnEnter()           |                                          |
 * | public override void OnExit()            |                                          |
 * | -------------------------------------------------------------------------------------|
 * |                                                                                      |
 * [=====================================================================================]
 * 
 * Protected Functions:
 * [=====================================================================================]
 * | Signature                                |   Description                            |
 * [=====================================================================================]
 * | protected void MoveCamera(float dt)      | Manages translating the camera in space  |
 * | -------------------------------------------------------------------------------------|
 * |                                                                                      |
 * [=====================================================================================]
 * 
 */
