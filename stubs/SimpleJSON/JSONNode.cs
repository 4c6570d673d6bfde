// Stand-in for SimpleJSON's JSONNode (SimpleJSON plugin not available here): the base of every parsed JSON node.
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// A JSON value. Indexing a missing key or position answers a node that compares equal to null
	/// and converts to a null string, so lookups can be chained and tested afterwards.
	/// </summary>
	public class JSONNode
	{
		public virtual JSONNode this[string aKey]
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// The element at this position (for objects, the value at this position in key order).
		/// </summary>
		public virtual JSONNode this[int aIndex]
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// The text of a leaf; empty for arrays and objects.
		/// </summary>
		public virtual string Value
		{
			get { return ""; }
			set { }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		/// <summary>
		/// The kind of this node; setting it on a leaf changes how the leaf is written.
		/// </summary>
		public virtual JSONBinaryTag Type
		{
			get { return JSONBinaryTag.Value; }
			set { }
		}

		public virtual void Add(string aKey, JSONNode aItem)
		{
		}

		public void Add(JSONNode aItem)
		{
			Add("", aItem);
		}

		public int AsInt
		{
			get
			{
				int v;
				return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
			}
		}

		public float AsFloat
		{
			get
			{
				float v;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
			}
		}

		public double AsDouble
		{
			get
			{
				double v;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
			}
		}

		public bool AsBool
		{
			get
			{
				bool v;
				return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value);
			}
		}

		public JSONArray AsArray
		{
			get { return this as JSONArray; }
		}

		public JSONClass AsObject
		{
			get { return this as JSONClass; }
		}

		/// <summary>
		/// This node as compact JSON text.
		/// </summary>
		public override string ToString()
		{
			var sb = new StringBuilder();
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
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s);
		}

		public static implicit operator string(JSONNode d)
		{
			return (d == null) ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null && a is JSONLazyCreator)
				return true;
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
	}

	/// <summary>
	/// What a missing key or position answers: compares equal to null and holds nothing.
	/// </summary>
	internal sealed class JSONLazyCreator : JSONNode
	{
		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(); }
			set { }
		}

		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(); }
			set { }
		}
	}
}
