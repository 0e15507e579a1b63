// Replacement for TinyJSON's encoder, written for this project's build: writes .NET values as JSON
// by reflection, following EncoderOptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace TinyJSON
{
	internal sealed class Encoder
	{
		const int MaxDepth = 256;

		readonly StringBuilder sb = new StringBuilder();
		readonly EncoderOptions options;
		int indent;

		Encoder(EncoderOptions options)
		{
			this.options = options;
		}

		bool Has(EncoderOptions option)
		{
			return (options & option) == option;
		}

		internal static string Encode(object value, EncoderOptions options)
		{
			Encoder encoder = new Encoder(options);
			encoder.Write(value, 0);
			return encoder.sb.ToString();
		}

		void Write(object value, int depth)
		{
			if (depth > MaxDepth)
			{
				throw new InvalidOperationException("TinyJSON: value nested too deep (a reference cycle?).");
			}
			if (value == null)
			{
				sb.Append("null");
				return;
			}
			if (value is Variant)
			{
				WriteVariant((Variant)value, depth);
				return;
			}
			if (value is string)
			{
				WriteString((string)value);
				return;
			}
			if (value is char)
			{
				WriteString(value.ToString());
				return;
			}
			if (value is bool)
			{
				sb.Append((bool)value ? "true" : "false");
				return;
			}
			Type type = value.GetType();
			if (type.IsEnum)
			{
				if (Has(EncoderOptions.EnumAsInt))
				{
					sb.Append(Convert.ToString(Convert.ChangeType(value, Enum.GetUnderlyingType(type)), CultureInfo.InvariantCulture));
				}
				else
				{
					WriteString(value.ToString());
				}
				return;
			}
			if (value is float || value is double)
			{
				double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
				if (double.IsNaN(d) || double.IsInfinity(d))
				{
					sb.Append("null"); // JSON has no NaN or infinity.
				}
				else
				{
					sb.Append(value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : d.ToString("R", CultureInfo.InvariantCulture));
				}
				return;
			}
			if (type.IsPrimitive || value is decimal)
			{
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
				return;
			}
			if (Has(EncoderOptions.UseToJson))
			{
				MethodInfo toJson = type.GetMethod("ToJson", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
				if (toJson != null && toJson.ReturnType == typeof(string))
				{
					sb.Append((string)toJson.Invoke(value, null));
					return;
				}
			}
			if (value is IDictionary)
			{
				WriteDictionary((IDictionary)value, depth);
				return;
			}
			if (value is IEnumerable)
			{
				WriteArray((IEnumerable)value, depth);
				return;
			}
			WriteObject(value, type, depth);
		}

		void WriteVariant(Variant value, int depth)
		{
			if (value is ProxyObject)
			{
				BeginObject();
				bool first = true;
				foreach (KeyValuePair<string, Variant> pair in (ProxyObject)value)
				{
					WriteMember(ref first, pair.Key, pair.Value, depth);
				}
				EndObject(first);
			}
			else if (value is ProxyArray)
			{
				WriteArray((ProxyArray)value, depth);
			}
			else if (value is ProxyString)
			{
				WriteString(value.ToString());
			}
			else
			{
				// ProxyNumber gives its literal, ProxyBoolean true/false.
				sb.Append(value.ToString());
			}
		}

		void WriteDictionary(IDictionary dict, int depth)
		{
			BeginObject();
			bool first = true;
			foreach (DictionaryEntry entry in dict)
			{
				WriteMember(ref first, Convert.ToString(entry.Key, CultureInfo.InvariantCulture), entry.Value, depth);
			}
			EndObject(first);
		}

		void WriteArray(IEnumerable items, int depth)
		{
			sb.Append('[');
			indent++;
			bool first = true;
			foreach (object item in items)
			{
				if (!first)
				{
					sb.Append(',');
				}
				first = false;
				NewLine();
				Write(item, depth + 1);
			}
			indent--;
			if (!first)
			{
				NewLine();
			}
			sb.Append(']');
		}

		void WriteObject(object value, Type type, int depth)
		{
			BeginObject();
			bool first = true;
			HashSet<string> written = new HashSet<string>();
			foreach (MemberInfo member in Members.Of(type, Has(EncoderOptions.EnforceHierarchyOrder), Has(EncoderOptions.IncludePublicProperties)))
			{
				if (!written.Add(member.Name))
				{
					continue; // a member hidden by one of the same name
				}
				FieldInfo field = member as FieldInfo;
				object memberValue = field != null ? field.GetValue(value) : ((PropertyInfo)member).GetValue(value, null);
				WriteMember(ref first, member.Name, memberValue, depth);
			}
			EndObject(first);
		}

		void BeginObject()
		{
			sb.Append('{');
			indent++;
		}

		void EndObject(bool empty)
		{
			indent--;
			if (!empty)
			{
				NewLine();
			}
			sb.Append('}');
		}

		void WriteMember(ref bool first, string name, object value, int depth)
		{
			if (!first)
			{
				sb.Append(',');
			}
			first = false;
			NewLine();
			WriteString(name);
			sb.Append(Has(EncoderOptions.PrettyPrint) ? ": " : ":");
			Write(value, depth + 1);
		}

		void NewLine()
		{
			if (Has(EncoderOptions.PrettyPrint))
			{
				sb.Append('\n');
				sb.Append('\t', indent);
			}
		}

		/// <summary>
		/// Quotes and escapes a string. Characters outside printable ASCII are written as \uXXXX, so
		/// the output survives the ASCII encoding the analytics code posts it with.
		/// </summary>
		void WriteString(string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ' || c > '~')
						{
							sb.Append("\\u");
							sb.Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			sb.Append('"');
		}
	}

	/// <summary>The data members of a type that are written to and read from JSON objects.</summary>
	internal static class Members
	{
		/// <summary>
		/// Instance fields, public and non-public (the analytics EventProperties keeps its data in
		/// private fields whose names are the JSON keys), leaving out compiler-generated backing
		/// fields and delegates; then, if asked, readable public instance properties. Members come
		/// per class level, derived class first, or base class first with baseFirst.
		/// </summary>
		internal static List<MemberInfo> Of(Type type, bool baseFirst, bool includeProperties)
		{
			List<Type> levels = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				levels.Add(t);
			}
			if (baseFirst)
			{
				levels.Reverse();
			}
			List<MemberInfo> members = new List<MemberInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (Type level in levels)
			{
				// Every instance field is written, public or not, and no attribute is checked,
				// unlike TinyJSON, which writes public fields and only those non-public fields
				// marked [Include], and leaves out members marked [Exclude].
				foreach (FieldInfo field in level.GetFields(flags))
				{
					if (field.IsDefined(typeof(CompilerGeneratedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						continue;
					}
					members.Add(field);
				}
				if (includeProperties)
				{
					foreach (PropertyInfo property in level.GetProperties(flags))
					{
						MethodInfo getter = property.GetGetMethod(false);
						if (getter != null && property.GetIndexParameters().Length == 0)
						{
							members.Add(property);
						}
					}
				}
			}
			return members;
		}
	}
}
