// Stand-in for Unity's AndroidJavaClass and AndroidJavaObject, written for this project's build.
// There is no Android runtime here: each call is logged (the class or field, the method, the
// arguments) and does nothing; GetStatic of an object hands back a stand-in object named after
// the field, and the other calls return the type's default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_name;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_name = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Log(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Log(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("AndroidJavaObject: " + m_name + "." + fieldName);
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(m_name + "." + fieldName);
            }
            return default(T);
        }

        public void Dispose()
        {
        }

        private void Log(string methodName, object[] args)
        {
            Debug.Log("AndroidJavaObject: " + m_name + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
