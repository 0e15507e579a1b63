// Replacement for TinyJSON's Variant.Make conversion, written for this project's build: turns a
// parsed Variant into a .NET value of a requested type by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace TinyJSON
{
	internal static class Maker
	{
		/// <summary>
		/// Supported targets: Variant types (the value itself); object (string, bool, long or double,
		/// Dictionary&lt;string, object&gt;, List&lt;object&gt;); string; bool, char and the number types;
		/// enums (by name or number); Nullable&lt;T&gt;; arrays and List-like collections;
		/// dictionaries; and plain classes or structs, by field name (public or not) and by settable
		/// public property name. A JSON null gives null (or the default of a value type).
		/// Anything that does not fit throws InvalidCastException or FormatException.
		/// </summary>
		internal static object Make(Variant value, Type type)
		{
			if (value == null)
			{
				return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
			}
			if (type.IsInstanceOfType(value) && type != typeof(object))
			{
				return value;
			}
			if (type == typeof(object))
			{
				return MakeNatural(value);
			}
			Type underlying = Nullable.GetUnderlyingType(type);
			if (underlying != null)
			{
				return Make(value, underlying);
			}
			if (type == typeof(string))
			{
				return value.ToString();
			}
			if (type.IsEnum)
			{
				return MakeEnum(value, type);
			}
			if (type == typeof(bool))
			{
				return value.ToBoolean();
			}
			if (type == typeof(char))
			{
				string s = value.ToString();
				if (s.Length != 1)
				{
					throw new InvalidCastException("TinyJSON: \"" + s + "\" is not a single character.");
				}
				return s[0];
			}
			if (type == typeof(float))
			{
				return (float)value.ToDouble();
			}
			if (type == typeof(double))
			{
				return value.ToDouble();
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				return Convert.ChangeType(value.ToDecimal(), type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray)
			{
				Type elementType = type.GetElementType();
				IList items = MakeList(Expect<ProxyArray>(value, type), typeof(List<>).MakeGenericType(elementType), elementType);
				Array array = Array.CreateInstance(elementType, items.Count);
				items.CopyTo(array, 0);
				return array;
			}
			Type[] dictionaryArgs = GenericArguments(type, typeof(IDictionary<,>));
			if (dictionaryArgs != null)
			{
				Type concrete = type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(dictionaryArgs) : type;
				return MakeDictionary(Expect<ProxyObject>(value, type), concrete, dictionaryArgs[0], dictionaryArgs[1]);
			}
			Type[] listArgs = GenericArguments(type, typeof(IList<>)) ?? GenericArguments(type, typeof(ICollection<>)) ?? GenericArguments(type, typeof(IEnumerable<>));
			if (listArgs != null)
			{
				Type concrete = type.IsInterface ? typeof(List<>).MakeGenericType(listArgs) : type;
				if (!typeof(IList).IsAssignableFrom(concrete))
				{
					throw new InvalidCastException("TinyJSON: cannot fill collection type " + type + ".");
				}
				return MakeList(Expect<ProxyArray>(value, type), concrete, listArgs[0]);
			}
			if (type.IsInterface || type.IsAbstract)
			{
				throw new InvalidCastException("TinyJSON: cannot create an instance of " + type + ".");
			}
			return MakeObject(Expect<ProxyObject>(value, type), type);
		}

		static T Expect<T>(Variant value, Type target) where T : Variant
		{
			T result = value as T;
			if (result == null)
			{
				throw new InvalidCastException("TinyJSON: cannot make " + target + " from " + value.GetType().Name + ".");
			}
			return result;
		}

		/// <summary>The generic arguments of the interface definition if type is or implements it, else null.</summary>
		static Type[] GenericArguments(Type type, Type definition)
		{
			if (type.IsGenericType && type.GetGenericTypeDefinition() == definition)
			{
				return type.GetGenericArguments();
			}
			foreach (Type iface in type.GetInterfaces())
			{
				if (iface.IsGenericType && iface.GetGenericTypeDefinition() == definition)
				{
					return iface.GetGenericArguments();
				}
			}
			return null;
		}

		static object MakeNatural(Variant value)
		{
			ProxyObject obj = value as ProxyObject;
			if (obj != null)
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (KeyValuePair<string, Variant> pair in obj)
				{
					dict[pair.Key] = pair.Value == null ? null : MakeNatural(pair.Value);
				}
				return dict;
			}
			ProxyArray array = value as ProxyArray;
			if (array != null)
			{
				List<object> list = new List<object>();
				foreach (Variant item in array)
				{
					list.Add(item == null ? null : MakeNatural(item));
				}
				return list;
			}
			ProxyNumber number = value as ProxyNumber;
			if (number != null)
			{
				long integer;
				if (number.TryGetInt64(out integer))
				{
					return integer;
				}
				return number.ToDouble();
			}
			if (value is ProxyBoolean)
			{
				return value.ToBoolean();
			}
			return value.ToString();
		}

		static object MakeEnum(Variant value, Type type)
		{
			if (value is ProxyString)
			{
				return Enum.Parse(type, value.ToString(), false);
			}
			return Enum.ToObject(type, value.ToInt64());
		}

		static IList MakeList(ProxyArray array, Type concrete, Type elementType)
		{
			IList list = (IList)Activator.CreateInstance(concrete);
			foreach (Variant item in array)
			{
				list.Add(Make(item, elementType));
			}
			return list;
		}

		static object MakeDictionary(ProxyObject obj, Type concrete, Type keyType, Type valueType)
		{
			IDictionary dict = Activator.CreateInstance(concrete) as IDictionary;
			if (dict == null)
			{
				throw new InvalidCastException("TinyJSON: cannot fill dictionary type " + concrete + ".");
			}
			foreach (KeyValuePair<string, Variant> pair in obj)
			{
				object key = keyType == typeof(string) ? pair.Key
					: keyType.IsEnum ? Enum.Parse(keyType, pair.Key, false)
					: Convert.ChangeType(pair.Key, keyType, CultureInfo.InvariantCulture);
				dict[key] = Make(pair.Value, valueType);
			}
			return dict;
		}

		/// <summary>Fills fields (public or not) and settable public properties whose names are keys of obj.</summary>
		static object MakeObject(ProxyObject obj, Type type)
		{
			object instance = Activator.CreateInstance(type, true);
			foreach (MemberInfo member in Members.Of(type, false, true))
			{
				if (!obj.ContainsKey(member.Name))
				{
					continue;
				}
				FieldInfo field = member as FieldInfo;
				if (field != null)
				{
					field.SetValue(instance, Make(obj[member.Name], field.FieldType));
					continue;
				}
				PropertyInfo property = (PropertyInfo)member;
				MethodInfo setter = property.GetSetMethod(false);
				if (setter != null)
				{
					property.SetValue(instance, Make(obj[member.Name], property.PropertyType), null);
				}
			}
			return instance;
		}
	}
}
