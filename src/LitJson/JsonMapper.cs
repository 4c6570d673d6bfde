using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace LitJson
{
	/// <summary>
	/// Maps objects to JSON and back by reflection over public instance properties (first) and
	/// public fields (then), each in reflection order. Members marked [JsonIgnore] are skipped when
	/// writing and/or reading as their JsonIgnoreWhen says. With type info every object is written
	/// with "@typeInfo" ("Namespace.Class, Assembly") as its first member; reading always honours
	/// it, so interface-, abstract- or base-typed members and list elements get their concrete
	/// type back. Enums are written as numbers and read from numbers or names, dictionaries need
	/// keys that convert to and from strings, DateTime is written in round-trip ("o") form, and
	/// JSON members without a matching CLR member are ignored.
	/// </summary>
	public static class JsonMapper
	{
		/// <summary>
		/// Name of the member that carries the concrete type of an object.
		/// </summary>
		public const string TYPE_INFO_KEY = "@typeInfo";

		private static readonly Dictionary<Type, List<PropertyMetadata>> _metadata = new Dictionary<Type, List<PropertyMetadata>>();
		private static readonly Dictionary<string, Type> _typesByName = new Dictionary<string, Type>();
		private static readonly object _lock = new object();

		#region Writing

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool usingTypeInfo)
		{
			JsonWriter writer = new JsonWriter();
			WriteValue(obj, writer, usingTypeInfo);
			return writer.ToString();
		}

		private static void WriteValue(object obj, JsonWriter writer, bool usingTypeInfo)
		{
			if (obj == null)
			{
				writer.WriteNull();
				return;
			}
			if (obj is JsonData)
			{
				writer.WriteNode((JsonData)obj);
				return;
			}
			if (obj is string)
			{
				writer.Write((string)obj);
				return;
			}
			if (obj is char)
			{
				writer.Write(obj.ToString());
				return;
			}
			if (obj is bool)
			{
				writer.Write((bool)obj);
				return;
			}
			if (obj is Enum)
			{
				writer.Write(Convert.ToInt64(obj, CultureInfo.InvariantCulture));
				return;
			}
			if (obj is int || obj is long || obj is short || obj is sbyte || obj is byte || obj is ushort || obj is uint)
			{
				writer.Write(Convert.ToInt64(obj, CultureInfo.InvariantCulture));
				return;
			}
			if (obj is ulong)
			{
				writer.Write((ulong)obj);
				return;
			}
			if (obj is float)
			{
				writer.Write((float)obj);
				return;
			}
			if (obj is double)
			{
				writer.Write((double)obj);
				return;
			}
			if (obj is decimal)
			{
				writer.Write((decimal)obj);
				return;
			}
			if (obj is DateTime)
			{
				writer.Write(((DateTime)obj).ToString("o", CultureInfo.InvariantCulture));
				return;
			}
			if (obj is TimeSpan)
			{
				writer.Write(((TimeSpan)obj).ToString("c", CultureInfo.InvariantCulture));
				return;
			}
			if (obj is IDictionary)
			{
				writer.WriteObjectStart();
				bool firstEntry = true;
				foreach (DictionaryEntry entry in (IDictionary)obj)
				{
					writer.WritePropertyName(KeyToString(entry.Key), firstEntry);
					firstEntry = false;
					WriteValue(entry.Value, writer, usingTypeInfo);
				}
				writer.WriteObjectEnd();
				return;
			}
			if (obj is IEnumerable)
			{
				writer.WriteArrayStart();
				bool firstElement = true;
				foreach (object element in (IEnumerable)obj)
				{
					writer.WriteElementSeparator(firstElement);
					firstElement = false;
					WriteValue(element, writer, usingTypeInfo);
				}
				writer.WriteArrayEnd();
				return;
			}

			Type type = obj.GetType();
			writer.WriteObjectStart();
			bool first = true;
			if (usingTypeInfo)
			{
				writer.WritePropertyName(TYPE_INFO_KEY, true);
				writer.Write(TypeName(type));
				first = false;
			}
			foreach (PropertyMetadata member in GetMetadata(type))
			{
				if ((member.Ignore & JsonIgnoreWhen.Serializing) != 0)
				{
					continue;
				}
				object value;
				if (member.IsField)
				{
					value = ((FieldInfo)member.Info).GetValue(obj);
				}
				else
				{
					PropertyInfo property = (PropertyInfo)member.Info;
					if (property.GetGetMethod() == null)
					{
						continue;
					}
					value = property.GetValue(obj, null);
				}
				writer.WritePropertyName(member.Info.Name, first);
				first = false;
				WriteValue(value, writer, usingTypeInfo);
			}
			writer.WriteObjectEnd();
		}

		/// <summary>
		/// "Namespace.Class, AssemblyName", e.g. "SbsUnity.Tests.Container, Assembly-CSharp".
		/// </summary>
		private static string TypeName(Type type)
		{
			return type.FullName + ", " + type.Assembly.GetName().Name;
		}

		private static string KeyToString(object key)
		{
			if (key is Enum)
			{
				return key.ToString();
			}
			return Convert.ToString(key, CultureInfo.InvariantCulture);
		}

		#endregion

		#region Reading

		/// <summary>
		/// Parses JSON text into a JsonData tree (any value may be the root).
		/// </summary>
		public static JsonData ToObject(string json)
		{
			return new JsonReader(json).ReadRoot();
		}

		public static T ToObject<T>(string json)
		{
			return (T)ToObject(json, typeof(T));
		}

		public static object ToObject(string json, Type type)
		{
			return ReadValue(ToObject(json), type);
		}

		/// <summary>
		/// Maps an already parsed tree to the given type.
		/// </summary>
		public static object ToObject(JsonData node, Type type)
		{
			return ReadValue(node, type);
		}

		private static object ReadValue(JsonData node, Type type)
		{
			if (type == typeof(JsonData) || type == typeof(IJsonWrapper))
			{
				return node;
			}
			Type underlying = Nullable.GetUnderlyingType(type);
			if (node == null || node.GetJsonType() == JsonType.None)
			{
				if (type.IsValueType && underlying == null)
				{
					return Activator.CreateInstance(type);
				}
				return null;
			}
			if (underlying != null)
			{
				type = underlying;
			}

			JsonType jsonType = node.GetJsonType();
			if (type == typeof(object))
			{
				if (jsonType == JsonType.Object && node.ContainsKey(TYPE_INFO_KEY))
				{
					return ReadObject(node, type);
				}
				if (jsonType == JsonType.Object || jsonType == JsonType.Array)
				{
					return node;
				}
				return node.ScalarValue;
			}
			if (type.IsEnum)
			{
				if (jsonType == JsonType.String)
				{
					return Enum.Parse(type, (string)node, true);
				}
				return Enum.ToObject(type, Convert.ToInt64(node.ScalarValue, CultureInfo.InvariantCulture));
			}
			if (type == typeof(string))
			{
				if (jsonType == JsonType.Object || jsonType == JsonType.Array)
				{
					throw new JsonException("Can't read a JSON " + jsonType + " as a string");
				}
				return Convert.ToString(node.ScalarValue, CultureInfo.InvariantCulture);
			}
			if (type == typeof(DateTime))
			{
				return DateTime.Parse((string)node, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			}
			if (type == typeof(TimeSpan))
			{
				return TimeSpan.Parse((string)node, CultureInfo.InvariantCulture);
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				if (jsonType == JsonType.Object || jsonType == JsonType.Array)
				{
					throw new JsonException("Can't read a JSON " + jsonType + " as " + type);
				}
				return Convert.ChangeType(node.ScalarValue, type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray)
			{
				Type elementType = type.GetElementType();
				IList<JsonData> elements = ExpectArray(node, type);
				Array array = Array.CreateInstance(elementType, elements.Count);
				for (int i = 0; i < elements.Count; i++)
				{
					array.SetValue(ReadValue(elements[i], elementType), i);
				}
				return array;
			}

			Type dictionaryInterface = FindGeneric(type, typeof(IDictionary<,>));
			if (dictionaryInterface != null && jsonType == JsonType.Object)
			{
				return ReadDictionary(node, type, dictionaryInterface);
			}
			Type listInterface = FindGeneric(type, typeof(IList<>));
			if (listInterface == null && type.IsInterface && type.IsGenericType)
			{
				Type definition = type.GetGenericTypeDefinition();
				if (definition == typeof(IEnumerable<>) || definition == typeof(ICollection<>) || definition == typeof(IReadOnlyList<>) || definition == typeof(IReadOnlyCollection<>))
				{
					listInterface = typeof(IList<>).MakeGenericType(type.GetGenericArguments());
				}
			}
			if (listInterface != null)
			{
				return ReadList(node, type, listInterface);
			}
			if (jsonType != JsonType.Object)
			{
				throw new JsonException("Can't read a JSON " + jsonType + " as " + type);
			}
			return ReadObject(node, type);
		}

		private static IList<JsonData> ExpectArray(JsonData node, Type type)
		{
			if (node.GetJsonType() != JsonType.Array)
			{
				throw new JsonException("Can't read a JSON " + node.GetJsonType() + " as " + type);
			}
			return node.Elements;
		}

		private static object ReadList(JsonData node, Type type, Type listInterface)
		{
			Type elementType = listInterface.GetGenericArguments()[0];
			Type concrete = type.IsInterface || type.IsAbstract ? typeof(List<>).MakeGenericType(elementType) : type;
			IList list = (IList)Activator.CreateInstance(concrete, true);
			foreach (JsonData element in ExpectArray(node, type))
			{
				list.Add(ReadValue(element, elementType));
			}
			return list;
		}

		private static object ReadDictionary(JsonData node, Type type, Type dictionaryInterface)
		{
			Type[] arguments = dictionaryInterface.GetGenericArguments();
			Type concrete = type.IsInterface || type.IsAbstract ? typeof(Dictionary<,>).MakeGenericType(arguments) : type;
			IDictionary dictionary = (IDictionary)Activator.CreateInstance(concrete, true);
			foreach (KeyValuePair<string, JsonData> member in node.Members)
			{
				dictionary[StringToKey(member.Key, arguments[0])] = ReadValue(member.Value, arguments[1]);
			}
			return dictionary;
		}

		private static object StringToKey(string key, Type keyType)
		{
			if (keyType == typeof(string) || keyType == typeof(object))
			{
				return key;
			}
			if (keyType.IsEnum)
			{
				return Enum.Parse(keyType, key, true);
			}
			return Convert.ChangeType(key, keyType, CultureInfo.InvariantCulture);
		}

		private static object ReadObject(JsonData node, Type type)
		{
			Type concrete = type;
			if (node.ContainsKey(TYPE_INFO_KEY) && node[TYPE_INFO_KEY].GetJsonType() == JsonType.String)
			{
				Type named = ResolveType((string)node[TYPE_INFO_KEY]);
				if (named != null && type.IsAssignableFrom(named))
				{
					concrete = named;
				}
			}
			if (concrete.IsInterface || concrete.IsAbstract)
			{
				throw new JsonException("Can't create an instance of " + concrete + " without a known \"" + TYPE_INFO_KEY + "\"");
			}

			object obj = Activator.CreateInstance(concrete, true);
			Dictionary<string, PropertyMetadata> members = new Dictionary<string, PropertyMetadata>();
			foreach (PropertyMetadata member in GetMetadata(concrete))
			{
				if (!members.ContainsKey(member.Info.Name))
				{
					members.Add(member.Info.Name, member);
				}
			}
			foreach (KeyValuePair<string, JsonData> entry in node.Members)
			{
				PropertyMetadata member;
				if (entry.Key == TYPE_INFO_KEY || !members.TryGetValue(entry.Key, out member))
				{
					continue;
				}
				if ((member.Ignore & JsonIgnoreWhen.Deserializing) != 0)
				{
					continue;
				}
				if (member.IsField)
				{
					FieldInfo field = (FieldInfo)member.Info;
					if (field.IsInitOnly || field.IsLiteral)
					{
						continue;
					}
					field.SetValue(obj, ReadValue(entry.Value, member.Type));
				}
				else
				{
					PropertyInfo property = (PropertyInfo)member.Info;
					if (!property.CanWrite)
					{
						continue;
					}
					property.SetValue(obj, ReadValue(entry.Value, member.Type), null);
				}
			}
			return obj;
		}

		/// <summary>
		/// Finds a type by "Namespace.Class, Assembly"; when that assembly is not known by that
		/// name the full name is looked up in every loaded assembly.
		/// </summary>
		private static Type ResolveType(string name)
		{
			lock (_lock)
			{
				Type type;
				if (_typesByName.TryGetValue(name, out type))
				{
					return type;
				}
				type = Type.GetType(name, false);
				if (type == null)
				{
					int comma = name.IndexOf(", ", StringComparison.Ordinal);
					string fullName = comma >= 0 ? name.Substring(0, comma) : name;
					foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
					{
						type = assembly.GetType(fullName, false);
						if (type != null)
						{
							break;
						}
					}
				}
				_typesByName[name] = type;
				return type;
			}
		}

		private static Type FindGeneric(Type type, Type definition)
		{
			if (type.IsGenericType && type.GetGenericTypeDefinition() == definition)
			{
				return type;
			}
			foreach (Type implemented in type.GetInterfaces())
			{
				if (implemented.IsGenericType && implemented.GetGenericTypeDefinition() == definition)
				{
					return implemented;
				}
			}
			return null;
		}

		#endregion

		#region Metadata

		/// <summary>
		/// Public instance properties (without indexers) followed by public instance fields, in
		/// reflection order, with the JsonIgnore setting of each.
		/// </summary>
		private static List<PropertyMetadata> GetMetadata(Type type)
		{
			lock (_lock)
			{
				List<PropertyMetadata> members;
				if (_metadata.TryGetValue(type, out members))
				{
					return members;
				}
				members = new List<PropertyMetadata>();
				// A member hidden with 'new' shows up once per declaring class; the most derived
				// one (listed first) is kept.
				HashSet<string> names = new HashSet<string>();
				foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
				{
					if (property.GetIndexParameters().Length > 0 || !names.Add(property.Name))
					{
						continue;
					}
					PropertyMetadata data = new PropertyMetadata();
					data.Info = property;
					data.IsField = false;
					data.Type = property.PropertyType;
					data.Ignore = IgnoreOf(property);
					members.Add(data);
				}
				foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (!names.Add(field.Name))
					{
						continue;
					}
					PropertyMetadata data = new PropertyMetadata();
					data.Info = field;
					data.IsField = true;
					data.Type = field.FieldType;
					data.Ignore = IgnoreOf(field);
					members.Add(data);
				}
				_metadata[type] = members;
				return members;
			}
		}

		private static JsonIgnoreWhen IgnoreOf(MemberInfo member)
		{
			JsonIgnore attribute = (JsonIgnore)Attribute.GetCustomAttribute(member, typeof(JsonIgnore), false);
			return attribute != null ? attribute.Usage : JsonIgnoreWhen.Never;
		}

		#endregion
	}
}
