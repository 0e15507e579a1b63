// The engine's deserialization, done by hand: sets a component's serialized field by name, as
// Unity fills it from the scene file before Awake (the field found as the prefab reader finds it).
using System;
using System.Reflection;

namespace Beldabex.Tests
{
    internal static class Serialized
    {
        public static T Set<T>(T target, string field, object value)
        {
            FieldInfo f = UnityEngine.PrefabReader.FindField(target.GetType(), field);
            if (f == null)
            {
                throw new ArgumentException(target.GetType().Name + " has no field " + field);
            }
            f.SetValue(target, value);
            return target;
        }
    }
}
