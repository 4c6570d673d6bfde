// Stand-in for Unity's TouchPhase (engine not available here).
namespace UnityEngine
{
	/// <summary>
	/// Phase of a touch.
	/// </summary>
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}
}
