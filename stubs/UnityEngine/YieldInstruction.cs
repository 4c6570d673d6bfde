// Stand-in for Unity's YieldInstruction (engine not available here): base of the values a coroutine yields to wait.
namespace UnityEngine
{
	/// <summary>
	/// Base of the wait values understood by the coroutine scheduler.
	/// </summary>
	public class YieldInstruction
	{
	}
}
