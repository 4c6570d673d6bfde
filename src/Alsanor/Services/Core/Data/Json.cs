using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Alsanor.Services.Core.Data
{
	/// <summary>
	/// The services' JSON entry point, over LitJson. With usingTypeInfo each object is written with
	/// an "@typeInfo" member naming its class, so lists of interfaces read back as their real
	/// classes; reading honours that member whenever the text carries it.
	/// </summary>
	public static class Json
	{
		public static string Serialize(object obj, bool usingTypeInfo = false)
		{
			return JsonMapper.ToJson(obj, usingTypeInfo);
		}

		public static T Deserialize<T>(string json, bool usingTypeInfo = false)
		{
			return JsonMapper.ToObject<T>(json);
		}

		/// <summary>
		/// Parses a JSON object into plain values: objects become Dictionary&lt;string, object&gt;,
		/// arrays List&lt;object&gt;, numbers int, long or double. A root that is not an object gives
		/// null.
		/// </summary>
		public static IDictionary Deserialize(string json)
		{
			return ToPlain(JsonMapper.ToObject(json)) as IDictionary;
		}

		private static object ToPlain(JsonData node)
		{
			if (node == null)
			{
				return null;
			}
			switch (node.GetJsonType())
			{
				case JsonType.Object:
					var dictionary = new Dictionary<string, object>();
					foreach (string key in node.Keys)
					{
						dictionary[key] = ToPlain(node[key]);
					}
					return dictionary;
				case JsonType.Array:
					var list = new List<object>();
					for (int i = 0; i < node.Count; i++)
					{
						list.Add(ToPlain(node[i]));
					}
					return list;
				case JsonType.String:
					return (string)node;
				case JsonType.Int:
					return (int)node;
				case JsonType.Long:
					return (long)node;
				case JsonType.Double:
					return (double)node;
				case JsonType.Boolean:
					return (bool)node;
				default:
					return null;
			}
		}
	}
}
