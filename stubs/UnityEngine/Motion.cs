// Stand-in for Unity's Motion (engine not available here): base of AnimationClip.
namespace UnityEngine
{
	/// <summary>
	/// Base of animation clips.
	/// </summary>
	public class Motion : Object
	{
	}
}
