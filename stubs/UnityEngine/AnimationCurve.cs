// Stand-in for Unity's AnimationCurve (engine not available here): the game only declares fields of this type.
namespace UnityEngine
{
	/// <summary>
	/// A curve over time; only used as a serialized field type.
	/// </summary>
	public class AnimationCurve
	{
	}
}
