// Stand-in for SimpleJSON's JSONClass (SimpleJSON plugin not available here): a JSON object keeping its keys in order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// A JSON object. Keys keep the order they were added in; foreach walks the values.
	/// </summary>
	public class JSONClass : JSONNode, IEnumerable
	{
		private readonly List<string> _keys = new List<string>();
		private readonly Dictionary<string, JSONNode> _dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				return _dict.TryGetValue(aKey, out node) ? node : new JSONLazyCreator();
			}
			set { Add(aKey, value); }
		}

		/// <summary>
		/// The value at this position in key order, or null.
		/// </summary>
		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= _keys.Count)
					return null;
				return _dict[_keys[aIndex]];
			}
			set
			{
				if (aIndex >= 0 && aIndex < _keys.Count)
					_dict[_keys[aIndex]] = value;
			}
		}

		public override int Count
		{
			get { return _keys.Count; }
		}

		public override JSONBinaryTag Type
		{
			get { return JSONBinaryTag.Class; }
			set { }
		}

		/// <summary>
		/// Sets the key (replacing its value in place); an empty key gets a fresh unique one.
		/// </summary>
		public override void Add(string aKey, JSONNode aItem)
		{
			if (string.IsNullOrEmpty(aKey))
				aKey = Guid.NewGuid().ToString();
			if (!_dict.ContainsKey(aKey))
				_keys.Add(aKey);
			_dict[aKey] = aItem;
		}

		public IEnumerator GetEnumerator()
		{
			foreach (var key in _keys)
				yield return _dict[key];
		}

		internal override void WriteTo(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < _keys.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				WriteString(sb, _keys[i]);
				sb.Append(':');
				var node = _dict[_keys[i]];
				if (node == null)
					sb.Append("null");
				else
					node.WriteTo(sb);
			}
			sb.Append('}');
		}
	}
}
