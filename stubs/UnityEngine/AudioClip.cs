// Stand-in for Unity's AudioClip (engine not available here): a silent placeholder.
namespace UnityEngine
{
	/// <summary>
	/// A sound; here a silent placeholder of length 0.
	/// </summary>
	public sealed class AudioClip : Object
	{
		public float length
		{
			get { return 0f; }
		}
	}
}
