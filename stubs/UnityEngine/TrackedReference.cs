// Stand-in for Unity's TrackedReference (engine not available here): base of AnimationState.
namespace UnityEngine
{
	/// <summary>
	/// Base of engine objects that are handed out by reference (AnimationState).
	/// </summary>
	public abstract class TrackedReference
	{
	}
}
