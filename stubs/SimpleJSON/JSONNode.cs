// Replacement for the SimpleJSON library's JSONNode (old "JSONClass" API): the base node with its
// indexers, typed accessors, conversions, null semantics, text output and the compressed binary
// save form. A stand-in written for this project's build from what the game's code calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.BZip2;

namespace SimpleJSON
{
    /// <summary>
    /// A JSON node. Objects are <see cref="JSONClass"/>, arrays <see cref="JSONArray"/> and single
    /// values <see cref="JSONData"/> (values are kept as text, as the old library did). A plain
    /// <c>new JSONNode()</c> is an empty node. A missing key reads as a placeholder node that
    /// compares equal to null and attaches itself to its parent when something is set through it.
    /// </summary>
    public class JSONNode
    {
        // Tags of the binary form, one byte before each node.
        internal const byte TagArray = 1;
        internal const byte TagObject = 2;
        internal const byte TagString = 3;
        internal const byte TagInt = 4;
        internal const byte TagDouble = 5;
        internal const byte TagBool = 6;
        internal const byte TagFloat = 7;

        static readonly string[] s_noKeys = new string[0];
        static readonly JSONNode[] s_noNodes = new JSONNode[0];

        // ---- Tree access ----

        public virtual JSONNode this[string key]
        {
            get { return new JSONLazyCreator(this, key); }
            set { }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONLazyCreator(this, null); }
            set { }
        }

        public virtual string Value
        {
            get { return string.Empty; }
            set { }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual IEnumerable<string> Keys
        {
            get { return s_noKeys; }
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            get { return s_noNodes; }
        }

        public virtual void Add(string key, JSONNode item)
        {
        }

        public virtual void Add(JSONNode item)
        {
            Add(null, item);
        }

        public virtual JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        public virtual JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        /// <summary>True for a node that stands for "nothing": a missing key or a JSON null.</summary>
        internal virtual bool IsNullLike
        {
            get { return false; }
        }

        // ---- Typed accessors (read from and written to the text value) ----

        public virtual int AsInt
        {
            get
            {
                long l = AsLong;
                return l >= int.MinValue && l <= int.MaxValue ? (int)l : 0;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual long AsLong
        {
            get
            {
                long l;
                if (long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                {
                    return l;
                }
                double d;
                if (TryDouble(Value, out d) && d >= long.MinValue && d <= long.MaxValue)
                {
                    return (long)d;
                }
                return 0;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual float AsFloat
        {
            get
            {
                double d;
                return TryDouble(Value, out d) ? (float)d : 0f;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>"true"/"false" in any case; otherwise a number reads as true when not zero.</summary>
        public virtual bool AsBool
        {
            get
            {
                string text = Value;
                bool b;
                if (bool.TryParse(text, out b))
                {
                    return b;
                }
                double d;
                return TryDouble(text, out d) && d != 0.0;
            }
            set { Value = value ? "true" : "false"; }
        }

        static bool TryDouble(string text, out double d)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        // ---- Conversions and comparison ----

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        /// <summary>A missing key or JSON null compares equal to null; otherwise identity.</summary>
        public static bool operator ==(JSONNode a, object b)
        {
            JSONNode bn = b as JSONNode;
            bool aNull = ReferenceEquals(a, null) || a.IsNullLike;
            bool bNull = ReferenceEquals(b, null) || (!ReferenceEquals(bn, null) && bn.IsNullLike);
            if (aNull && bNull)
            {
                return true;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // ---- Text form ----

        /// <summary>Compact JSON text. Values are written as JSON strings.</summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            WriteTo(sb);
            return sb.ToString();
        }

        internal virtual void WriteTo(StringBuilder sb)
        {
            sb.Append("null");
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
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

        /// <summary>Parses JSON text. Returns null for empty or malformed text.</summary>
        public static JSONNode Parse(string json)
        {
            return JSONParser.Parse(json);
        }

        // ---- Binary form ----

        internal virtual void WriteBinary(BinaryWriter writer)
        {
            writer.Write(TagString);
            writer.Write(string.Empty);
        }

        internal static JSONNode ReadBinary(BinaryReader reader)
        {
            byte tag = reader.ReadByte();
            switch (tag)
            {
                case TagArray:
                {
                    int count = reader.ReadInt32();
                    JSONArray array = new JSONArray();
                    for (int i = 0; i < count; i++)
                    {
                        array.Add(ReadBinary(reader));
                    }
                    return array;
                }
                case TagObject:
                {
                    int count = reader.ReadInt32();
                    JSONClass obj = new JSONClass();
                    for (int i = 0; i < count; i++)
                    {
                        string key = reader.ReadString();
                        obj.Add(key, ReadBinary(reader));
                    }
                    return obj;
                }
                case TagString:
                    return new JSONData(reader.ReadString());
                case TagInt:
                    return new JSONData(reader.ReadInt32().ToString(CultureInfo.InvariantCulture));
                case TagDouble:
                    return new JSONData(reader.ReadDouble().ToString("R", CultureInfo.InvariantCulture));
                case TagBool:
                    return new JSONData(reader.ReadBoolean() ? "true" : "false");
                case TagFloat:
                    return new JSONData(reader.ReadSingle().ToString("R", CultureInfo.InvariantCulture));
                default:
                    throw new FormatException("SimpleJSON: unknown binary tag " + tag);
            }
        }

        /// <summary>Base64 of the BZip2-compressed binary form of this node.</summary>
        public string SaveToCompressedBase64()
        {
            using (MemoryStream compressed = new MemoryStream())
            {
                using (BZip2OutputStream bzip = new BZip2OutputStream(compressed))
                {
                    bzip.IsStreamOwner = false;
                    using (BinaryWriter writer = new BinaryWriter(bzip, new UTF8Encoding(false), true))
                    {
                        WriteBinary(writer);
                    }
                }
                return Convert.ToBase64String(compressed.ToArray());
            }
        }

        /// <summary>Reads a node saved by <see cref="SaveToCompressedBase64"/>.</summary>
        public static JSONNode LoadFromCompressedBase64(string data)
        {
            byte[] bytes = Convert.FromBase64String(data);
            using (MemoryStream input = new MemoryStream(bytes))
            using (BZip2InputStream bzip = new BZip2InputStream(input))
            using (BinaryReader reader = new BinaryReader(bzip, new UTF8Encoding(false)))
            {
                return ReadBinary(reader);
            }
        }
    }
}
