// Stand-in for Unity's AudioSource (engine not available here): plays nothing.
namespace UnityEngine
{
	/// <summary>
	/// A sound player; nothing is heard here, so it never plays.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		public bool loop { get; set; }

		/// <summary>
		/// False: no sound plays here.
		/// </summary>
		public bool isPlaying
		{
			get { return false; }
		}
	}
}
