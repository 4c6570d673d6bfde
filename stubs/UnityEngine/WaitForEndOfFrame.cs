// Stand-in for Unity's WaitForEndOfFrame (engine not available here): a coroutine wait until after LateUpdate.
namespace UnityEngine
{
	/// <summary>
	/// Yielded from a coroutine: resumes it at the end of the current frame, after LateUpdate.
	/// </summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
