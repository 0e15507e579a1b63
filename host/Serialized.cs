// The engine's deserialization, done by hand: sets a component's serialized field by name, as
// Unity fills it from the scene file before Awake.
using System;
using System.Reflection;

namespace Host
{
    public static class Serialized
    {
        public static T Set<T>(T target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return target;
                }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }
    }
}
