// Stand-in for TouchScript's touch manager (v8-era "touches" API with this project's local extras),
// written for this build. The touches come from UnityEngine.Input, which the host feeds: once a
// frame (on the first read, a gesture's Update, or the hidden pump object) the manager turns
// Input.touches into TouchPoints, keeps the active ones and raises TouchesBegan for new ones.
// A cancelled touch leaves the active list; its finger is ignored until lifted, or with
// redispatch it comes back as a new touch (new Id) two frames on, once the gestures that held it
// have been cancelled and gone back to Possible.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript
{
    public class TouchPoint
    {
        internal readonly int m_finger;
        internal readonly List<Gestures.Gesture> m_gestures = new List<Gestures.Gesture>();
        internal bool m_ended;
        internal bool m_cancelled;

        internal TouchPoint(int id, int finger, Vector2 position)
        {
            Id = id;
            m_finger = finger;
            Position = position;
        }

        public int Id { get; private set; }

        public Vector2 Position { get; internal set; }
    }

    public class TouchEventArgs : EventArgs
    {
        public TouchEventArgs(IList<TouchPoint> touches)
        {
            Touches = touches;
        }

        public IList<TouchPoint> Touches { get; private set; }
    }

    public interface ITouchManager
    {
        IList<TouchPoint> ActiveTouches { get; }

        int NumberOfTouches { get; }

        float DotsPerCentimeter { get; }

        event EventHandler<TouchEventArgs> TouchesBegan;

        TouchPoint TouchAtIndex(int index);

        void CancelTouch(int id);

        void CancelTouch(int id, bool redispatch);
    }

    public sealed class TouchManager : ITouchManager
    {
        /// <summary>The stand-in screen is taken to have 160 dots per inch.</summary>
        internal const float DotsPerCm = 160.0f / 2.54f;

        private sealed class Pump : MonoBehaviour
        {
            private void Update()
            {
                Current.Sync();
            }
        }

        private static readonly TouchManager s_instance = new TouchManager();
        private static Pump s_pump;

        private readonly List<TouchPoint> m_active = new List<TouchPoint>();
        private readonly Dictionary<int, TouchPoint> m_byFinger = new Dictionary<int, TouchPoint>();
        /// <summary>Fingers whose touch was cancelled while still down, with the frame it comes back on.</summary>
        private readonly Dictionary<int, int> m_cancelledFingers = new Dictionary<int, int>();
        private List<TouchPoint> m_began = new List<TouchPoint>();
        private int m_frame = -1;
        private int m_nextId = 1;
        private EventHandler<TouchEventArgs> m_touchesBegan;

        private TouchManager()
        {
        }

        public static ITouchManager Instance
        {
            get { return s_instance; }
        }

        internal static TouchManager Current
        {
            get
            {
                s_instance.Sync();
                return s_instance;
            }
        }

        /// <summary>The touches that began this frame.</summary>
        internal IList<TouchPoint> Began
        {
            get { return m_began; }
        }

        /// <summary>A copy, so a caller may cancel touches while going through it.</summary>
        public IList<TouchPoint> ActiveTouches
        {
            get
            {
                Sync();
                return m_active.ToArray();
            }
        }

        public int NumberOfTouches
        {
            get
            {
                Sync();
                return m_active.Count;
            }
        }

        public float DotsPerCentimeter
        {
            get { return DotsPerCm; }
        }

        /// <summary>Adding a handler makes sure the hidden pump runs, so the event comes each frame.</summary>
        public event EventHandler<TouchEventArgs> TouchesBegan
        {
            add
            {
                if (s_pump == null)
                {
                    GameObject go = new GameObject("TouchManager");
                    go.hideFlags = HideFlags.HideAndDontSave;
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    s_pump = go.AddComponent<Pump>();
                }
                m_touchesBegan += value;
            }
            remove
            {
                m_touchesBegan -= value;
            }
        }

        /// <summary>Null when fewer touches are down (the camera's navigation reads a lifted finger so).</summary>
        public TouchPoint TouchAtIndex(int index)
        {
            Sync();
            return index < m_active.Count ? m_active[index] : null;
        }

        public void CancelTouch(int id)
        {
            CancelTouch(id, false);
        }

        public void CancelTouch(int id, bool redispatch)
        {
            TouchPoint p = m_active.Find(t => t.Id == id);
            if (p == null)
            {
                return;
            }
            p.m_cancelled = true;
            m_active.Remove(p);
            m_byFinger.Remove(p.m_finger);
            m_cancelledFingers[p.m_finger] = redispatch ? Time.frameCount + 2 : int.MaxValue;
        }

        internal void Sync()
        {
            if (m_frame == Time.frameCount)
            {
                return;
            }
            m_frame = Time.frameCount;
            m_began = new List<TouchPoint>();
            HashSet<int> seen = new HashSet<int>();
            foreach (Touch t in Input.touches)
            {
                seen.Add(t.fingerId);
                bool finished = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
                TouchPoint p;
                m_byFinger.TryGetValue(t.fingerId, out p);
                if (t.phase == TouchPhase.Began)
                {
                    m_cancelledFingers.Remove(t.fingerId);
                    if (p != null)
                    {
                        End(p);
                        p = null;
                    }
                }
                if (p == null)
                {
                    int comesBack;
                    if (finished || (m_cancelledFingers.TryGetValue(t.fingerId, out comesBack) && Time.frameCount < comesBack))
                    {
                        continue;
                    }
                    m_cancelledFingers.Remove(t.fingerId);
                    p = new TouchPoint(m_nextId++, t.fingerId, t.position);
                    m_byFinger[t.fingerId] = p;
                    m_active.Add(p);
                    m_began.Add(p);
                }
                p.Position = t.position;
                if (finished)
                {
                    End(p);
                }
            }
            foreach (TouchPoint p in new List<TouchPoint>(m_byFinger.Values))
            {
                if (!seen.Contains(p.m_finger))
                {
                    End(p);
                }
            }
            foreach (int finger in new List<int>(m_cancelledFingers.Keys))
            {
                if (!seen.Contains(finger))
                {
                    m_cancelledFingers.Remove(finger);
                }
            }
            if (m_began.Count > 0 && m_touchesBegan != null)
            {
                m_touchesBegan(this, new TouchEventArgs(m_began.AsReadOnly()));
            }
        }

        private void End(TouchPoint p)
        {
            p.m_ended = true;
            m_active.Remove(p);
            m_byFinger.Remove(p.m_finger);
        }
    }
}
