// Replacement for TinyJSON's decoder, written for this project's build: a plain recursive-descent
// JSON parser that builds the Variant tree.
using System;
using System.Globalization;
using System.Text;

namespace TinyJSON
{
	internal sealed class Parser
	{
		const int MaxDepth = 512;

		readonly string text;
		int pos;

		Parser(string text)
		{
			this.text = text;
		}

		/// <summary>Returns the parsed value, or null when the text is not one valid JSON value.</summary>
		internal static Variant Parse(string text)
		{
			Parser parser = new Parser(text);
			try
			{
				Variant value = parser.ParseValue(0);
				parser.SkipWhitespace();
				if (parser.pos != text.Length)
				{
					return null;
				}
				return value;
			}
			catch (FormatException)
			{
				return null;
			}
		}

		void SkipWhitespace()
		{
			while (pos < text.Length && (text[pos] == ' ' || text[pos] == '\t' || text[pos] == '\n' || text[pos] == '\r'))
			{
				pos++;
			}
		}

		FormatException Error(string what)
		{
			return new FormatException("TinyJSON: " + what + " at position " + pos + ".");
		}

		char Peek()
		{
			if (pos >= text.Length)
			{
				throw Error("unexpected end of text");
			}
			return text[pos];
		}

		Variant ParseValue(int depth)
		{
			if (depth > MaxDepth)
			{
				throw Error("nesting too deep");
			}
			SkipWhitespace();
			char c = Peek();
			switch (c)
			{
				case '{':
					return ParseObject(depth);
				case '[':
					return ParseArray(depth);
				case '"':
					return new ProxyString(ParseString());
				case 't':
					ExpectWord("true");
					return new ProxyBoolean(true);
				case 'f':
					ExpectWord("false");
					return new ProxyBoolean(false);
				case 'n':
					ExpectWord("null");
					return null;
				default:
					if (c == '-' || (c >= '0' && c <= '9'))
					{
						return ParseNumber();
					}
					throw Error("unexpected character '" + c + "'");
			}
		}

		void ExpectWord(string word)
		{
			if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0)
			{
				throw Error("expected " + word);
			}
			pos += word.Length;
		}

		ProxyObject ParseObject(int depth)
		{
			ProxyObject obj = new ProxyObject();
			pos++; // '{'
			SkipWhitespace();
			if (Peek() == '}')
			{
				pos++;
				return obj;
			}
			while (true)
			{
				SkipWhitespace();
				if (Peek() != '"')
				{
					throw Error("expected a string key");
				}
				string key = ParseString();
				SkipWhitespace();
				if (Peek() != ':')
				{
					throw Error("expected ':'");
				}
				pos++;
				obj[key] = ParseValue(depth + 1);
				SkipWhitespace();
				char c = Peek();
				pos++;
				if (c == '}')
				{
					return obj;
				}
				if (c != ',')
				{
					throw Error("expected ',' or '}'");
				}
			}
		}

		ProxyArray ParseArray(int depth)
		{
			ProxyArray array = new ProxyArray();
			pos++; // '['
			SkipWhitespace();
			if (Peek() == ']')
			{
				pos++;
				return array;
			}
			while (true)
			{
				array.Add(ParseValue(depth + 1));
				SkipWhitespace();
				char c = Peek();
				pos++;
				if (c == ']')
				{
					return array;
				}
				if (c != ',')
				{
					throw Error("expected ',' or ']'");
				}
			}
		}

		string ParseString()
		{
			pos++; // opening quote
			StringBuilder sb = new StringBuilder();
			while (true)
			{
				char c = Peek();
				pos++;
				if (c == '"')
				{
					return sb.ToString();
				}
				if (c < ' ')
				{
					throw Error("control character in string");
				}
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				char e = Peek();
				pos++;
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
						if (pos + 4 > text.Length)
						{
							throw Error("short \\u escape");
						}
						int code;
						if (!int.TryParse(text.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
						{
							throw Error("bad \\u escape");
						}
						sb.Append((char)code);
						pos += 4;
						break;
					default:
						throw Error("bad escape '\\" + e + "'");
				}
			}
		}

		ProxyNumber ParseNumber()
		{
			int start = pos;
			if (text[pos] == '-')
			{
				pos++;
			}
			if (ReadDigits() == 0)
			{
				throw Error("expected digits");
			}
			if (pos < text.Length && text[pos] == '.')
			{
				pos++;
				if (ReadDigits() == 0)
				{
					throw Error("expected digits after '.'");
				}
			}
			if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
			{
				pos++;
				if (pos < text.Length && (text[pos] == '+' || text[pos] == '-'))
				{
					pos++;
				}
				if (ReadDigits() == 0)
				{
					throw Error("expected exponent digits");
				}
			}
			return new ProxyNumber(text.Substring(start, pos - start));
		}

		int ReadDigits()
		{
			int start = pos;
			while (pos < text.Length && text[pos] >= '0' && text[pos] <= '9')
			{
				pos++;
			}
			return pos - start;
		}
	}
}
