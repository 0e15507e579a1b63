// Replacement for the TinyJSON library (the fork the game ships), written for this project's build:
// the JSON entry points (Load, Dump, DumpVariant, SupportTypeForAOT) and the encoder options.
using System;

namespace TinyJSON
{
	/// <summary>
	/// Options for JSON.Dump. Flags: (EncoderOptions)60 is
	/// IncludePublicProperties | EnforceHierarchyOrder | EnumAsInt | UseToJson.
	/// </summary>
	[Flags]
	public enum EncoderOptions
	{
		None = 0,
		/// <summary>Indent nested objects and arrays, one member per line.</summary>
		PrettyPrint = 1,
		/// <summary>Write readable public instance properties of objects as well as fields.</summary>
		IncludePublicProperties = 4,
		/// <summary>Write the members of base classes before those of derived classes.</summary>
		EnforceHierarchyOrder = 8,
		/// <summary>Write enums as their integer value instead of their name.</summary>
		EnumAsInt = 16,
		/// <summary>An object with a public "string ToJson()" method is written as that method's raw JSON.</summary>
		UseToJson = 32
	}

	public static class JSON
	{
		/// <summary>
		/// Parses JSON text into a Variant (ProxyObject, ProxyArray, ProxyString, ProxyNumber,
		/// ProxyBoolean, or null for a JSON null). Text that is not valid JSON gives null.
		/// </summary>
		public static Variant Load(string json)
		{
			if (json == null)
			{
				throw new ArgumentNullException("json");
			}
			return Parser.Parse(json);
		}

		public static string Dump(object data)
		{
			return Dump(data, EncoderOptions.None);
		}

		public static string Dump(object data, EncoderOptions options)
		{
			return Encoder.Encode(data, options);
		}

		public static string DumpVariant(Variant variant)
		{
			return Encoder.Encode(variant, EncoderOptions.None);
		}

		/// <summary>
		/// An ahead-of-time compilation hint in the original; reflection works here, so there is
		/// nothing to do.
		/// </summary>
		public static void SupportTypeForAOT<T>()
		{
		}
	}
}
