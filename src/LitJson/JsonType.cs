namespace LitJson
{
	/// <summary>
	/// The kind of value a JsonData node holds; None is an untyped node (JSON null).
	/// </summary>
	public enum JsonType
	{
		None,
		Object,
		Array,
		String,
		Int,
		Long,
		Double,
		Boolean
	}

	/// <summary>
	/// When a member marked with JsonIgnore is skipped. Flags: both may be combined.
	/// </summary>
	[System.Flags]
	public enum JsonIgnoreWhen
	{
		Never = 0,
		Serializing = 1,
		Deserializing = 2
	}

	/// <summary>
	/// A node of a JSON tree that knows its own kind and can write itself as JSON.
	/// </summary>
	public interface IJsonWrapper
	{
		JsonType GetJsonType();
		void SetJsonType(JsonType type);
		string ToJson();
	}

	/// <summary>
	/// Thrown for malformed JSON and for values that cannot be mapped to the requested type.
	/// </summary>
	public class JsonException : System.Exception
	{
		public JsonException(string message) : base(message)
		{
		}

		public JsonException(string message, System.Exception inner) : base(message, inner)
		{
		}
	}
}
