using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

namespace LitJson
{
	/// <summary>
	/// A node of a parsed JSON tree: a scalar, an array or an object whose members keep the order
	/// in which they were added. An untyped node (None) becomes an object on the first string-keyed
	/// write.
	/// </summary>
	public class JsonData : IJsonWrapper, IOrderedDictionary
	{
		private JsonType _type;
		private string _string;
		private long _long;
		private double _double;
		private bool _bool;
		private List<JsonData> _array;
		private List<KeyValuePair<string, JsonData>> _members;
		private Dictionary<string, JsonData> _lookup;

		public JsonData()
		{
		}

		/// <summary>
		/// Wraps a scalar: bool, int, long, double (float is widened) or string. null gives an
		/// untyped node.
		/// </summary>
		public JsonData(object value)
		{
			if (value == null)
			{
				return;
			}
			if (value is bool)
			{
				_type = JsonType.Boolean;
				_bool = (bool)value;
			}
			else if (value is int)
			{
				_type = JsonType.Int;
				_long = (int)value;
			}
			else if (value is long)
			{
				_type = JsonType.Long;
				_long = (long)value;
			}
			else if (value is double)
			{
				_type = JsonType.Double;
				_double = (double)value;
			}
			else if (value is float)
			{
				_type = JsonType.Double;
				_double = (float)value;
			}
			else if (value is string)
			{
				_type = JsonType.String;
				_string = (string)value;
			}
			else
			{
				throw new ArgumentException("JsonData can only wrap bool, int, long, double and string, not " + value.GetType());
			}
		}

		#region Type

		public JsonType GetJsonType()
		{
			return _type;
		}

		/// <summary>
		/// Turns the node into an empty value of the given kind; the old content is dropped.
		/// </summary>
		public void SetJsonType(JsonType type)
		{
			if (type == _type)
			{
				return;
			}
			_type = type;
			_string = null;
			_long = 0;
			_double = 0;
			_bool = false;
			_array = type == JsonType.Array ? new List<JsonData>() : null;
			if (type == JsonType.Object)
			{
				_members = new List<KeyValuePair<string, JsonData>>();
				_lookup = new Dictionary<string, JsonData>();
			}
			else
			{
				_members = null;
				_lookup = null;
			}
		}

		public bool IsObject { get { return _type == JsonType.Object; } }
		public bool IsArray { get { return _type == JsonType.Array; } }

		private void EnsureObject()
		{
			if (_type == JsonType.None)
			{
				SetJsonType(JsonType.Object);
			}
			if (_type != JsonType.Object)
			{
				throw new InvalidOperationException("JsonData is a " + _type + ", not an object");
			}
		}

		private void EnsureArray()
		{
			if (_type == JsonType.None)
			{
				SetJsonType(JsonType.Array);
			}
			if (_type != JsonType.Array)
			{
				throw new InvalidOperationException("JsonData is a " + _type + ", not an array");
			}
		}

		#endregion

		#region Members and elements

		/// <summary>
		/// Number of members of an object or elements of an array; 0 for scalars.
		/// </summary>
		public int Count
		{
			get
			{
				if (_type == JsonType.Object)
				{
					return _members.Count;
				}
				if (_type == JsonType.Array)
				{
					return _array.Count;
				}
				return 0;
			}
		}

		/// <summary>
		/// Member of an object. Reading a missing key throws KeyNotFoundException; writing adds it
		/// at the end or replaces it in place.
		/// </summary>
		public JsonData this[string key]
		{
			get
			{
				EnsureObject();
				return _lookup[key];
			}
			set
			{
				EnsureObject();
				if (_lookup.ContainsKey(key))
				{
					int index = IndexOfKey(key);
					_members[index] = new KeyValuePair<string, JsonData>(key, value);
				}
				else
				{
					_members.Add(new KeyValuePair<string, JsonData>(key, value));
				}
				_lookup[key] = value;
			}
		}

		/// <summary>
		/// Element of an array, or the member at that position of an object.
		/// </summary>
		public JsonData this[int index]
		{
			get
			{
				if (_type == JsonType.Object)
				{
					return _members[index].Value;
				}
				EnsureArray();
				return _array[index];
			}
			set
			{
				if (_type == JsonType.Object)
				{
					string key = _members[index].Key;
					_members[index] = new KeyValuePair<string, JsonData>(key, value);
					_lookup[key] = value;
					return;
				}
				EnsureArray();
				_array[index] = value;
			}
		}

		/// <summary>
		/// Appends an element to an array (an untyped node becomes an array).
		/// </summary>
		public int Add(JsonData value)
		{
			EnsureArray();
			_array.Add(value);
			return _array.Count - 1;
		}

		public bool ContainsKey(string key)
		{
			return _type == JsonType.Object && _lookup.ContainsKey(key);
		}

		/// <summary>
		/// Member names of an object in order, as a List&lt;string&gt; copy.
		/// </summary>
		public ICollection Keys
		{
			get
			{
				List<string> keys = new List<string>();
				if (_type == JsonType.Object)
				{
					foreach (KeyValuePair<string, JsonData> member in _members)
					{
						keys.Add(member.Key);
					}
				}
				return keys;
			}
		}

		public ICollection Values
		{
			get
			{
				List<JsonData> values = new List<JsonData>();
				if (_type == JsonType.Object)
				{
					foreach (KeyValuePair<string, JsonData> member in _members)
					{
						values.Add(member.Value);
					}
				}
				else if (_type == JsonType.Array)
				{
					values.AddRange(_array);
				}
				return values;
			}
		}

		/// <summary>
		/// Members of an object in order (empty for other kinds).
		/// </summary>
		internal IEnumerable<KeyValuePair<string, JsonData>> Members
		{
			get
			{
				if (_type == JsonType.Object)
				{
					return _members;
				}
				return new KeyValuePair<string, JsonData>[0];
			}
		}

		/// <summary>
		/// Elements of an array (empty for other kinds).
		/// </summary>
		internal IList<JsonData> Elements
		{
			get
			{
				if (_type == JsonType.Array)
				{
					return _array;
				}
				return new JsonData[0];
			}
		}

		private int IndexOfKey(string key)
		{
			for (int i = 0; i < _members.Count; i++)
			{
				if (_members[i].Key == key)
				{
					return i;
				}
			}
			return -1;
		}

		private bool RemoveKey(string key)
		{
			if (_type != JsonType.Object || !_lookup.ContainsKey(key))
			{
				return false;
			}
			_members.RemoveAt(IndexOfKey(key));
			_lookup.Remove(key);
			return true;
		}

		#endregion

		#region IOrderedDictionary

		object IDictionary.this[object key]
		{
			get { return this[(string)key]; }
			set { this[(string)key] = ToNode(value); }
		}

		object IOrderedDictionary.this[int index]
		{
			get { return this[index]; }
			set { this[index] = ToNode(value); }
		}

		bool IDictionary.IsFixedSize { get { return false; } }
		bool IDictionary.IsReadOnly { get { return false; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }

		void IDictionary.Add(object key, object value)
		{
			this[(string)key] = ToNode(value);
		}

		void IDictionary.Clear()
		{
			if (_type == JsonType.Object)
			{
				_members.Clear();
				_lookup.Clear();
			}
			else if (_type == JsonType.Array)
			{
				_array.Clear();
			}
		}

		bool IDictionary.Contains(object key)
		{
			string name = key as string;
			return name != null && ContainsKey(name);
		}

		void IDictionary.Remove(object key)
		{
			RemoveKey((string)key);
		}

		void IOrderedDictionary.Insert(int index, object key, object value)
		{
			EnsureObject();
			string name = (string)key;
			RemoveKey(name);
			JsonData node = ToNode(value);
			_members.Insert(index, new KeyValuePair<string, JsonData>(name, node));
			_lookup[name] = node;
		}

		void IOrderedDictionary.RemoveAt(int index)
		{
			if (_type == JsonType.Array)
			{
				_array.RemoveAt(index);
				return;
			}
			EnsureObject();
			_lookup.Remove(_members[index].Key);
			_members.RemoveAt(index);
		}

		void ICollection.CopyTo(Array array, int index)
		{
			foreach (object entry in (IEnumerable)this)
			{
				array.SetValue(entry, index++);
			}
		}

		IDictionaryEnumerator IOrderedDictionary.GetEnumerator()
		{
			return ((IDictionary)this).GetEnumerator();
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return new OrderedDictionaryEnumerator(Members.GetEnumerator());
		}

		/// <summary>
		/// Objects enumerate DictionaryEntry items, arrays their elements.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			if (_type == JsonType.Array)
			{
				return _array.GetEnumerator();
			}
			return ((IDictionary)this).GetEnumerator();
		}

		private static JsonData ToNode(object value)
		{
			JsonData node = value as JsonData;
			return node != null ? node : new JsonData(value);
		}

		#endregion

		#region Conversions

		/// <summary>
		/// The scalar value as a CLR object (string, int, long, double, bool), or null for other
		/// kinds.
		/// </summary>
		internal object ScalarValue
		{
			get
			{
				switch (_type)
				{
					case JsonType.String:
						return _string;
					case JsonType.Int:
						return (int)_long;
					case JsonType.Long:
						return _long;
					case JsonType.Double:
						return _double;
					case JsonType.Boolean:
						return _bool;
					default:
						return null;
				}
			}
		}

		public static explicit operator string(JsonData data)
		{
			if (data._type != JsonType.String)
			{
				throw new InvalidCastException("JsonData is a " + data._type + ", not a string");
			}
			return data._string;
		}

		public static explicit operator bool(JsonData data)
		{
			if (data._type != JsonType.Boolean)
			{
				throw new InvalidCastException("JsonData is a " + data._type + ", not a boolean");
			}
			return data._bool;
		}

		/// <summary>
		/// Numeric conversions accept Int and Long nodes (and Double for double only).
		/// </summary>
		public static explicit operator int(JsonData data)
		{
			if (data._type != JsonType.Int && data._type != JsonType.Long)
			{
				throw new InvalidCastException("JsonData is a " + data._type + ", not an int");
			}
			return checked((int)data._long);
		}

		public static explicit operator long(JsonData data)
		{
			if (data._type != JsonType.Int && data._type != JsonType.Long)
			{
				throw new InvalidCastException("JsonData is a " + data._type + ", not a long");
			}
			return data._long;
		}

		public static explicit operator double(JsonData data)
		{
			if (data._type == JsonType.Double)
			{
				return data._double;
			}
			if (data._type == JsonType.Int || data._type == JsonType.Long)
			{
				return data._long;
			}
			throw new InvalidCastException("JsonData is a " + data._type + ", not a double");
		}

		#endregion

		#region Output

		public string ToJson()
		{
			JsonWriter writer = new JsonWriter();
			writer.WriteNode(this);
			return writer.ToString();
		}

		/// <summary>
		/// Scalars give their plain value, objects and arrays their JSON text.
		/// </summary>
		public override string ToString()
		{
			switch (_type)
			{
				case JsonType.String:
					return _string;
				case JsonType.Object:
				case JsonType.Array:
					return ToJson();
				case JsonType.None:
					return "null";
				default:
					return Convert.ToString(ScalarValue, CultureInfo.InvariantCulture);
			}
		}

		#endregion
	}
}
