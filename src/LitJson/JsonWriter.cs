using System;
using System.Globalization;
using System.Text;

namespace LitJson
{
	/// <summary>
	/// Builds compact JSON text (no whitespace) token by token; commas between members and
	/// elements are inserted by the caller through the first-flag it passes.
	/// </summary>
	public class JsonWriter
	{
		private readonly StringBuilder _text = new StringBuilder();

		public void WriteNull()
		{
			_text.Append("null");
		}

		public void Write(bool value)
		{
			_text.Append(value ? "true" : "false");
		}

		public void Write(long value)
		{
			_text.Append(value.ToString(CultureInfo.InvariantCulture));
		}

		public void Write(ulong value)
		{
			_text.Append(value.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Doubles always carry a fraction or exponent, so 3.0 is written "3.0" and reads back as a
		/// double rather than an int.
		/// </summary>
		public void Write(double value)
		{
			WriteReal(value.ToString("R", CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Floats are written with their own shortest form, so 0.1f gives "0.1".
		/// </summary>
		public void Write(float value)
		{
			WriteReal(value.ToString("R", CultureInfo.InvariantCulture));
		}

		public void Write(decimal value)
		{
			WriteReal(value.ToString(CultureInfo.InvariantCulture));
		}

		private void WriteReal(string text)
		{
			if (text == "NaN" || text.Contains("Infinity"))
			{
				throw new JsonException("JSON has no value for " + text);
			}
			_text.Append(text);
			if (text.IndexOf('.') < 0 && text.IndexOf('E') < 0 && text.IndexOf('e') < 0)
			{
				_text.Append(".0");
			}
		}

		public void Write(string value)
		{
			if (value == null)
			{
				WriteNull();
				return;
			}
			_text.Append('"');
			foreach (char c in value)
			{
				switch (c)
				{
					case '"':
						_text.Append("\\\"");
						break;
					case '\\':
						_text.Append("\\\\");
						break;
					case '\n':
						_text.Append("\\n");
						break;
					case '\r':
						_text.Append("\\r");
						break;
					case '\t':
						_text.Append("\\t");
						break;
					case '\b':
						_text.Append("\\b");
						break;
					case '\f':
						_text.Append("\\f");
						break;
					default:
						if (c < ' ')
						{
							_text.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							_text.Append(c);
						}
						break;
				}
			}
			_text.Append('"');
		}

		public void WriteObjectStart()
		{
			_text.Append('{');
		}

		public void WriteObjectEnd()
		{
			_text.Append('}');
		}

		public void WriteArrayStart()
		{
			_text.Append('[');
		}

		public void WriteArrayEnd()
		{
			_text.Append(']');
		}

		/// <summary>
		/// Writes the separating comma unless this is the first member, then the quoted name and
		/// the colon.
		/// </summary>
		public void WritePropertyName(string name, bool first)
		{
			if (!first)
			{
				_text.Append(',');
			}
			Write(name);
			_text.Append(':');
		}

		public void WriteElementSeparator(bool first)
		{
			if (!first)
			{
				_text.Append(',');
			}
		}

		/// <summary>
		/// Writes a whole JsonData tree.
		/// </summary>
		public void WriteNode(JsonData node)
		{
			if (node == null)
			{
				WriteNull();
				return;
			}
			switch (node.GetJsonType())
			{
				case JsonType.None:
					WriteNull();
					break;
				case JsonType.String:
					Write((string)node);
					break;
				case JsonType.Int:
				case JsonType.Long:
					Write((long)node);
					break;
				case JsonType.Double:
					Write((double)node);
					break;
				case JsonType.Boolean:
					Write((bool)node);
					break;
				case JsonType.Array:
					WriteArrayStart();
					bool firstElement = true;
					foreach (JsonData element in node.Elements)
					{
						WriteElementSeparator(firstElement);
						firstElement = false;
						WriteNode(element);
					}
					WriteArrayEnd();
					break;
				case JsonType.Object:
					WriteObjectStart();
					bool firstMember = true;
					foreach (var member in node.Members)
					{
						WritePropertyName(member.Key, firstMember);
						firstMember = false;
						WriteNode(member.Value);
					}
					WriteObjectEnd();
					break;
			}
		}

		public override string ToString()
		{
			return _text.ToString();
		}
	}
}
