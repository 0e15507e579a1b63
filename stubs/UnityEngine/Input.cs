// Stand-in for Unity's Input, written for this project's build. There is no device: the host
// (or a test) queues key presses, pointer taps and clicks on a UI object by its path, and each
// frame of the player loop takes the next queued step, so GetKeyDown, GetMouseButton*,
// mousePosition and the touches read as they would on a device for that frame; a click reaches
// the object's pointer handlers as the event system sends a tap on it, unless a raycast target on
// a canvas drawn over the object's covers it (the event system's raycast stops there); typing fills an input
// field by its path and ends the edit; a drag presses an object by its path, moves the pointer to a
// screen point (the pressed object's drag handler gets each move) and lifts it there; two fingers
// can be down together (a pinch or a twist).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        UpArrow = 273,
        DownArrow = 274,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        RightControl = 305,
        LeftControl = 306
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private sealed class Step
        {
            public KeyCode[] keysDown = new KeyCode[0];
            public KeyCode[] keysHeld = new KeyCode[0];
            public Vector2? pointer;
            public System.Func<Vector2?> secondAt;
            public TouchPhase phase;
            public string clickPath;
            public string typeText;
            public bool press;
            public System.Func<Vector2?> pointerAt;
        }

        private static readonly Queue<Step> s_queue = new Queue<Step>();
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        private static Touch[] s_touches = new Touch[0];
        private static Vector3 s_mousePosition;
        private static Vector2? s_previousSecond;
        private static GameObject s_pressed;

        /// <summary>Presses the keys together for one frame (for example LeftControl with F1).</summary>
        public static void QueueKeys(params KeyCode[] keys)
        {
            KeyCode[] modifiers = keys.Take(keys.Length - 1).ToArray();
            if (modifiers.Length > 0)
            {
                s_queue.Enqueue(new Step { keysDown = modifiers, keysHeld = modifiers });
            }
            s_queue.Enqueue(new Step { keysDown = new[] { keys[keys.Length - 1] }, keysHeld = keys });
        }

        /// <summary>
        /// A click on the active object at this path (for example "SplashScene/LoginPanel/GuestButton");
        /// the inputs after it wait until that object is on the screen, as a player waits for a button.
        /// </summary>
        public static void QueueClick(string path)
        {
            s_queue.Enqueue(new Step { clickPath = path });
        }

        /// <summary>
        /// Types the text into the input field at this path in place of its text and ends the edit,
        /// as selecting the field (which selects all its text), typing and Enter do; like a click,
        /// it waits until the field is on the screen.
        /// </summary>
        public static void QueueType(string path, string text)
        {
            s_queue.Enqueue(new Step { clickPath = path, typeText = text });
        }

        /// <summary>
        /// One frame of a touch at a point worked out when its frame comes (a world object's place on
        /// the screen, say); while it gives no point, this and the inputs after it wait.
        /// </summary>
        public static void QueueTouch(System.Func<Vector2?> at, TouchPhase phase)
        {
            s_queue.Enqueue(new Step { pointerAt = at, phase = phase });
        }

        /// <summary>
        /// One frame of two fingers down together (a pinch or a twist), at points worked out when
        /// the frame comes; the first is the pointer.
        /// </summary>
        public static void QueueTouches(System.Func<Vector2?> at, System.Func<Vector2?> second, TouchPhase phase)
        {
            s_queue.Enqueue(new Step { pointerAt = at, secondAt = second, phase = phase });
        }

        /// <summary>
        /// A drag of the UI object at this path to a screen point: the pointer goes down on the object
        /// (its pointer-down handler), moves to the point over the next 12 frames (the drag handler
        /// of the object pressed gets each move) and is lifted there on the one after (its pointer-up
        /// handler), as the event system does.
        /// </summary>
        public static void QueueDrag(string path, Vector2 to)
        {
            Vector2? from = null;
            s_queue.Enqueue(new Step { clickPath = path, press = true, pointerAt = () => from = GameObject.Find(path).transform.position, phase = TouchPhase.Began });
            for (int step = 1; step <= 12; ++step)
            {
                float t = step / 12.0f;
                s_queue.Enqueue(new Step { pointerAt = () => Vector2.Lerp(from.Value, to, t), phase = TouchPhase.Moved });
            }
            s_queue.Enqueue(new Step { press = true, pointer = to, phase = TouchPhase.Ended });
        }

        /// <summary>Frames with no input.</summary>
        public static void QueueWait(int frames)
        {
            for (int i = 0; i < frames; ++i)
            {
                s_queue.Enqueue(new Step());
            }
        }

        private static void Click(string path)
        {
            GameObject target = GameObject.Find(path);
            Debug.Log("Input: click " + path);
            if (target.transform is RectTransform && target.GetComponentInParent<Canvas>() == null)
            {
                // A UI object under no Canvas is not drawn, so no pointer reaches it.
                Debug.Log("Input: the click on " + path + " is refused: it is under no Canvas");
                return;
            }
            GameObject blocker = InFront(target);
            if (blocker != null)
            {
                Debug.Log("Input: the click on " + path + " stops at " + blocker.name + ", in front of it");
                return;
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        /// <summary>
        /// A raycast target on a canvas drawn over the target's (a higher sorting order) that covers the
        /// target's centre, as the event system's raycast finds it there first; null when nothing is.
        /// </summary>
        private static GameObject InFront(GameObject target)
        {
            RectTransform rect = target.transform as RectTransform;
            Canvas canvas = target.GetComponentInParent<Canvas>();
            if (rect == null || canvas == null || EventSystem.current == null)
            {
                return null;
            }
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            Vector3 centre = (corners[0] + corners[2]) * 0.5f;
            PointerEventData data = new PointerEventData(EventSystem.current);
            Canvas root = canvas.rootCanvas;
            data.position = root.renderMode == RenderMode.ScreenSpaceOverlay || root.worldCamera == null ? centre : root.worldCamera.WorldToScreenPoint(centre);
            List<RaycastResult> hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, hits);
            foreach (RaycastResult hit in hits)
            {
                if (hit.gameObject.GetComponentInParent<Canvas>().SortingOrderDrawn > canvas.SortingOrderDrawn && !hit.gameObject.transform.IsChildOf(target.transform) && !target.transform.IsChildOf(hit.gameObject.transform))
                {
                    return hit.gameObject;
                }
            }
            return null;
        }

        /// <summary>The first object from the target up that handles the event gets it, as ExecuteEvents.ExecuteHierarchy does.</summary>
        private static void Send<T>(GameObject target, System.Action<T> handle) where T : class, IEventSystemHandler
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T[] handlers = t.GetComponents<Component>().OfType<T>().Where(h => !(h is Behaviour) || ((Behaviour)(object)h).isActiveAndEnabled).ToArray();
                if (handlers.Length > 0)
                {
                    foreach (T h in handlers)
                    {
                        // As the event system does, a handler's exception is logged and the others still run.
                        try
                        {
                            handle(h);
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                    return;
                }
            }
        }

        internal static void BeginFrame()
        {
            if (s_queue.Count == 0 || (s_queue.Peek().clickPath != null && GameObject.Find(s_queue.Peek().clickPath) == null))
            {
                return;
            }
            if (s_queue.Peek().pointerAt != null)
            {
                Vector2? at = s_queue.Peek().pointerAt();
                if (!at.HasValue)
                {
                    return;
                }
                s_queue.Peek().pointer = at;
            }
            Step step = s_queue.Dequeue();
            if (step.typeText != null)
            {
                UI.InputField field = GameObject.Find(step.clickPath).GetComponent<UI.InputField>();
                Debug.Log("Input: type \"" + step.typeText + "\" into " + step.clickPath);
                field.text = string.Empty;
                field.Type(step.typeText);
                field.DeactivateInputField();
            }
            else if (step.press)
            {
                PointerEventData data = new PointerEventData(EventSystem.current);
                if (step.phase == TouchPhase.Began)
                {
                    s_pressed = GameObject.Find(step.clickPath);
                    Debug.Log("Input: press " + step.clickPath);
                    Send<IPointerDownHandler>(s_pressed, h => h.OnPointerDown(data));
                }
                else
                {
                    Debug.Log("Input: release at " + step.pointer.Value);
                    Send<IPointerUpHandler>(s_pressed, h => h.OnPointerUp(data));
                    s_pressed = null;
                }
            }
            else if (s_pressed != null && step.phase == TouchPhase.Moved)
            {
                PointerEventData data = new PointerEventData(EventSystem.current);
                data.position = step.pointer.Value;
                data.delta = step.pointer.Value - (Vector2)s_mousePosition;
                Send<IDragHandler>(s_pressed, h => h.OnDrag(data));
            }
            else if (step.clickPath != null)
            {
                Click(step.clickPath);
            }
            foreach (KeyCode k in step.keysDown)
            {
                s_down.Add(k);
            }
            foreach (KeyCode k in step.keysHeld)
            {
                s_held.Add(k);
            }
            if (step.pointer.HasValue)
            {
                Vector2 previous = s_mousePosition;
                s_mousePosition = step.pointer.Value;
                Touch touch = new Touch();
                touch.fingerId = 0;
                touch.position = step.pointer.Value;
                touch.deltaPosition = step.phase == TouchPhase.Began ? Vector2.zero : step.pointer.Value - previous;
                touch.phase = step.phase;
                s_touches = new[] { touch };
                if (step.secondAt != null)
                {
                    Touch second = touch;
                    second.fingerId = 1;
                    second.position = step.secondAt().Value;
                    second.deltaPosition = step.phase == TouchPhase.Began || s_previousSecond == null ? Vector2.zero : second.position - s_previousSecond.Value;
                    s_previousSecond = second.position;
                    s_touches = new[] { touch, second };
                }
                if (step.phase == TouchPhase.Began)
                {
                    s_down.Add(KeyCode.None);
                }
            }
        }

        internal static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
            if (s_touches.Length > 0 && (s_touches[0].phase == TouchPhase.Ended || s_touches[0].phase == TouchPhase.Canceled))
            {
                s_touches = new Touch[0];
                s_previousSecond = null;
            }
            else if (s_touches.Length > 0)
            {
                s_touches = s_touches.Select(t =>
                {
                    t.phase = TouchPhase.Stationary;
                    t.deltaPosition = Vector2.zero;
                    return t;
                }).ToArray();
            }
            // A key stays held only while the next step holds it too.
            KeyCode[] next = s_queue.Count == 0 ? new KeyCode[0] : s_queue.Peek().keysHeld;
            foreach (KeyCode k in s_held.Where(k => !next.Contains(k)).ToArray())
            {
                s_up.Add(k);
                s_held.Remove(k);
            }
        }

        internal static void Reset()
        {
            s_queue.Clear();
            s_down.Clear();
            s_held.Clear();
            s_up.Clear();
            s_touches = new Touch[0];
            s_mousePosition = Vector3.zero;
            s_previousSecond = null;
            s_pressed = null;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && s_down.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return key != KeyCode.None && s_held.Contains(key);
        }

        public static bool anyKey
        {
            get { return s_held.Count > 0 || s_touches.Length > 0; }
        }

        public static bool anyKeyDown
        {
            get { return s_down.Count > 0; }
        }

        public static Vector3 mousePosition
        {
            get { return s_mousePosition; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_touches.Length > 0 && s_touches[0].phase == TouchPhase.Began;
        }

        /// <summary>Held from the frame it goes down until the frame it is lifted, which reads GetMouseButtonUp instead.</summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_touches.Length > 0 && s_touches[0].phase != TouchPhase.Ended && s_touches[0].phase != TouchPhase.Canceled;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_touches.Length > 0 && s_touches[0].phase == TouchPhase.Ended;
        }

        public static int touchCount
        {
            get { return s_touches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_touches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return s_touches[index];
        }
    }
}
