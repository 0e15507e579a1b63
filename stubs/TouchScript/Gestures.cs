// Stand-in for TouchScript's gestures and its 2D camera layer (v8-era API with this project's local
// extras ElapsedPressTime and ElapsedTimeRatio), written for this build. Each gesture is a
// MonoBehaviour whose Update takes the touches of TouchScript.TouchManager (that is, of
// UnityEngine.Input) that begin on its object, moves through Possible -> Began/Ended or Failed or
// Cancelled, raises StateChanged and its own event, and goes back to Possible on the first frame
// after a finish once it holds no touches.
// Hit rule: a touch lands on the object when it begins inside the object's RectTransform rect
// (world corners read as screen pixels, as on a screen-space canvas). An object without a
// RectTransform takes a touch when the enabled CameraLayer2D's raycast at that point (through the
// main camera: the 2D collider under it nearest the camera) hits the object or one of its
// children, unless a UI object with a gesture is under the point (the UI layer comes before the
// camera's); a touch the camera layer does not take (disabled, or no collider there) goes to the
// object with the FullscreenLayer; with no CameraLayer2D in the scene, it takes every touch.
// Gestures sharing a touch: one that begins or is recognised fails the others still Possible,
// unless they are friendly (AddFriendlyGesture, or friendlyGestures as the inspector sets them); Press and Release gestures neither fail others nor
// are failed. Distances are in centimetres of the stand-in screen (TouchManager.DotsPerCentimeter).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Layers
{
    public class CameraLayer2D : MonoBehaviour
    {
        private static readonly List<CameraLayer2D> s_layers = new List<CameraLayer2D>();

        private void Awake()
        {
            s_layers.Add(this);
        }

        private void OnDestroy()
        {
            s_layers.Remove(this);
        }

        /// <summary>Whether an object outside the UI takes a touch at this screen point.</summary>
        internal static bool WorldTakesTouch(Transform target, Vector2 screenPoint)
        {
            s_layers.RemoveAll(l => l == null);
            if (s_layers.Count == 0)
            {
                return true;
            }
            if (UITakesTouch(screenPoint))
            {
                return false;
            }
            Transform hit = s_layers.Exists(l => l.isActiveAndEnabled) ? Hit(screenPoint) : null;
            if (hit == null)
            {
                FullscreenLayer fullscreen = UnityEngine.Object.FindObjectOfType<FullscreenLayer>();
                hit = fullscreen != null && fullscreen.isActiveAndEnabled ? fullscreen.transform : null;
            }
            for (Transform t = hit; t != null; t = t.parent)
            {
                if (t == target)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Whether a UI object with a gesture is under a screen point: the UI layer takes the touch before the camera's.</summary>
        private static bool UITakesTouch(Vector2 screenPoint)
        {
            foreach (Gestures.Gesture g in UnityEngine.Object.FindObjectsOfType<Gestures.Gesture>())
            {
                if (g.isActiveAndEnabled && g.transform is RectTransform && Gestures.Gesture.InRect((RectTransform)g.transform, screenPoint))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The object under a screen point: of the 2D colliders there, the one nearest the main camera.</summary>
        internal static Transform Hit(Vector2 screenPoint)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return null;
            }
            Vector2 world = camera.ScreenToWorldPoint(screenPoint);
            Collider2D best = null;
            foreach (Collider2D c in UnityEngine.Object.FindObjectsOfType<Collider2D>())
            {
                if (c.enabled && c.OverlapPoint(world) && (best == null || c.transform.position.z < best.transform.position.z))
                {
                    best = c;
                }
            }
            return best != null ? best.transform : null;
        }
    }

    /// <summary>The last layer: it gives its own object the touches that neither the UI nor an
    /// enabled CameraLayer2D took (a disabled camera layer passes them on to it).</summary>
    public class FullscreenLayer : MonoBehaviour
    {
    }
}

namespace TouchScript.Gestures
{
    public class GestureStateChangeEventArgs : EventArgs
    {
        public GestureStateChangeEventArgs(Gesture.GestureState state)
        {
            State = state;
        }

        public Gesture.GestureState State { get; private set; }
    }

    public abstract class Gesture : MonoBehaviour
    {
        public enum GestureState
        {
            Possible,
            Began,
            Ended,
            Cancelled,
            Failed
        }

        private readonly List<TouchPoint> m_touches = new List<TouchPoint>();
        private readonly List<Gesture> m_friendly = new List<Gesture>();

        public event EventHandler<GestureStateChangeEventArgs> StateChanged;

        public GestureState State { get; private set; }

        [SerializeField] private int minTouches;
        [SerializeField] private int maxTouches;
        [SerializeField] private List<Gesture> friendlyGestures = new List<Gesture>();

        /// <summary>Touches needed before the gesture acts; 0 means one.</summary>
        public int MinTouches
        {
            get { return minTouches; }
            set { minTouches = value; }
        }

        /// <summary>Touches allowed; more fail the gesture (or end it once begun). 0 means no limit.</summary>
        public int MaxTouches
        {
            get { return maxTouches; }
            set { maxTouches = value; }
        }

        public Vector2 ScreenPosition { get; private set; }

        public Vector2 PreviousScreenPosition { get; private set; }

        public IList<TouchPoint> ActiveTouches
        {
            get { return m_touches.AsReadOnly(); }
        }

        public int NumTouches
        {
            get { return m_touches.Count; }
        }

        /// <summary>The time of the last change of state.</summary>
        protected float StateTime { get; private set; }

        protected bool EnoughTouches
        {
            get { return m_touches.Count >= Math.Max(1, MinTouches); }
        }

        protected bool TooManyTouches
        {
            get { return MaxTouches > 0 && m_touches.Count > MaxTouches; }
        }

        public void AddFriendlyGesture(Gesture gesture)
        {
            if (gesture == null || gesture == this || m_friendly.Contains(gesture))
            {
                return;
            }
            m_friendly.Add(gesture);
            gesture.AddFriendlyGesture(this);
        }

        private bool IsFriendly(Gesture gesture)
        {
            return m_friendly.Contains(gesture);
        }

        /// <summary>Whether this gesture, when it begins or is recognised, fails the given one.</summary>
        public virtual bool CanPreventGesture(Gesture gesture)
        {
            return !IsFriendly(gesture);
        }

        protected virtual bool CanBePreventedByGesture(Gesture gesture)
        {
            return !IsFriendly(gesture);
        }

        /// <summary>Cancels a gesture that holds touches or has begun; it lets go of its touches.</summary>
        public void Cancel()
        {
            if ((State == GestureState.Possible && m_touches.Count > 0) || State == GestureState.Began)
            {
                ReleaseTouches();
                SetState(GestureState.Cancelled);
            }
        }

        /// <summary>As Cancel(); cancelTouches also cancels its touches for every gesture, returnTouches gives them back as new touches.</summary>
        public void Cancel(bool cancelTouches, bool returnTouches)
        {
            if (cancelTouches)
            {
                foreach (TouchPoint p in m_touches.ToArray())
                {
                    TouchManager.Current.CancelTouch(p.Id, returnTouches);
                }
            }
            Cancel();
        }

        private void Awake()
        {
            // The gestures made friendly in the inspector.
            foreach (Gesture gesture in friendlyGestures)
            {
                AddFriendlyGesture(gesture);
            }
        }

        protected virtual void OnDisable()
        {
            Cancel();
            ReleaseTouches();
        }

        protected virtual void Update()
        {
            TouchManager manager = TouchManager.Current;
            if (State != GestureState.Possible && State != GestureState.Began && m_touches.Count == 0)
            {
                OnReset();
                SetState(GestureState.Possible);
            }
            bool cancelled = false, removed = false, added = false;
            if (m_touches.Count > 0)
            {
                PreviousScreenPosition = ScreenPosition;
                ScreenPosition = Centroid();
            }
            foreach (TouchPoint p in m_touches.ToArray())
            {
                if (p.m_cancelled || p.m_ended)
                {
                    cancelled |= p.m_cancelled;
                    removed = true;
                    m_touches.Remove(p);
                    p.m_gestures.Remove(this);
                }
            }
            if (cancelled && (State == GestureState.Possible || State == GestureState.Began))
            {
                ReleaseTouches();
                SetState(GestureState.Cancelled);
            }
            foreach (TouchPoint p in manager.Began)
            {
                if (!p.m_ended && !p.m_cancelled && !m_touches.Contains(p) && Hits(p.Position))
                {
                    if (m_touches.Count == 0)
                    {
                        ScreenPosition = p.Position;
                    }
                    m_touches.Add(p);
                    p.m_gestures.Add(this);
                    added = true;
                }
            }
            if (added)
            {
                PreviousScreenPosition = ScreenPosition;
                ScreenPosition = Centroid();
            }
            if (!cancelled && (added || removed || m_touches.Count > 0) && (State == GestureState.Possible || State == GestureState.Began))
            {
                Step(added, removed);
            }
        }

        /// <summary>The gesture's own rule, run on a frame where it holds touches or some were added or lifted.</summary>
        protected abstract void Step(bool added, bool removed);

        protected virtual void OnReset()
        {
        }

        protected bool Hits(Vector2 point)
        {
            RectTransform rect = transform as RectTransform;
            if (rect == null)
            {
                return Layers.CameraLayer2D.WorldTakesTouch(transform, point);
            }
            return InRect(rect, point);
        }

        /// <summary>Whether a screen point is inside the rect (its world corners read as screen pixels).</summary>
        internal static bool InRect(RectTransform rect, Vector2 point)
        {
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            float xMin = Mathf.Min(corners[0].x, corners[2].x), xMax = Mathf.Max(corners[0].x, corners[2].x);
            float yMin = Mathf.Min(corners[0].y, corners[2].y), yMax = Mathf.Max(corners[0].y, corners[2].y);
            return point.x >= xMin && point.x <= xMax && point.y >= yMin && point.y <= yMax;
        }

        protected void Begin()
        {
            PreventOthers();
            SetState(GestureState.Began);
        }

        protected void Recognize()
        {
            PreventOthers();
            SetState(GestureState.Ended);
        }

        protected void End()
        {
            SetState(GestureState.Ended);
        }

        protected void Fail()
        {
            SetState(GestureState.Failed);
        }

        private void PreventOthers()
        {
            foreach (TouchPoint p in m_touches)
            {
                foreach (Gesture other in p.m_gestures.ToArray())
                {
                    if (other != this && other.State == GestureState.Possible && CanPreventGesture(other) && other.CanBePreventedByGesture(this))
                    {
                        other.Fail();
                    }
                }
            }
        }

        private void SetState(GestureState state)
        {
            State = state;
            StateTime = Time.time;
            if (StateChanged != null)
            {
                StateChanged(this, new GestureStateChangeEventArgs(state));
            }
        }

        private void ReleaseTouches()
        {
            foreach (TouchPoint p in m_touches)
            {
                p.m_gestures.Remove(this);
            }
            m_touches.Clear();
        }

        private Vector2 Centroid()
        {
            Vector2 sum = Vector2.zero;
            foreach (TouchPoint p in m_touches)
            {
                sum += p.Position;
            }
            return m_touches.Count == 0 ? ScreenPosition : sum / m_touches.Count;
        }

        protected static void Raise(EventHandler<EventArgs> handler, object sender)
        {
            if (handler != null)
            {
                handler(sender, EventArgs.Empty);
            }
        }
    }

    /// <summary>Recognised as soon as a touch lands on the object.</summary>
    public class PressGesture : Gesture
    {
        public event EventHandler<EventArgs> Pressed;

        public override bool CanPreventGesture(Gesture gesture)
        {
            return false;
        }

        protected override bool CanBePreventedByGesture(Gesture gesture)
        {
            return false;
        }

        protected override void Step(bool added, bool removed)
        {
            if (added && EnoughTouches && !TooManyTouches)
            {
                Recognize();
                Raise(Pressed, this);
            }
        }
    }

    /// <summary>Recognised when the last of its touches is lifted.</summary>
    public class ReleaseGesture : Gesture
    {
        public event EventHandler<EventArgs> Released;

        public override bool CanPreventGesture(Gesture gesture)
        {
            return false;
        }

        protected override bool CanBePreventedByGesture(Gesture gesture)
        {
            return false;
        }

        protected override void Step(bool added, bool removed)
        {
            if (removed && NumTouches == 0)
            {
                Recognize();
                Raise(Released, this);
            }
        }
    }

    /// <summary>Recognised when its touches are lifted over the object within TimeLimit seconds of the first; fails once held longer.</summary>
    public class TapGesture : Gesture
    {
        private float m_start = -1.0f;

        public event EventHandler<EventArgs> Tapped;

        public float TimeLimit { get; set; } = float.PositiveInfinity;

        protected override void OnReset()
        {
            m_start = -1.0f;
        }

        protected override void Step(bool added, bool removed)
        {
            if (m_start < 0.0f)
            {
                m_start = Time.time;
            }
            if (TooManyTouches || Time.time - m_start > TimeLimit)
            {
                Fail();
            }
            else if (removed && NumTouches == 0)
            {
                if (Hits(ScreenPosition))
                {
                    Recognize();
                    Raise(Tapped, this);
                }
                else
                {
                    Fail();
                }
            }
        }
    }

    /// <summary>Recognised once held TimeToPress seconds; fails if lifted before.</summary>
    public class LongPressGesture : Gesture
    {
        private float m_start = -1.0f;

        public event EventHandler<EventArgs> LongPressed;

        public float TimeToPress { get; set; } = 1.0f;

        /// <summary>Seconds the current press has been held (frozen when it is recognised or fails; 0 when idle).</summary>
        public float ElapsedPressTime
        {
            get
            {
                if (m_start < 0.0f)
                {
                    return 0.0f;
                }
                return (State == GestureState.Possible ? Time.time : StateTime) - m_start;
            }
        }

        /// <summary>ElapsedPressTime as a share of TimeToPress, from 0 to 1.</summary>
        public float ElapsedTimeRatio
        {
            get { return TimeToPress > 0.0f ? Mathf.Clamp01(ElapsedPressTime / TimeToPress) : 1.0f; }
        }

        protected override void OnReset()
        {
            m_start = -1.0f;
        }

        protected override void Step(bool added, bool removed)
        {
            if (m_start < 0.0f)
            {
                m_start = Time.time;
            }
            if (TooManyTouches || NumTouches == 0)
            {
                Fail();
            }
            else if (EnoughTouches && Time.time - m_start >= TimeToPress)
            {
                Recognize();
                Raise(LongPressed, this);
            }
        }
    }

    /// <summary>Recognised when its touches are lifted after moving at least 1 cm within the last 0.1 s (and 0.5 cm in all); else fails.</summary>
    public class FlickGesture : Gesture
    {
        private const float FlickTime = 0.1f;
        private const float MinDistance = 1.0f;
        private const float MovementThreshold = 0.5f;

        private readonly List<KeyValuePair<float, Vector2>> m_samples = new List<KeyValuePair<float, Vector2>>();

        public event EventHandler<EventArgs> Flicked;

        protected override void OnReset()
        {
            m_samples.Clear();
        }

        protected override void Step(bool added, bool removed)
        {
            m_samples.Add(new KeyValuePair<float, Vector2>(Time.time, ScreenPosition));
            if (TooManyTouches)
            {
                Fail();
            }
            else if (removed && NumTouches == 0)
            {
                KeyValuePair<float, Vector2> recent = m_samples.Find(s => s.Key >= Time.time - FlickTime);
                float total = (ScreenPosition - m_samples[0].Value).magnitude / TouchManager.DotsPerCm;
                float quick = (ScreenPosition - recent.Value).magnitude / TouchManager.DotsPerCm;
                if (total >= MovementThreshold && quick >= MinDistance)
                {
                    Recognize();
                    Raise(Flicked, this);
                }
                else
                {
                    Fail();
                }
            }
        }
    }

    /// <summary>
    /// Moves, turns and scales by its touches (turn and scale from the first two). It begins once
    /// the touches have moved ScreenTransformThreshold cm in all (a turn by the arc the fingers go
    /// along; the Began frame reports all the movement so far); then every frame with movement raises Transformed with that frame's
    /// deltas. It ends when too few or too many touches remain; it fails if lifted before beginning.
    /// </summary>
    public class ScreenTransformGesture : Gesture
    {
        private readonly List<Vector2> m_previous = new List<Vector2>();
        private Vector2 m_pendingPosition;
        private float m_pendingRotation;
        private float m_pendingScale = 1.0f;
        private float m_moved;

        public event EventHandler<EventArgs> Transformed;

        public float ScreenTransformThreshold { get; set; } = 0.1f;

        /// <summary>Two touches closer than this (cm) neither turn nor scale.</summary>
        public float MinScreenPointsDistance { get; set; } = 0.5f;

        public Vector3 DeltaPosition { get; private set; }

        public float DeltaRotation { get; private set; }

        public float DeltaScale { get; private set; } = 1.0f;

        protected override void OnReset()
        {
            m_pendingPosition = Vector2.zero;
            m_pendingRotation = 0.0f;
            m_pendingScale = 1.0f;
            m_moved = 0.0f;
            m_previous.Clear();
        }

        protected override void Step(bool added, bool removed)
        {
            DeltaPosition = Vector3.zero;
            DeltaRotation = 0.0f;
            DeltaScale = 1.0f;
            bool enough = EnoughTouches && !TooManyTouches;
            if (State == GestureState.Began && !enough)
            {
                End();
                return;
            }
            if (State == GestureState.Possible && (TooManyTouches || NumTouches == 0))
            {
                Fail();
                return;
            }
            List<Vector2> points = new List<Vector2>();
            foreach (TouchPoint p in ActiveTouches)
            {
                points.Add(p.Position);
            }
            bool sameTouches = !added && !removed && points.Count == m_previous.Count;
            List<Vector2> before = new List<Vector2>(m_previous);
            m_previous.Clear();
            m_previous.AddRange(points);
            if (!enough || !sameTouches)
            {
                return;
            }

            Vector2 move = ScreenPosition - PreviousScreenPosition;
            float rotation = 0.0f, scale = 1.0f, spread = 0.0f, arc = 0.0f;
            if (points.Count >= 2)
            {
                Vector2 was = before[1] - before[0], now = points[1] - points[0];
                if (was.magnitude / TouchManager.DotsPerCm >= MinScreenPointsDistance && now.magnitude / TouchManager.DotsPerCm >= MinScreenPointsDistance)
                {
                    rotation = Mathf.Atan2(was.x * now.y - was.y * now.x, was.x * now.x + was.y * now.y) * Mathf.Rad2Deg;
                    scale = now.magnitude / was.magnitude;
                    spread = Mathf.Abs(now.magnitude - was.magnitude) / TouchManager.DotsPerCm;
                    arc = Mathf.Abs(rotation) * Mathf.Deg2Rad * now.magnitude * 0.5f / TouchManager.DotsPerCm;
                }
            }

            if (State == GestureState.Possible)
            {
                m_pendingPosition += move;
                m_pendingRotation += rotation;
                m_pendingScale *= scale;
                m_moved += move.magnitude / TouchManager.DotsPerCm + spread + arc;
                if (m_moved < ScreenTransformThreshold)
                {
                    return;
                }
                Begin();
                if (State != GestureState.Began)
                {
                    return;
                }
                move = m_pendingPosition;
                rotation = m_pendingRotation;
                scale = m_pendingScale;
            }
            if (move != Vector2.zero || rotation != 0.0f || scale != 1.0f)
            {
                DeltaPosition = move;
                DeltaRotation = rotation;
                DeltaScale = scale;
                Raise(Transformed, this);
            }
        }
    }
}
