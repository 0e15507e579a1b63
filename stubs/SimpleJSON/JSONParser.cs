// Part of the replacement for the SimpleJSON library (old "JSONClass" API): the JSON text
// parser behind JSON.Parse and JSONNode.Parse. A stand-in written for this project's build.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// A plain recursive-descent JSON parser. Numbers and booleans become values holding their
    /// literal text; null becomes a null value. Empty or malformed text gives null.
    /// </summary>
    internal sealed class JSONParser
    {
        readonly string m_text;
        int m_pos;

        JSONParser(string text)
        {
            m_text = text;
        }

        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            JSONParser parser = new JSONParser(text);
            try
            {
                if (parser.Peek() == '\uFEFF')
                {
                    parser.m_pos++;
                }
                parser.SkipSpace();
                if (parser.AtEnd)
                {
                    return null;
                }
                JSONNode root = parser.ReadValue();
                parser.SkipSpace();
                return parser.AtEnd ? root : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        bool AtEnd
        {
            get { return m_pos >= m_text.Length; }
        }

        char Peek()
        {
            return m_pos < m_text.Length ? m_text[m_pos] : '\0';
        }

        char Next()
        {
            if (m_pos >= m_text.Length)
            {
                throw new FormatException("unexpected end of JSON text");
            }
            return m_text[m_pos++];
        }

        void Expect(char c)
        {
            if (Next() != c)
            {
                throw new FormatException("expected '" + c + "' at " + (m_pos - 1));
            }
        }

        void SkipSpace()
        {
            while (m_pos < m_text.Length && char.IsWhiteSpace(m_text[m_pos]))
            {
                m_pos++;
            }
        }

        JSONNode ReadValue()
        {
            SkipSpace();
            char c = Peek();
            switch (c)
            {
                case '{': return ReadObject();
                case '[': return ReadArray();
                case '"': return new JSONData(ReadString());
                default:
                    if (c == '-' || (c >= '0' && c <= '9'))
                    {
                        return new JSONData(ReadNumber());
                    }
                    if (TryWord("true"))
                    {
                        return new JSONData("true");
                    }
                    if (TryWord("false"))
                    {
                        return new JSONData("false");
                    }
                    if (TryWord("null"))
                    {
                        return new JSONData(null);
                    }
                    throw new FormatException("unexpected character at " + m_pos);
            }
        }

        bool TryWord(string word)
        {
            if (string.CompareOrdinal(m_text, m_pos, word, 0, word.Length) == 0)
            {
                m_pos += word.Length;
                return true;
            }
            return false;
        }

        JSONClass ReadObject()
        {
            Expect('{');
            JSONClass obj = new JSONClass();
            SkipSpace();
            if (Peek() == '}')
            {
                m_pos++;
                return obj;
            }
            while (true)
            {
                SkipSpace();
                if (Peek() != '"')
                {
                    throw new FormatException("expected a key at " + m_pos);
                }
                string key = ReadString();
                SkipSpace();
                Expect(':');
                obj[key] = ReadValue();
                SkipSpace();
                char c = Next();
                if (c == '}')
                {
                    return obj;
                }
                if (c != ',')
                {
                    throw new FormatException("expected ',' or '}' at " + (m_pos - 1));
                }
            }
        }

        JSONArray ReadArray()
        {
            Expect('[');
            JSONArray array = new JSONArray();
            SkipSpace();
            if (Peek() == ']')
            {
                m_pos++;
                return array;
            }
            while (true)
            {
                array.Add(ReadValue());
                SkipSpace();
                char c = Next();
                if (c == ']')
                {
                    return array;
                }
                if (c != ',')
                {
                    throw new FormatException("expected ',' or ']' at " + (m_pos - 1));
                }
            }
        }

        string ReadString()
        {
            Expect('"');
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                char c = Next();
                if (c == '"')
                {
                    return sb.ToString();
                }
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                char e = Next();
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        if (m_pos + 4 > m_text.Length)
                        {
                            throw new FormatException("short \\u escape");
                        }
                        int code;
                        if (!int.TryParse(m_text.Substring(m_pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                        {
                            throw new FormatException("bad \\u escape at " + m_pos);
                        }
                        sb.Append((char)code);
                        m_pos += 4;
                        break;
                    default:
                        throw new FormatException("bad escape at " + (m_pos - 1));
                }
            }
        }

        string ReadNumber()
        {
            int start = m_pos;
            while (m_pos < m_text.Length && "+-.eE0123456789".IndexOf(m_text[m_pos]) >= 0)
            {
                m_pos++;
            }
            string token = m_text.Substring(start, m_pos - start);
            double d;
            if (!double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                throw new FormatException("bad number '" + token + "'");
            }
            return token;
        }
    }
}
