// Stand-in for Unity's JsonUtility, written for this project's build. It follows the engine's
// serializer rules: the public fields and the [SerializeField] private ones (not static, readonly
// or [NonSerialized]), base class first; numbers, bools, strings, enums (as numbers), arrays and
// List<T> of those, and nested [Serializable] classes and structs (a missing one is written as a
// fresh instance). Properties, dictionaries and references to engine objects are left out.
// System.Text.Json does the reading and writing of the text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            using (MemoryStream stream = new MemoryStream())
            {
                JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj, obj.GetType());
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (type.IsPrimitive || type == typeof(string) || type.IsEnum || type.IsArray)
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                // Types derived from Object are built here through their constructor, while
                // Unity's FromJson throws for MonoBehaviour and ScriptableObject types.
                object result = Activator.CreateInstance(type, true);
                ReadObject(doc.RootElement, ref result);
                return result;
            }
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t.Assembly != typeof(JsonUtility).Assembly; t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Supported(f.FieldType, true))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static bool IsEngineValue(Type type)
        {
            return type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Quaternion) || type == typeof(Color) || type == typeof(Rect);
        }

        private static bool Supported(Type type, bool allowList)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || IsEngineValue(type))
            {
                return true;
            }
            if (allowList && type.IsArray && type.GetArrayRank() == 1)
            {
                return Supported(type.GetElementType(), false);
            }
            if (allowList && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Supported(type.GetGenericArguments()[0], false);
            }
            // Fields holding Object references are dropped here, whereas Unity writes them as an
            // object holding the instance id.
            return !typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericType
                && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsArray;
        }

        //
        // Writing
        //
        private static void WriteObject(Utf8JsonWriter writer, object obj, Type type)
        {
            writer.WriteStartObject();
            foreach (FieldInfo f in IsEngineValue(type) ? type.GetFields(BindingFlags.Instance | BindingFlags.Public) : Fields(type))
            {
                writer.WritePropertyName(f.Name);
                WriteValue(writer, f.GetValue(obj), f.FieldType);
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, object value, Type type)
        {
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type.IsEnum || type.IsPrimitive)
            {
                object number = type.IsEnum ? Convert.ChangeType(value, Enum.GetUnderlyingType(type), CultureInfo.InvariantCulture) : value;
                string text = number is float ? ((float)number).ToString("R", CultureInfo.InvariantCulture)
                    : number is double ? ((double)number).ToString("R", CultureInfo.InvariantCulture)
                    : number is char ? ((int)(char)number).ToString(CultureInfo.InvariantCulture)
                    : Convert.ToString(number, CultureInfo.InvariantCulture);
                writer.WriteRawValue(text);
            }
            else if (type.IsArray || type.IsGenericType)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(writer, item, element);
                    }
                }
                writer.WriteEndArray();
            }
            else
            {
                // This nesting has no depth limit, so a class with a field of its own type
                // recurses until the stack runs out; Unity stops at a depth of 10.
                WriteObject(writer, value ?? Activator.CreateInstance(type, true), type);
            }
        }

        //
        // Reading
        //
        private static void ReadObject(JsonElement json, ref object target)
        {
            Type type = target.GetType();
            foreach (FieldInfo f in IsEngineValue(type) ? type.GetFields(BindingFlags.Instance | BindingFlags.Public) : Fields(type))
            {
                JsonElement value;
                if (json.TryGetProperty(f.Name, out value))
                {
                    f.SetValue(target, ReadValue(value, f.FieldType, f.GetValue(target)));
                }
            }
        }

        private static object ReadValue(JsonElement json, Type type, object current)
        {
            if (type == typeof(string))
            {
                return json.ValueKind == JsonValueKind.String ? json.GetString() : json.ValueKind == JsonValueKind.Null ? current : json.GetRawText();
            }
            if (type == typeof(bool))
            {
                return json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False ? json.GetBoolean() : current;
            }
            if (type.IsEnum || type.IsPrimitive)
            {
                if (json.ValueKind != JsonValueKind.Number)
                {
                    return current;
                }
                double number = json.GetDouble();
                Type target = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
                object converted = target == typeof(float) || target == typeof(double)
                    ? Convert.ChangeType(number, target, CultureInfo.InvariantCulture)
                    : Convert.ChangeType(Math.Truncate(number), target, CultureInfo.InvariantCulture);
                return type.IsEnum ? Enum.ToObject(type, converted) : converted;
            }
            if (type.IsArray || type.IsGenericType)
            {
                if (json.ValueKind != JsonValueKind.Array)
                {
                    return current;
                }
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonElement item in json.EnumerateArray())
                {
                    list.Add(ReadValue(item, element, element.IsValueType ? Activator.CreateInstance(element) : null));
                }
                if (!type.IsArray)
                {
                    return list;
                }
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (json.ValueKind != JsonValueKind.Object)
            {
                return current;
            }
            object instance = current ?? Activator.CreateInstance(type, true);
            ReadObject(json, ref instance);
            return instance;
        }
    }
}
