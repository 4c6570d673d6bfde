// Stand-in for HOTween's LoopType (HOTween plugin not available here): how a looping tween repeats.
namespace Holoville.HOTween
{
	/// <summary>
	/// Restart jumps back to the start each loop; Yoyo runs every other loop backwards.
	/// </summary>
	public enum LoopType
	{
		Restart,
		Yoyo
	}
}
