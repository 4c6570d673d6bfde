// Stand-in for SimpleJSON's JSONArray (SimpleJSON plugin not available here): an ordered list of nodes.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// A JSON array; foreach walks its elements.
	/// </summary>
	public class JSONArray : JSONNode, IEnumerable
	{
		private readonly List<JSONNode> _list = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= _list.Count)
					return new JSONLazyCreator();
				return _list[aIndex];
			}
			set
			{
				if (aIndex < 0 || aIndex >= _list.Count)
					_list.Add(value);
				else
					_list[aIndex] = value;
			}
		}

		/// <summary>
		/// Arrays have no keys: setting by key appends.
		/// </summary>
		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(); }
			set { _list.Add(value); }
		}

		public override int Count
		{
			get { return _list.Count; }
		}

		public override JSONBinaryTag Type
		{
			get { return JSONBinaryTag.Array; }
			set { }
		}

		/// <summary>
		/// Appends the item; the key is ignored.
		/// </summary>
		public override void Add(string aKey, JSONNode aItem)
		{
			_list.Add(aItem);
		}

		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		internal override void WriteTo(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < _list.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				if (_list[i] == null)
					sb.Append("null");
				else
					_list[i].WriteTo(sb);
			}
			sb.Append(']');
		}
	}
}
