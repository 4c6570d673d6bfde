// Stand-in for Unity's WaitForSeconds (engine not available here): a coroutine wait in game time.
namespace UnityEngine
{
	/// <summary>
	/// Yielded from a coroutine: resumes it once this many game seconds have passed. One instance
	/// may be yielded many times.
	/// </summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}
}
