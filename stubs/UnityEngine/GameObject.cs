// Stand-in for Unity's UnityEngine.GameObject, written for this project's build: a named object
// holding components and a Transform, with its own and inherited active state. Activation runs
// the components' Awake/OnEnable/OnDisable through the stand-in's player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> m_components = new List<Component>();
        private Transform m_transform;
        private bool m_activeSelf = true;
        private bool m_constructing;
        internal int m_sceneHandle;

        public GameObject(string name) : this(name, false, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)), true)
        {
            foreach (Type t in components)
            {
                if (t != typeof(Transform) && t != typeof(RectTransform))
                {
                    AddComponentRaw(t);
                }
            }
            FinishConstruction();
        }

        internal GameObject(string name, bool rectTransform, bool constructing)
        {
            base.name = name;
            tag = "Untagged";
            m_constructing = constructing;
            m_sceneHandle = SceneManagement.SceneManager.CreationSceneHandle;
            m_transform = rectTransform ? new RectTransform() : new Transform();
            m_transform.Attach(this);
            m_components.Add(m_transform);
            PlayerLoop.Register(this);
        }

        internal List<Component> ComponentList
        {
            get { return m_components; }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted here, whereas Unity throws when the tag being set is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get; set; }

        /// <summary>
        /// Any int is stored in this stub. Unity accepts only layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                // While the params constructor is still adding its components, the object and its
                // descendants read as inactive here. In Unity, a new GameObject is active as soon
                // as it exists, and each added component wakes as it is added.
                if (m_destroyed || m_constructing || !m_activeSelf)
                {
                    return false;
                }
                Transform parent = m_transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            PlayerLoop.ActiveChanged(this, wasActive);
        }

        internal void SetActiveSelfRaw(bool value)
        {
            m_activeSelf = value;
        }

        internal void FinishConstruction()
        {
            foreach (Transform t in m_transform.SelfAndDescendants())
            {
                t.gameObject.m_constructing = false;
            }
            PlayerLoop.ActiveChanged(this, false);
        }

        internal void MoveToScene(int handle)
        {
            foreach (Transform t in m_transform.SelfAndDescendants())
            {
                t.gameObject.m_sceneHandle = handle;
            }
        }

        internal void ReplaceTransform(Transform replacement)
        {
            m_transform.CopyLocalTo(replacement);
            replacement.Attach(this);
            m_transform.MoveHierarchyTo(replacement);
            m_components[m_components.IndexOf(m_transform)] = replacement;
            m_transform.m_destroyed = true;
            m_transform = replacement;
        }

        //
        // Components
        //
        /// <summary>
        /// Unity's serializer never leaves a serialized array, list or serializable class (a
        /// UnityEvent, say) null on a component it makes: they start empty.
        /// </summary>
        private static void FillSerializedDefaults(Component c)
        {
            foreach (FieldInfo f in Cloner.SerializedFields(c.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) != null || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface)
                {
                    continue;
                }
                if (t.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null && !(t.Namespace ?? "").StartsWith("System")))
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
        }

        internal Component AddComponentRaw(Type type, bool addRequired = true)
        {
            if (type == typeof(RectTransform))
            {
                if (!(m_transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return m_transform;
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            c.Attach(this);
            m_components.Add(c);
            FillSerializedDefaults(c);
            foreach (RequireComponent require in addRequired ? type.GetCustomAttributes(typeof(RequireComponent), true) : new object[0])
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponentRaw(require.m_Type0);
                }
            }
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentRaw(componentType);
            PlayerLoop.ComponentAdded(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal void RemoveComponent(Component c)
        {
            m_components.Remove(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T && Object.IsAlive(c))
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && Object.IsAlive(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return m_components.Where(c => c is T && Object.IsAlive(c)).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return m_components.Where(c => type.IsInstanceOfType(c) && Object.IsAlive(c)).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentsInChildren(type, false).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            foreach (Transform t in m_transform.SelfAndDescendants())
            {
                GameObject go = t.gameObject;
                if (includeInactive || go.activeInHierarchy)
                {
                    found.AddRange(go.GetComponents(type));
                }
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T c = t.gameObject.GetComponent<T>();
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return default(T);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        //
        // Messages
        //
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                if (c is MonoBehaviour && PlayerLoop.Invoke(c, methodName, value))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        //
        // Lookups
        //
        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in PlayerLoop.GameObjects)
            {
                if (!go.activeInHierarchy || go.name != path[path.Length - 1])
                {
                    continue;
                }
                Transform t = go.transform;
                bool match = true;
                for (int i = path.Length - 2; i >= 0; --i)
                {
                    t = t.parent;
                    if (t == null || t.name != path[i])
                    {
                        match = false;
                        break;
                    }
                }
                if (match && (!name.StartsWith("/") || t.parent == null))
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined simply finds no objects in this stub, unlike Unity, which
            // throws for an undefined tag.
            return PlayerLoop.GameObjects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
