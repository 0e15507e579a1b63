// Stand-in for Unity's UnityEngine.Events (UnityAction and UnityEvent), written for this
// project's build: an event keeps its listeners and Invoke calls each of them in order, after
// the persistent calls a prefab or scene sets up (a target object's method by name, with a fixed
// argument (m_Argument, or m_ObjectArgument for an object) or the event's own).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        [SerializeField] private Object m_Target;
        [SerializeField] private string m_MethodName;
        [SerializeField] private string m_Argument;
        [SerializeField] private Object m_ObjectArgument;

        internal void Invoke(object[] eventArgs)
        {
            if (!Object.IsAlive(m_Target))
            {
                return;
            }
            // This stub picks the first public instance method with the name and at most one
            // parameter, and runs every call. Unity matches the method by the argument mode and
            // type stored with the call, and skips calls whose state is Off.
            MethodInfo method = m_Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == m_MethodName && m.GetParameters().Length <= 1);
            if (method == null)
            {
                Debug.LogError("Persistent call: " + m_Target.GetType().Name + " has no method " + m_MethodName);
                return;
            }
            ParameterInfo[] parameters = method.GetParameters();
            // The argument comes from m_ObjectArgument, then from m_Argument converted to the
            // parameter's type, then from the event. Unity instead takes it from the call's
            // recorded mode.
            object[] args = parameters.Length == 0 ? new object[0]
                : m_ObjectArgument != null ? new object[] { m_ObjectArgument }
                : m_Argument != null ? new[] { Convert.ChangeType(m_Argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) }
                : eventArgs;
            try
            {
                method.Invoke(m_Target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private readonly List<Delegate> m_listeners = new List<Delegate>();

        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        protected void InvokePersistent(params object[] eventArgs)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                call.Invoke(eventArgs);
            }
        }

        protected void AddDelegate(Delegate d)
        {
            if (d != null)
            {
                m_listeners.Add(d);
            }
        }

        protected void RemoveDelegate(Delegate d)
        {
            m_listeners.Remove(d);
        }

        protected Delegate[] Listeners
        {
            get { return m_listeners.ToArray(); }
        }

        public void RemoveAllListeners()
        {
            m_listeners.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            InvokePersistent();
            foreach (Delegate d in Listeners)
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (Delegate d in Listeners)
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
