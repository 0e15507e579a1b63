/*
 * Default overworld camera state: a one-finger drag pans the camera, a pinch zooms toward the
 * pinch midpoint, and after a drag the leftover motion decays into a glide. OnEnter subscribes to
 * the controller's transform, zoom, release and press gestures and reads the world bounds, and
 * OnExit removes the same handlers. The handlers only change shared fields: roam state, target
 * zoom, focus point and the controller's m_targetPos. UpdateState then applies those fields each
 * frame, first easing the orthographic size toward m_targetZoom and then moving the camera toward
 * a target clamped so the view stays inside the bounds. Outside callers can retarget the camera
 * through MoveTo and the focus methods.
 */
using UnityEngine;
using TouchScript;
using TouchScript.Gestures;

namespace Beldabex
{
    public class FreeRoamNavState : NavigationState
    {
        /// <summary>
        /// Translating is set when a transform gesture begins, and Zooming is set by each zoom
        /// event; a release with no touches left, or losing the first touch, sets Undefined.
        /// </summary>
        protected enum RoamState
        {
            Undefined     = -1,
            Translating   =  0,
            Zooming       =  1
        }

        // Varibles
        private ITouchManager           m_manager;

        /// <summary>
        /// Target zoom captured when a pinch first fixes its focus; later zoom changes are measured
        /// from it.
        /// </summary>
        private float                   m_initZoomPCT;
        private float                   m_targetZoom;

        /// <summary>
        /// Set once a pinch has fixed its focus point, and cleared by UpdateState whenever one
        /// touch or none remain, so each new pinch picks a fresh focus.
        /// </summary>
        private bool                    m_hasFocused;

        /// <summary>
        /// The touch currently driving the drag; a different touch at index 0 resets m_lastTouchPos
        /// so the camera doesn't jump.
        /// </summary>
        private TouchPoint              m_translationTouch;

        /// <summary>
        /// World position under the drag touch, recomputed after each frame's camera move.
        /// </summary>
        private Vector3                 m_lastTouchPos    = new Vector3();
        /// <summary>
        /// Camera target when the pinch fixed its focus.
        /// </summary>
        private Vector3                 m_originalPos     = new Vector3();
        /// <summary>
        /// Offset from that start target to the world point under the pinch midpoint.
        /// </summary>
        private Vector3                 m_deltaFocus      = new Vector3();
        /// <summary>
        /// Per-frame drag offset in world units; it is kept after the drag ends and decays toward
        /// zero, which produces the glide.
        /// </summary>
        private Vector3                 m_deltaPos        = new Vector3();

        private Vector2                 m_clampValsMin    = new Vector2();
        private Vector2                 m_clampValsMax    = new Vector2();

        private RoamState               m_roamState       = RoamState.Undefined;
        
        /// <summary>
        /// Velocity that SmoothDamp carries from frame to frame; zeroed when outside camera control
        /// starts or stops.
        /// </summary>
        private Vector3                 m_cameraVelocity = Vector3.zero;

        public FreeRoamNavState() : base()
        {
            
        }

        protected override void Init()
        {
            base.Init();
            // Cached so UpdateState, MoveCamera and the zoom handler can read the live touch count
            // and positions.
            m_manager = TouchManager.Instance;
        }

        protected override void SetStateID()
        {
            StateID = (int)NavigationStateID.FreeRoam;
        }

        public override void UpdateState(float deltaTime)
        {
            // Dropping to one touch or fewer ends the pinch, so the next pinch recomputes its
            // focus.
            if (m_manager.NumberOfTouches <= 1)
            {
                m_hasFocused = false;
            }

            // Uses Time.deltaTime rather than the argument; zoom runs first so MoveCamera's clamp
            // uses this frame's orthographic size.
            ZoomCamera(Time.deltaTime);
            MoveCamera(Time.deltaTime);
        }

        public override void OnEnter()
        {
            base.OnEnter();

            // Setup Clamp Values
            m_controller.m_targetPos = m_controller.Camera.transform.position;

            if (m_controller != null)
            {
                // Starting from the current size means nothing zooms until a gesture or MoveTo
                // changes the target.
                m_targetZoom = m_controller.Camera.orthographicSize;
                // Each handler added here is removed in OnExit; if the two lists stop matching, a
                // handler stays attached after the state is left.
                m_controller.TransformGesture.StateChanged += TransformStateChanged;
                m_controller.ZoomGesture.Transformed += ZoomHandler;
                m_controller.ZoomGesture.StateChanged += ZoomStateChanged;
                m_controller.ReleaseGesture.Released += ReleaseHandler;
                m_controller.PressGesture.Pressed += PressHandler;

                UpdateBounds(m_controller);
            }
        }

        public override void OnExit()
        {
            if (m_controller != null)
            {
                m_controller.TransformGesture.StateChanged -= TransformStateChanged;
                m_controller.ZoomGesture.Transformed -= ZoomHandler;
                m_controller.ZoomGesture.StateChanged -= ZoomStateChanged;
                m_controller.ReleaseGesture.Released -= ReleaseHandler;
                m_controller.PressGesture.Pressed -= PressHandler;
            }
        }

        protected void MoveCamera(float dt)
        {
            if (m_controller == null)
            {
                return;
            }

            if (m_roamState == RoamState.Translating)
            {
                Vector3 currentTouchPos;

                // Only the touch at index 0 pans; any other touches are ignored here.
                TouchPoint translateTouch = m_manager.TouchAtIndex(0);
                if (translateTouch != null)
                {
                    // A new touch takes over the drag, and its own position becomes the reference,
                    // so its first delta is zero.
                    if (translateTouch != m_translationTouch)
                    {
                        m_translationTouch = translateTouch;

                        currentTouchPos = m_controller.Camera.ScreenToWorldPoint(m_translationTouch.Position);
                        m_lastTouchPos = currentTouchPos;
                    }
                    else
                    {
                        currentTouchPos = m_controller.Camera.ScreenToWorldPoint(m_translationTouch.Position);
                    }

                    // Measured against the touch's world position recomputed after last frame's
                    // move, so the delta reflects finger motion and not the camera's own movement.
                    m_deltaPos = currentTouchPos - m_lastTouchPos;
                }
                else
                {
                    // No touch left: translating stops, and the last m_deltaPos is still applied
                    // this frame before it starts to decay.
                    m_roamState = RoamState.Undefined;
                }
            }
            else
            {
                m_translationTouch = null;
                // Glide: each frame keeps about 1 - VelocityStrength * dt of the offset, e.g.
                // about 98% at strength 1 and 60 fps; Lerp clamps the factor, so a value of 1 or
                // more stops the glide at once.
                m_deltaPos = Vector3.Lerp(m_deltaPos, Vector3.zero, m_controller.VelocityStrength * dt);
            }

            if(m_deltaPos != Vector3.zero)
            {
                // The camera moves opposite to the finger, so the world follows the drag.
                m_controller.m_targetPos += new Vector3(-m_deltaPos.x, -m_deltaPos.y, 0.0f);
            }

            Vector3 currentPosition = m_controller.Camera.transform.position;

            // Keeps the camera's depth so only x and y change.
            m_controller.m_targetPos.z = currentPosition.z;

            float   screenPCT       = (float)Screen.width / (float)Screen.height;
            float   widthExtent     = m_controller.Camera.orthographicSize * screenPCT;
            float   heightExtent    = m_controller.Camera.orthographicSize;

            // The bounds are narrowed by the view extents so the view's edges stay inside: a max x
            // of 40 with a width extent of 8.89 gives 31.11.
            Vector2 maxVals         = new Vector2(m_clampValsMax.x - widthExtent, m_clampValsMax.y - heightExtent);
            Vector2 minVals         = new Vector2(m_clampValsMin.x + widthExtent, m_clampValsMin.y + heightExtent);

            m_controller.m_targetPos.x = Mathf.Clamp(m_controller.m_targetPos.x, minVals.x, maxVals.x);
            m_controller.m_targetPos.y = Mathf.Clamp(m_controller.m_targetPos.y, minVals.y, maxVals.y);

            // SmoothDamp with TransformSpeed as the smoothing time and no speed cap;
            // m_cameraVelocity carries over between frames.
            Vector3 moveToPosition = Vector3.SmoothDamp(currentPosition, m_controller.m_targetPos, ref m_cameraVelocity, m_controller.TransformSpeed, float.PositiveInfinity, dt);

            // If the damped position would fall outside the narrowed bounds, the camera is set on
            // the already-clamped target instead.
            if (moveToPosition.x > maxVals.x || moveToPosition.x < minVals.x || moveToPosition.y > maxVals.y || moveToPosition.y < minVals.y)
            {
                moveToPosition = m_controller.m_targetPos;
            }

            m_controller.ControllableCamera.SetPosition(m_controller, moveToPosition);

            if (m_translationTouch != null)
            {
                // Recomputed after the move, with the camera in its new place, to be the reference
                // for next frame's delta.
                m_lastTouchPos = m_controller.Camera.ScreenToWorldPoint(m_translationTouch.Position);
            }
        }

        /// <summary>
        /// Eases the orthographic size toward m_targetZoom by ZoomSpeed * dt of the gap, e.g. 7.5 /
        /// 60 = 12.5% per frame; Mathf.Lerp clamps the factor to 1.
        /// </summary>
        protected void ZoomCamera(float dt)
        {
            if (m_controller != null)
            {
                float currentZoom = m_controller.Camera.orthographicSize;

                if (currentZoom != m_targetZoom)
                {
                    m_controller.ControllableCamera.SetOrthographicSize(m_controller, Mathf.Lerp(currentZoom, m_targetZoom, m_controller.ZoomSpeed * dt));
                }
            }
        }

        private void TransformStateChanged(object sender, GestureStateChangeEventArgs e)
        {
            // Only the start of a transform gesture switches to translating; release or losing the
            // first touch ends it.
            if (e.State == Gesture.GestureState.Began)
            {
                m_roamState = RoamState.Translating;
            }
        }
        
        /// <summary>
        /// Fires on each pinch update: turns the scale change into a new target zoom and, on the
        /// first qualifying update of a pinch, fixes a focus at the midpoint of all touches; the
        /// target position then moves part of the way toward that focus in proportion to how far
        /// the zoom has changed.
        /// </summary>
        private void ZoomHandler(object sender, System.EventArgs e)
        {
            if (m_allowDebug)
            {
                Debug.Log("Zoom occured");
            }
            
            m_roamState = RoamState.Zooming;

            // The 2D camera touch layer stays off during the pinch; ReleaseHandler and
            // PressHandler turn it back on once the release gesture counts no touches.
            m_controller.Camera.GetComponent<TouchScript.Layers.CameraLayer2D>().enabled = false;

            if (m_controller != null && m_controller.ZoomGesture.DeltaScale != float.PositiveInfinity)
            {
                // Spreading the fingers gives a DeltaScale above 1 and a negative delta, shrinking
                // the orthographic size; e.g. 1.02 with ZoomSpeed 7.5 gives -0.15.
                float deltaZoom = -((m_controller.ZoomGesture.DeltaScale - 1.0f) * m_controller.ZoomSpeed);
                // A pinch may overshoot the range by OverZoom, e.g. 2.65 to 9.35 with the
                // defaults; release clamps it back to MinZoom..MaxZoom.
                float minClampVal = m_controller.MinZoom - m_controller.OverZoom;
                float maxClampVal = m_controller.MaxZoom + m_controller.OverZoom;

                m_targetZoom = Mathf.Clamp((m_targetZoom + deltaZoom), minClampVal, maxClampVal);

                if (m_allowDebug)
                {
                    Debug.LogFormat("Zoom occured with delta {0} to target {1}", deltaZoom, m_targetZoom);
                }

                // If we want to zoom in
                if (deltaZoom > 0.0f)
                {
                    // if we're not already moving to focus, don't zoom
                    if (!m_hasFocused)
                    {
                        // Growing the size before a focus exists returns here, so the target zoom
                        // changes but the target position does not.
                        return;
                    }
                }
                else if (deltaZoom < 0.0f)
                {
                    // Shrinking the size before a focus exists also returns early once the target
                    // has already gone below MinZoom.
                    if (!m_hasFocused)
                    {
                        if (m_targetZoom < m_controller.MinZoom)
                        {
                            return;
                        }
                    }
                }
            }

            // First qualifying event of the pinch: freezes the start zoom and start target, then
            // picks the focus point.
            if (!m_hasFocused)
            {
                m_initZoomPCT = m_targetZoom;
                m_originalPos = m_controller.m_targetPos;

                // get all touches and find midpoint
                Vector2 avgTouchPos = Vector2.zero;

                int numTouches = m_manager.NumberOfTouches;

                for (int i = 0; i < numTouches; i++)
                {
                    avgTouchPos = avgTouchPos + m_manager.TouchAtIndex(i).Position;
                }

                // E.g. touches at (100, 200) and (300, 400) average to (200, 300) in screen
                // pixels.
                avgTouchPos.x = avgTouchPos.x / numTouches;
                avgTouchPos.y = avgTouchPos.y / numTouches;

                // Offset from the start target to the world point under the midpoint.
                m_deltaFocus.x = m_controller.Camera.ScreenToWorldPoint(avgTouchPos).x - m_originalPos.x;
                m_deltaFocus.y = m_controller.Camera.ScreenToWorldPoint(avgTouchPos).y - m_originalPos.y;

                m_hasFocused = true;
            }

            // Share of the full zoom range changed since the focus was fixed, positive when the
            // size shrinks; with min 3, max 9, start 6 and now 5 it is 1/6, so the target moves a
            // sixth of the way to the focus, and a growing size moves it away.
            float pctZoom = -(m_targetZoom - m_initZoomPCT) / (m_controller.MaxZoom - m_controller.MinZoom);

            m_controller.m_targetPos = m_originalPos + (m_deltaFocus * pctZoom);
        }
        
        private void ZoomStateChanged(object sender, GestureStateChangeEventArgs e)
        {
            
        }
        
        /// <summary>
        /// Once the last finger lifts, clamps any over-zoom back into range, turns the touch layer
        /// back on and stops translating, so the glide takes over.
        /// </summary>
        private void ReleaseHandler(object sender, System.EventArgs e)
        {
            if (m_controller.ReleaseGesture.NumTouches <= 0)
            {
                if (m_allowDebug)
                {
                    Debug.Log("Release occured");
                }
                
                m_targetZoom = Mathf.Clamp(m_targetZoom, m_controller.MinZoom, m_controller.MaxZoom);
                
                m_controller.Camera.GetComponent<TouchScript.Layers.CameraLayer2D>().enabled = true;
            
                m_roamState = RoamState.Undefined;
            }
        }

        /// <summary>
        /// On a press while the release gesture counts no touches, applies the same zoom clamp and
        /// layer re-enable, but leaves the roam state unchanged.
        /// </summary>
        private void PressHandler(object sender, System.EventArgs e)
        {
            if (m_controller.ReleaseGesture.NumTouches <= 0)
            {
                if (m_allowDebug)
                {
                    Debug.Log("Release occured");
                }
                
                m_targetZoom = Mathf.Clamp(m_targetZoom, m_controller.MinZoom, m_controller.MaxZoom);
            
                m_controller.Camera.GetComponent<TouchScript.Layers.CameraLayer2D>().enabled = true;
            }
        }

        public override void FocusOnTarget(Transform target)
        {
            if (m_controller != null)
            {
                m_controller.EaseInToView(target);
            }
        }

        public override void FocusOnEntity(MapEntityCtrl target)
        {
            if (m_controller != null)
            {
                m_controller.EaseInToView(target.transform);
            }
        }

        /// <summary>
        /// Keeps the current depth; the next MoveCamera clamps this point to the bounds and eases
        /// toward it.
        /// </summary>
        public override void MoveTo(float x, float y)
        {
            m_controller.m_targetPos = new Vector3(x, y, m_controller.m_targetPos.z);
        }

        public override void MoveTo(float x, float y, float zoom)
        {
            m_controller.m_targetPos = new Vector3(x, y, m_controller.m_targetPos.z);
            // Clamped strictly to MinZoom..MaxZoom, without the pinch's OverZoom margin.
            m_targetZoom = Mathf.Clamp(zoom, m_controller.MinZoom, m_controller.MaxZoom);
        }

        /// <summary>
        /// Drops leftover SmoothDamp velocity and adopts the current size as the target, so
        /// ZoomCamera doesn't pull the size back toward an old target.
        /// </summary>
        public override void OnCameraControlStart()
        {
            m_cameraVelocity = Vector3.zero;

            m_targetZoom = m_controller.Camera.orthographicSize;
        }

        public override void OnCameraControlStop()
        {
            m_cameraVelocity = Vector3.zero;

            m_targetZoom = m_controller.Camera.orthographicSize;
        }

        /// <summary>
        /// Reads the bounds again from the controller's four boundary markers, each supplying only
        /// its own axis.
        /// </summary>
        public override void UpdateBounds(NavigationCtrl target)
        {
            m_clampValsMin.x = m_controller.OverWorldBoundaries.minX.position.x;
            m_clampValsMin.y = m_controller.OverWorldBoundaries.minY.position.y;;

            m_clampValsMax.x = m_controller.OverWorldBoundaries.maxX.position.x;
            m_clampValsMax.y = m_controller.OverWorldBoundaries.maxY.position.y;
        }
    }
}

/* Class: FreeRoamNavState
 * 
 * Super: NavigationState
 * 
 * Description: Navigation state for 'FreeRoaming' over the overworld. Player is not interacting with anything
 
 * NOTE: Truly, this is just the 'Default' state
 *       following this tree. far-reaching name
 *       So, this state does NOT give the player a
 *       completely unbounded camera. They may still
 *       only move and zoom within the confines of the
 *       overworld.
 * 
 * Public Functions:
 * [=====================================================================================]
 * | Signature                                |   Description                            |
 * [=====================================================================================]
 * | public FreeRoamNavState() : base()       |                                          |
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
 * | protected void ZoomCamera(float dt)      | Manages zooming the camera in scope      |
 * | private void TransformStateChanged       |                                          |
 * | private void ZoomHandler                 |                                          |
 * | private void ReleaseHandler              |                                          |
 * | -------------------------------------------------------------------------------------|
 * | public override void FocusOnTarget       |                                          |
 * | public override void MoveTo              |                                          |
 * | public override void OnCameraControlStart|                                          |
 * | public override void OnCameraControlStop |                                          |
 * | -------------------------------------------------------------------------------------|
 * |                                                                                      |
 * [=====================================================================================]
 * 
 */
