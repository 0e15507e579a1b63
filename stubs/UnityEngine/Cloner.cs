// Part of the Unity stand-in: what Object.Instantiate does. It copies a GameObject with its
// children and components, copies serialized fields the way Unity's serializer would, and points
// references to objects inside the original at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;

        public static Transform TransformOf(Object o)
        {
            GameObject go = o as GameObject;
            if (go != null)
            {
                return go.transform;
            }
            Component c = o as Component;
            return c != null ? c.transform : null;
        }

        public static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component != null)
            {
                go = component.gameObject;
            }
            if (go != null)
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                GameObject clone = CloneTree(go, map);
                clone.name = go.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    Component from = pair.Key as Component;
                    if (from != null && !(from is Transform))
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
                if (parent != null)
                {
                    if (worldPositionStays)
                    {
                        // The clone starts where the original stands in the world, and keeps that place under its parent.
                        clone.transform.position = go.transform.position;
                        clone.transform.rotation = go.transform.rotation;
                        clone.transform.localScale = go.transform.lossyScale;
                    }
                    clone.transform.SetParent(parent, worldPositionStays);
                }
                clone.FinishConstruction();
                return component != null ? map[component] : clone;
            }

            Object copy;
            ScriptableObject so = original as ScriptableObject;
            if (so != null)
            {
                copy = ScriptableObject.CreateInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>());
            }
            else
            {
                // Any other object gets a shallow member-by-member copy here, so reference-type
                // fields are shared by the original and the clone, unlike Unity, which duplicates
                // the asset's data.
                copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                PlayerLoop.Track(copy);
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, source.transform is RectTransform, true);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.SetActiveSelfRaw(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            source.transform.CopyLocalTo(clone.transform);
            foreach (Component c in source.ComponentList)
            {
                if (c is Transform)
                {
                    continue;
                }
                // The original's required components are copied with it, so none is added twice.
                Component copy = clone.AddComponentRaw(c.GetType(), false);
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)copy).SetEnabledRaw(b.enabled);
                }
                map[c] = copy;
            }
            foreach (Transform child in source.transform.Children)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.SetParentRaw(clone.transform);
            }
            return clone;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                    || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform))
                {
                    yield break;
                }
                bool standIn = t.Assembly == typeof(Cloner).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (standIn || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value;
                if (TryCopy(f.GetValue(from), f.FieldType, map, 0, out value))
                {
                    f.SetValue(to, value);
                }
            }
        }

        private static bool TryCopy(object value, Type declared, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            // A null field stays null in the clone; Unity's serializer does not keep null for a
            // field of a [Serializable] class and gives the clone a new default instance instead.
            if (value == null)
            {
                return true;
            }
            Object obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                if (map.TryGetValue(obj, out mapped))
                {
                    copy = mapped;
                }
                return true;
            }
            // The value's runtime type is copied, not the field's declared one, so a derived
            // instance in a base-typed field stays derived; Unity's serializer, outside
            // SerializeReference, keeps only the declared type's data.
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
            {
                return true;
            }
            if (depth > MaxDepth)
            {
                return false;
            }
            Array array = value as Array;
            if (array != null)
            {
                Type element = type.GetElementType();
                Array newArray = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; ++i)
                {
                    object item;
                    TryCopy(array.GetValue(i), element, map, depth + 1, out item);
                    newArray.SetValue(item, i);
                }
                copy = newArray;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                Type element = type.GetGenericArguments()[0];
                foreach (object item in (IList)value)
                {
                    object itemCopy;
                    TryCopy(item, element, map, depth + 1, out itemCopy);
                    list.Add(itemCopy);
                }
                copy = list;
                return true;
            }
            // Any struct outside System is copied field by field here, marked [Serializable] or
            // not; Unity serializes a custom struct only when it carries [Serializable] and
            // otherwise does not copy it.
            if (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false))
            {
                if (type.Namespace != null && type.Namespace.StartsWith("System"))
                {
                    return type.IsValueType;
                }
                object instance = type.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(type);
                if (!type.IsValueType)
                {
                    ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    if (ctor != null)
                    {
                        instance = ctor.Invoke(null);
                    }
                }
                // A base class's private fields (a UnityEvent's persistent calls) are serialized too.
                foreach (FieldInfo f in AllFields(type))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    object fieldCopy;
                    if (TryCopy(f.GetValue(value), f.FieldType, map, depth + 1, out fieldCopy))
                    {
                        f.SetValue(instance, fieldCopy);
                    }
                }
                copy = instance;
                return true;
            }
            // Not something Unity serializes: the clone keeps what its own constructor set.
            return false;
        }
    }
}
