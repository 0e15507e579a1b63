// Stand-in for Unity's ScriptableObject, written for this project's build: CreateInstance makes
// the object and sends it Awake and OnEnable, as Unity does.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            PlayerLoop.Register(so);
            PlayerLoop.CallMessage(so, "Awake");
            PlayerLoop.CallMessage(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}
