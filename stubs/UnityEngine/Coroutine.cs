// Stand-in for Unity's Coroutine (engine not available here): the handle of a running coroutine and its scheduling state.
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// A running coroutine. Yielding it from another coroutine waits until it has finished.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal enum WaitKind
		{
			NextFrame,
			Seconds,
			EndOfFrame,
			Coroutine,
			Www,
			Operation
		}

		internal readonly MonoBehaviour Owner;
		internal readonly IEnumerator Routine;
		internal bool Finished;
		internal WaitKind Wait;
		internal int WaitFrame;
		internal float WaitUntil;
		internal object WaitingOn;

		/// <summary>
		/// The coroutine this one started by yielding an iterator (stopped with it).
		/// </summary>
		internal Coroutine Child;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			Routine = routine;
		}
	}
}
