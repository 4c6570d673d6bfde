// Stand-in for SimpleJSON's JSON class (SimpleJSON plugin not available here): parses JSON text into nodes.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// JSON.Parse reads JSON text into JSONClass/JSONArray/JSONData nodes. Leaves are tagged by what
	/// they were: strings Value, whole numbers IntValue, other numbers DoubleValue, true/false
	/// BoolValue.
	/// </summary>
	public static class JSON
	{
		/// <summary>
		/// The node for the text; null for empty text; FormatException for malformed text.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
				return null;
			int pos = 0;
			JSONNode node = ParseValue(aJSON, ref pos);
			SkipSpace(aJSON, ref pos);
			if (pos < aJSON.Length)
				throw new FormatException("JSON: unexpected text at " + pos);
			return node;
		}

		private static void SkipSpace(string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace(s[pos]))
				pos++;
		}

		private static JSONNode ParseValue(string s, ref int pos)
		{
			SkipSpace(s, ref pos);
			if (pos >= s.Length)
				throw new FormatException("JSON: unexpected end");
			char c = s[pos];
			if (c == '{')
				return ParseObject(s, ref pos);
			if (c == '[')
				return ParseArray(s, ref pos);
			if (c == '"')
				return new JSONData(ParseString(s, ref pos), JSONBinaryTag.Value);
			return ParseLiteral(s, ref pos);
		}

		private static JSONNode ParseObject(string s, ref int pos)
		{
			var obj = new JSONClass();
			pos++;
			SkipSpace(s, ref pos);
			if (pos < s.Length && s[pos] == '}')
			{
				pos++;
				return obj;
			}
			while (true)
			{
				SkipSpace(s, ref pos);
				if (pos >= s.Length || s[pos] != '"')
					throw new FormatException("JSON: key expected at " + pos);
				string key = ParseString(s, ref pos);
				SkipSpace(s, ref pos);
				Expect(s, ref pos, ':');
				obj.Add(key, ParseValue(s, ref pos));
				SkipSpace(s, ref pos);
				if (pos < s.Length && s[pos] == ',')
				{
					pos++;
					continue;
				}
				Expect(s, ref pos, '}');
				return obj;
			}
		}

		private static JSONNode ParseArray(string s, ref int pos)
		{
			var arr = new JSONArray();
			pos++;
			SkipSpace(s, ref pos);
			if (pos < s.Length && s[pos] == ']')
			{
				pos++;
				return arr;
			}
			while (true)
			{
				arr.Add(ParseValue(s, ref pos));
				SkipSpace(s, ref pos);
				if (pos < s.Length && s[pos] == ',')
				{
					pos++;
					continue;
				}
				Expect(s, ref pos, ']');
				return arr;
			}
		}

		private static void Expect(string s, ref int pos, char c)
		{
			if (pos >= s.Length || s[pos] != c)
				throw new FormatException("JSON: '" + c + "' expected at " + pos);
			pos++;
		}

		private static string ParseString(string s, ref int pos)
		{
			var sb = new StringBuilder();
			pos++;
			while (pos < s.Length)
			{
				char c = s[pos++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				if (pos >= s.Length)
					break;
				char e = s[pos++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (pos + 4 > s.Length)
							throw new FormatException("JSON: bad \\u escape at " + pos);
						sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
						pos += 4;
						break;
					default: sb.Append(e); break;
				}
			}
			throw new FormatException("JSON: unterminated string");
		}

		private static JSONNode ParseLiteral(string s, ref int pos)
		{
			int start = pos;
			while (pos < s.Length && ",:]} \t\r\n".IndexOf(s[pos]) < 0)
				pos++;
			string token = s.Substring(start, pos - start);
			// Bare literals get a tag here: true and false become BoolValue, numbers IntValue or
			// DoubleValue, so ToString writes them back unquoted. SimpleJSON's classic parser
			// instead keeps every such token as a plain string leaf, which it writes back quoted;
			// a bare null is likewise kept there as the text null.
			if (token == "true" || token == "false")
				return new JSONData(token, JSONBinaryTag.BoolValue);
			if (token == "null")
				return new JSONData(null, JSONBinaryTag.Value);
			double d;
			if (!double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				throw new FormatException("JSON: bad literal '" + token + "' at " + start);
			bool isWhole = token.IndexOfAny(new[] { '.', 'e', 'E' }) < 0;
			return new JSONData(token, isWhole ? JSONBinaryTag.IntValue : JSONBinaryTag.DoubleValue);
		}
	}
}
