using System;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Alsanor.Services.Core.Data {
	/// <summary>
	/// Wraps a LitJson JsonData node. Sub-dictionaries and collection items share nodes with their
	/// parent, so writes through them change the parent.
	/// </summary>
	public class SbsDictionary {
		private JsonData _jsonData;

		private IOrderedDictionary _jsonDataDict {
			get { return _jsonData;	}
		}

		public SbsDictionary() {
			_jsonData = new JsonData();
			// Starts as an empty object rather than an untyped node.
			_jsonData.SetJsonType(JsonType.Object);
		}

		/// <summary>
		/// Construct a SbsDictionary from a json string representing a dictionary
		/// </summary>
		/// <param name="json"></param>
		public SbsDictionary(string json) {
			_jsonData = JsonMapper.ToObject(json);
		}

		/// <summary>
		/// Construct a copy of another SbsDictionary
		/// </summary>
		/// <param name="other"></param>
		public SbsDictionary(SbsDictionary other) : this(other.ToJson()) {
		}

		/// <summary>
		/// Wraps the node without copying, for views into this tree. The public copy constructor
		/// instead round-trips through JSON, giving an independent tree.
		/// </summary>
		private SbsDictionary(JsonData jsonData) {
			_jsonData = jsonData;
		}

		/// <summary>
		/// Creates a sub-dictionary for the given key.
		/// If key is not specified, returns the whole SbsDictionary as root node
		/// </summary>
		/// <param name="key"></param>
		public SbsDictionary GetDictionary(string key = null) {
			JsonData node = GetNode(key);
			return new SbsDictionary(node);
		}

		/// <summary>
		/// Construct a list of SbsDictionaries from the array of JsonData contained under the given key
		/// If no key is given, converts whole SbsDictionary to a list
		/// </summary>
		/// <param name="key"></param>
		public List<SbsDictionary> GetCollection(string key = null) {
			JsonData node = GetNode(key);
			List<SbsDictionary> collection = new List<SbsDictionary>();
			// The node must be a JSON array; each element is wrapped, not copied.
			for (int i = 0; i < node.Count; i++) {
				collection.Add(new SbsDictionary(node[i]));
			}
			return collection;
		}

		/// <summary>
		/// Update existing entry or add new entry for given key with object. The object must have the json serializable
		/// values type.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public void Add(string key, object value) {
			// These types are stored directly. Anything else, including float, is serialized and
			// parsed back, so later changes to that object are not seen here.
			if (value is int || value is string || value is bool || value is long || value is double) {
				_jsonData[key] = new JsonData(value);
			} else {
				string json = JsonMapper.ToJson(value, false);
				_jsonData[key] = JsonMapper.ToObject(json);
			}
		}

		/// <summary>
		/// Remove the entry with the given key.
		/// </summary>
		/// <param name="key"></param>
		public void Remove(string key) {
			((IDictionary)_jsonData).Remove(key);
		}

		/// <summary>
		/// Return the object assigned to the given key.
		/// </summary>
		/// <param name="index"></param>
		public object this[string index] {
			get{
				JsonData node = _jsonData[index];
				// Maps the stored JSON type to a CLR value: objects become SbsDictionary, arrays
				// become List<SbsDictionary>.
				switch(node.GetJsonType ()){
					case JsonType.None:
						return null;
					case JsonType.Object:
						return GetDictionary (index);
					case JsonType.Array:
						return GetCollection (index);
					case JsonType.String:
						return GetString (index);
					case JsonType.Int:
						return GetInt (index);
					case JsonType.Long:
						return GetLong (index);
					case JsonType.Double:
						return GetDouble (index);
					case JsonType.Boolean:
						return GetBoolean (index);
					default:
						return null;
				}
			}

			set {
				this.Add(index, value);
			}
		}

		/// For convenience and specificity, also provide typed getter/setters.
		public string GetString(string key = null) {
			// The explicit JsonData conversions need the stored JSON type to match the requested
			// one.
			JsonData node = GetNode(key);
			return (string)node;
		}

		public bool GetBoolean(string key = null) {
			JsonData node = GetNode(key);
			return (bool)node;
		}

		public int GetInt(string key = null) {
			JsonData node = GetNode(key);
			return (int)node;
		}
		public long GetLong(string key = null) {
			JsonData node = GetNode(key);
			return (long)node;
		}
		public double GetDouble(string key = null) {
			JsonData node = GetNode(key);
			return (double)node;
		}

		public float GetFloat(string key = null) {
			// Narrows the stored double, so precision beyond float is lost.
			return (float)GetDouble (key);
		}

		/// <summary>
		/// Return list of keys in dictionary.
		/// </summary>
		/// <returns></returns>
		public List<string> GetKeys() {
			// The as cast yields null when the key collection is not a List<string>; GetDataKeys
			// returns it untyped.
			return GetDataKeys () as List<string>;
		}

		public ICollection GetDataKeys() {
			return _jsonDataDict.Keys;
		}

		/// <summary>
		/// Checks if a key exists within the JsonData.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool HasKey(string key) {
			return _jsonDataDict.Contains(key);
		}

		/// <summary>
		/// Convert structured data to json.
		/// </summary>
		/// <returns></returns>
		public string ToJson() {
			return _jsonData.ToJson();
		}

		/// <summary>
		/// A null key means the root node itself.
		/// </summary>
		private JsonData GetNode(string key) {
			//Return the root JsonData
			if(key == null){
				return _jsonData;
			}
			else{
				return _jsonData[key];
			}
		}
	}
}
