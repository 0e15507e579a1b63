// Part of the Unity stand-in, written for this project's build: the player loop. It keeps the
// live objects, sends the lifecycle messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI,
// OnDisable, OnDestroy), resumes coroutines on their yield instructions, sends
// the 2D trigger messages, moves animators, audio and particles on, and destroys objects at the
// end of the frame. An exception in one callback is logged, as Unity
// logs it, and the loop goes on. The host (or a test) drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the registered game objects, scriptable objects, running coroutines and timed
    /// destructions. RunFrame walks them in a fixed order: time, pending scene loads, Start around
    /// the frame's input, trigger contacts, Update, coroutines waiting for a frame, seconds,
    /// another coroutine or an operation, animators, audio and particles, LateUpdate, OnGUI,
    /// end-of-frame coroutines, and finally the destructions that are due. Messages are found by
    /// reflection and cached per type and name. Activation and enable changes send Awake, OnEnable
    /// and OnDisable, and deactivating an object stops its coroutines.
    /// </summary>
    public static class PlayerLoop
    {
        private enum Wait
        {
            None,
            NextFrame,
            Seconds,
            EndOfFrame,
            Coroutine,
            Operation
        }

        private sealed class Routine
        {
            public Coroutine handle;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Wait wait;
            public float resumeAt;
            public Coroutine waitCoroutine;
            public AsyncOperation waitOperation;
        }

        private static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        private static readonly List<ScriptableObject> s_scriptableObjects = new List<ScriptableObject>();
        private static readonly List<Routine> s_routines = new List<Routine>();
        private static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        /// <summary>Set by Application.Quit; the host stops its loop on it.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static IEnumerable<GameObject> GameObjects
        {
            get { return s_gameObjects.ToArray(); }
        }

        internal static IEnumerable<ScriptableObject> ScriptableObjects
        {
            get { return s_scriptableObjects.ToArray(); }
        }

        /// <summary>The root objects of every loaded scene, for the host's text view of the screen.</summary>
        public static GameObject[] RootObjects
        {
            get { return s_gameObjects.Where(g => g.transform.parent == null).ToArray(); }
        }

        internal static void Register(GameObject go)
        {
            s_gameObjects.Add(go);
        }

        internal static void Register(ScriptableObject so)
        {
            s_scriptableObjects.Add(so);
        }

        internal static void Track(Object o)
        {
            ScriptableObject so = o as ScriptableObject;
            if (so != null)
            {
                Register(so);
            }
        }

        //
        // Driving the loop
        //
        public static void RunFrame()
        {
            Time.Advance();
            SceneManagement.SceneManager.ProcessPending();
            // Start comes before the frame's input reaches the UI (as the event system's Update
            // follows it), and again for what that input created.
            StartNew();
            Input.BeginFrame();
            StartNew();
            Physics2D.Simulate();
            // No FixedUpdate is sent at any point in the frame, unlike Unity, which calls it on
            // the fixed timestep before Update.
            CallOnStarted("Update");
            ResumeRoutines(false);
            AdvanceEngineComponents();
            CallOnStarted("LateUpdate");
            GUI.Labels.Clear();
            // OnGUI is sent once per frame here, unlike Unity, which sends it at least twice, for
            // the layout and repaint events, and again for each input event.
            CallOnStarted("OnGUI");
            ResumeRoutines(true);
            ProcessDestroyQueue();
            Input.EndFrame();
        }

        /// <summary>A frame's message to each started, active and enabled behaviour.</summary>
        private static void CallOnStarted(string name)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_started && mb.isActiveAndEnabled)
                {
                    CallMessage(mb, name);
                }
            }
        }

        private static void StartNew()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.m_started && mb.isActiveAndEnabled)
                {
                    mb.m_started = true;
                    CallMessage(mb, "Start");
                }
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; ++i)
            {
                RunFrame();
            }
        }

        /// <summary>Runs frames until the condition holds; false if it did not within maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; ++i)
            {
                if (condition())
                {
                    return true;
                }
                RunFrame();
            }
            return condition();
        }

        /// <summary>Destroys every object and starts time, scenes, input and the data path afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_gameObjects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            foreach (ScriptableObject so in s_scriptableObjects.ToArray())
            {
                DestroyNow(so);
            }
            s_gameObjects.Clear();
            s_scriptableObjects.Clear();
            s_routines.Clear();
            s_destroyQueue.Clear();
            QuitRequested = false;
            Time.Reset();
            Application.ResetPaths();
            Input.Reset();
            GUI.Labels.Clear();
            Physics2D.Reset();
            SceneManagement.SceneManager.Reset();
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_gameObjects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.ComponentList.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>The engine's own per-frame work after Update: animators, audio sources and
        /// particle systems on active objects move on.</summary>
        private static void AdvanceEngineComponents()
        {
            foreach (GameObject go in s_gameObjects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.ComponentList.ToArray())
                {
                    Animator animator = c as Animator;
                    AudioSource audio = c as AudioSource;
                    ParticleSystem particles = c as ParticleSystem;
                    if (animator != null && animator.enabled)
                    {
                        animator.Update(Time.deltaTime);
                    }
                    else if (audio != null && audio.enabled)
                    {
                        audio.Advance(Time.unscaledDeltaTime);
                    }
                    else if (particles != null)
                    {
                        particles.Advance(Time.deltaTime);
                    }
                }
            }
        }

        //
        // Messages
        //
        private static MethodInfo FindMethod(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo method;
            if (!s_methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        .OrderBy(m => m.GetParameters().Length)
                        .FirstOrDefault();
                }
                s_methods[key] = method;
            }
            return method;
        }

        private static object CallMethod(object target, MethodInfo method, object arg)
        {
            object[] args = method.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return null;
        }

        /// <summary>Calls a lifecycle message; one returning IEnumerator runs as a coroutine, as in Unity.</summary>
        internal static void CallMessage(object target, string name)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null)
            {
                return;
            }
            IEnumerator routine = CallMethod(target, method, null) as IEnumerator;
            MonoBehaviour mb = target as MonoBehaviour;
            // Any message that returns an IEnumerator, Awake or Update included, is started as a
            // coroutine here, unlike Unity, which refuses a coroutine for Awake, Update and the
            // other per-frame messages and logs an error.
            if (routine != null && mb != null)
            {
                mb.StartCoroutine(routine);
            }
        }

        /// <summary>SendMessage: true when the target had the method.</summary>
        internal static bool Invoke(object target, string name, object arg)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null)
            {
                return false;
            }
            IEnumerator routine = CallMethod(target, method, arg) as IEnumerator;
            MonoBehaviour mb = target as MonoBehaviour;
            if (routine != null && mb != null)
            {
                mb.StartCoroutine(routine);
            }
            return true;
        }

        internal static IEnumerator CallRoutine(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo method = FindMethod(mb.GetType(), name);
            return method != null ? CallMethod(mb, method, arg) as IEnumerator : null;
        }

        /// <summary>Sends a message to every live MonoBehaviour (OnApplicationPause, OnApplicationQuit, ...).</summary>
        public static void Broadcast(string name, object arg = null)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                Invoke(mb, name, arg);
            }
        }

        //
        // Activation
        //
        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && c.gameObject.activeInHierarchy)
            {
                Activate(mb);
            }
        }

        private static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                CallMessage(mb, "Awake");
            }
            if (mb.enabled && !mb.m_onEnableCalled && Object.IsAlive(mb) && mb.gameObject.activeInHierarchy)
            {
                mb.m_onEnableCalled = true;
                CallMessage(mb, "OnEnable");
            }
        }

        private static void Deactivate(MonoBehaviour mb)
        {
            if (mb.m_onEnableCalled)
            {
                mb.m_onEnableCalled = false;
                CallMessage(mb, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool nowActive = go.activeInHierarchy;
            if (nowActive == wasActive)
            {
                return;
            }
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                if (!PathActive(t, go.transform))
                {
                    continue;
                }
                foreach (Component c in t.gameObject.ComponentList.ToArray())
                {
                    if (!nowActive)
                    {
                        c.EngineDisabled();
                    }
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || !Object.IsAlive(mb))
                    {
                        continue;
                    }
                    if (nowActive)
                    {
                        Activate(mb);
                    }
                    else
                    {
                        Deactivate(mb);
                        StopCoroutines(mb, r => true);
                    }
                }
            }
        }

        private static bool PathActive(Transform t, Transform top)
        {
            for (; t != top; t = t.parent)
            {
                if (!t.gameObject.activeSelf)
                {
                    return false;
                }
            }
            return true;
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.enabled)
            {
                b.EngineDisabled();
            }
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || b.gameObject == null || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled)
            {
                Activate(mb);
            }
            else
            {
                Deactivate(mb);
            }
        }

        //
        // Coroutines
        //
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine();
            r.handle = new Coroutine();
            r.handle.m_owner = owner;
            r.stack.Push(routine);
            s_routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Routine r in s_routines.ToArray())
            {
                if (r.handle.m_owner == (object)owner && match(r.handle))
                {
                    Finish(r);
                }
            }
        }

        private static void Finish(Routine r)
        {
            r.handle.m_done = true;
            r.stack.Clear();
            s_routines.Remove(r);
        }

        private static void Step(Routine r)
        {
            while (!r.handle.m_done)
            {
                if (!Object.IsAlive(r.handle.m_owner))
                {
                    Finish(r);
                    return;
                }
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(r);
                    return;
                }
                if (r.handle.m_done)
                {
                    return;
                }
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0)
                    {
                        Finish(r);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                r.wait = Wait.NextFrame;
                if (y == null)
                {
                    return;
                }
                WaitForSeconds seconds = y as WaitForSeconds;
                if (seconds != null)
                {
                    r.wait = Wait.Seconds;
                    r.resumeAt = Time.time + seconds.m_Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    r.wait = Wait.EndOfFrame;
                    return;
                }
                Coroutine c = y as Coroutine;
                if (c != null)
                {
                    if (c.m_done)
                    {
                        continue;
                    }
                    r.wait = Wait.Coroutine;
                    r.waitCoroutine = c;
                    return;
                }
                AsyncOperation op = y as AsyncOperation;
                if (op != null)
                {
                    r.wait = Wait.Operation;
                    r.waitOperation = op;
                    return;
                }
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    r.stack.Push(nested);
                    continue;
                }
                // Anything else (a number, ...) waits one frame.
                return;
            }
        }

        private static void ResumeRoutines(bool endOfFrame)
        {
            foreach (Routine r in s_routines.ToArray())
            {
                if (r.handle.m_done)
                {
                    continue;
                }
                bool ready;
                switch (r.wait)
                {
                    case Wait.EndOfFrame:
                        ready = endOfFrame;
                        break;
                    case Wait.Seconds:
                        ready = !endOfFrame && Time.time >= r.resumeAt;
                        break;
                    case Wait.Coroutine:
                        ready = !endOfFrame && r.waitCoroutine.m_done;
                        break;
                    case Wait.Operation:
                        ready = !endOfFrame && r.waitOperation.isDone;
                        break;
                    default:
                        ready = !endOfFrame;
                        break;
                }
                if (ready)
                {
                    Step(r);
                }
            }
        }

        //
        // Destruction
        //
        internal static void QueueDestroy(Object obj, float at)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
        }

        private static void ProcessDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> pair in s_destroyQueue.ToArray())
            {
                if (pair.Value <= Time.time)
                {
                    s_destroyQueue.Remove(pair);
                    if (Object.IsAlive(pair.Key))
                    {
                        DestroyNow(pair.Key);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<Transform> all = go.transform.SelfAndDescendants().ToList();
                if (go.activeInHierarchy)
                {
                    foreach (Transform t in all)
                    {
                        foreach (MonoBehaviour mb in t.gameObject.ComponentList.OfType<MonoBehaviour>().ToArray())
                        {
                            Deactivate(mb);
                        }
                    }
                }
                foreach (Transform t in all)
                {
                    foreach (Component c in t.gameObject.ComponentList.ToArray())
                    {
                        DestroyComponent(c);
                    }
                }
                go.transform.SetParentRaw(null);
                foreach (Transform t in all)
                {
                    t.gameObject.m_destroyed = true;
                    s_gameObjects.Remove(t.gameObject);
                }
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb != null)
                {
                    Deactivate(mb);
                }
                DestroyComponent(component);
                component.gameObject.RemoveComponent(component);
                return;
            }
            ScriptableObject so = obj as ScriptableObject;
            if (so != null)
            {
                CallMessage(so, "OnDisable");
                CallMessage(so, "OnDestroy");
                s_scriptableObjects.Remove(so);
            }
            obj.m_destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, r => true);
                if (mb.m_awoken)
                {
                    CallMessage(mb, "OnDestroy");
                }
            }
            c.m_destroyed = true;
        }
    }
}
