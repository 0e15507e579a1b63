// Replacement for TinyJSON's Variant and its proxy types, written for this project's build: the
// parsed JSON tree (object, array, string, number, boolean; JSON null is a plain null) with the
// conversions the game's code uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace TinyJSON
{
	public abstract class Variant
	{
		/// <summary>Converts this value into a T (see Maker for what is supported).</summary>
		public T Make<T>()
		{
			return (T)Maker.Make(this, typeof(T));
		}

		public virtual bool ToBoolean()
		{
			throw CannotConvert("bool");
		}

		public virtual long ToInt64()
		{
			throw CannotConvert("long");
		}

		public virtual double ToDouble()
		{
			throw CannotConvert("double");
		}

		public virtual decimal ToDecimal()
		{
			throw CannotConvert("decimal");
		}

		/// <summary>Strings give their text, numbers their literal, booleans true/false, objects and arrays their JSON.</summary>
		public override string ToString()
		{
			return JSON.DumpVariant(this);
		}

		protected InvalidCastException CannotConvert(string target)
		{
			return new InvalidCastException("TinyJSON: cannot convert " + GetType().Name + " to " + target + ".");
		}

		public static implicit operator bool(Variant v)
		{
			return v != null && v.ToBoolean();
		}

		public static implicit operator string(Variant v)
		{
			return v == null ? null : v.ToString();
		}

		public static implicit operator long(Variant v)
		{
			return NotNull(v).ToInt64();
		}

		public static implicit operator int(Variant v)
		{
			return checked((int)NotNull(v).ToInt64());
		}

		static Variant NotNull(Variant v)
		{
			if (v == null)
			{
				throw new InvalidCastException("TinyJSON: cannot convert a JSON null to a number.");
			}
			return v;
		}
	}

	public sealed class ProxyObject : Variant, IEnumerable<KeyValuePair<string, Variant>>
	{
		readonly Dictionary<string, Variant> dict = new Dictionary<string, Variant>();

		/// <summary>A missing key throws KeyNotFoundException, as a dictionary does.</summary>
		public Variant this[string key]
		{
			get { return dict[key]; }
			set { dict[key] = value; }
		}

		public bool ContainsKey(string key)
		{
			return dict.ContainsKey(key);
		}

		public IEnumerator<KeyValuePair<string, Variant>> GetEnumerator()
		{
			return dict.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public sealed class ProxyArray : Variant, IEnumerable<Variant>
	{
		readonly List<Variant> list = new List<Variant>();

		internal void Add(Variant item)
		{
			list.Add(item);
		}

		public IEnumerator<Variant> GetEnumerator()
		{
			return list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public sealed class ProxyString : Variant
	{
		readonly string value;

		public ProxyString(string value)
		{
			this.value = value;
		}

		public override bool ToBoolean()
		{
			return bool.Parse(value);
		}

		public override long ToInt64()
		{
			return long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		public override double ToDouble()
		{
			return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public override decimal ToDecimal()
		{
			return decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			return value;
		}
	}

	/// <summary>Keeps the number's JSON literal, so large integers lose no digits.</summary>
	public sealed class ProxyNumber : Variant
	{
		readonly string literal;

		internal ProxyNumber(string literal)
		{
			this.literal = literal;
		}

		/// <summary>True when the literal has no fraction or exponent and fits a long.</summary>
		internal bool TryGetInt64(out long result)
		{
			return long.TryParse(literal, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out result);
		}

		public override bool ToBoolean()
		{
			return ToDouble() != 0.0;
		}

		public override long ToInt64()
		{
			long result;
			if (TryGetInt64(out result))
			{
				return result;
			}
			return Convert.ToInt64(ToDouble());
		}

		public override double ToDouble()
		{
			return double.Parse(literal, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public override decimal ToDecimal()
		{
			return decimal.Parse(literal, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			return literal;
		}
	}

	public sealed class ProxyBoolean : Variant
	{
		readonly bool value;

		public ProxyBoolean(bool value)
		{
			this.value = value;
		}

		public override bool ToBoolean()
		{
			return value;
		}

		public override long ToInt64()
		{
			return value ? 1 : 0;
		}

		public override double ToDouble()
		{
			return value ? 1.0 : 0.0;
		}

		public override decimal ToDecimal()
		{
			return value ? 1m : 0m;
		}

		public override string ToString()
		{
			return value ? "true" : "false";
		}
	}
}
