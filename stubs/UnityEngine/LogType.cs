// Stand-in for Unity's LogType (engine not available here): the kind of a log message.
namespace UnityEngine
{
	/// <summary>
	/// Kind of a message delivered to Application log callbacks.
	/// </summary>
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}
}
