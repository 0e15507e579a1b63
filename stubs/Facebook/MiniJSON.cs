// Stand-in for the Facebook SDK's MiniJSON reader (Facebook.MiniJSON.Json), written for this build:
// a small JSON parser giving Dictionary<string, object>, List<object>, long, double, string, bool
// or null. Text that is not valid JSON gives null.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            Reader reader = new Reader(json);
            try
            {
                object value = reader.ReadValue();
                reader.SkipSpace();
                return reader.AtEnd ? value : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private sealed class Reader
        {
            private readonly string m_text;
            private int m_pos;

            public Reader(string text)
            {
                m_text = text;
            }

            public bool AtEnd
            {
                get { return m_pos >= m_text.Length; }
            }

            public void SkipSpace()
            {
                while (!AtEnd && char.IsWhiteSpace(m_text[m_pos]))
                {
                    ++m_pos;
                }
            }

            private char Next()
            {
                if (AtEnd)
                {
                    throw new FormatException("Unexpected end of JSON");
                }
                return m_text[m_pos++];
            }

            private void Expect(char c)
            {
                SkipSpace();
                if (Next() != c)
                {
                    throw new FormatException("Expected '" + c + "'");
                }
            }

            private bool Take(char c)
            {
                SkipSpace();
                if (!AtEnd && m_text[m_pos] == c)
                {
                    ++m_pos;
                    return true;
                }
                return false;
            }

            public object ReadValue()
            {
                SkipSpace();
                if (AtEnd)
                {
                    throw new FormatException("Unexpected end of JSON");
                }
                char c = m_text[m_pos];
                if (c == '{')
                {
                    return ReadObject();
                }
                if (c == '[')
                {
                    return ReadArray();
                }
                if (c == '"')
                {
                    return ReadString();
                }
                if (c == '-' || char.IsDigit(c))
                {
                    return ReadNumber();
                }
                if (ReadWord("true"))
                {
                    return true;
                }
                if (ReadWord("false"))
                {
                    return false;
                }
                if (ReadWord("null"))
                {
                    return null;
                }
                throw new FormatException("Unexpected character '" + c + "'");
            }

            private bool ReadWord(string word)
            {
                if (string.CompareOrdinal(m_text, m_pos, word, 0, word.Length) == 0)
                {
                    m_pos += word.Length;
                    return true;
                }
                return false;
            }

            private Dictionary<string, object> ReadObject()
            {
                Dictionary<string, object> result = new Dictionary<string, object>();
                Expect('{');
                if (Take('}'))
                {
                    return result;
                }
                do
                {
                    SkipSpace();
                    string key = ReadString();
                    Expect(':');
                    result[key] = ReadValue();
                }
                while (Take(','));
                Expect('}');
                return result;
            }

            private List<object> ReadArray()
            {
                List<object> result = new List<object>();
                Expect('[');
                if (Take(']'))
                {
                    return result;
                }
                do
                {
                    result.Add(ReadValue());
                }
                while (Take(','));
                Expect(']');
                return result;
            }

            private string ReadString()
            {
                if (Next() != '"')
                {
                    throw new FormatException("Expected a string");
                }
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
                    c = Next();
                    switch (c)
                    {
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u':
                            if (m_pos + 4 > m_text.Length)
                            {
                                throw new FormatException("Bad \\u escape");
                            }
                            sb.Append((char)int.Parse(m_text.Substring(m_pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                            m_pos += 4;
                            break;
                        default: sb.Append(c); break;
                    }
                }
            }

            private object ReadNumber()
            {
                int start = m_pos;
                while (!AtEnd && "+-0123456789.eE".IndexOf(m_text[m_pos]) >= 0)
                {
                    ++m_pos;
                }
                string number = m_text.Substring(start, m_pos - start);
                long whole;
                if (number.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
                {
                    return whole;
                }
                return double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
        }
    }
}
