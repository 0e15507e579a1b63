// Replacement for the SimpleJSON library's JSONData (old "JSONClass" API): a single JSON value,
// kept as text. A stand-in written for this project's build from what the game's code calls.
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// A single value. Strings, numbers and booleans are all held as their text and written back
    /// as JSON strings. A JSON null (or a null string) is held as null: it compares equal to null,
    /// reads as "" through Value and is written as <c>null</c>.
    /// </summary>
    public class JSONData : JSONNode
    {
        string m_data;

        public JSONData(string data)
        {
            m_data = data;
        }

        public override string Value
        {
            get { return m_data ?? string.Empty; }
            set { m_data = value; }
        }

        internal override bool IsNullLike
        {
            get { return m_data == null; }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            if (m_data == null)
            {
                sb.Append("null");
            }
            else
            {
                WriteString(sb, m_data);
            }
        }

        internal override void WriteBinary(BinaryWriter writer)
        {
            string text = m_data ?? string.Empty;
            int i;
            if (int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i)
                && i.ToString(CultureInfo.InvariantCulture) == text)
            {
                writer.Write(TagInt);
                writer.Write(i);
            }
            else
            {
                writer.Write(TagString);
                writer.Write(text);
            }
        }
    }
}
