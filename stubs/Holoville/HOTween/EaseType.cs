// Stand-in for HOTween's EaseType (HOTween plugin not available here): the easing curves a tween can follow.
namespace Holoville.HOTween
{
	/// <summary>
	/// Easing of a tween; the game asks only for Linear, the default is EaseOutQuad.
	/// </summary>
	public enum EaseType
	{
		Linear,
		EaseOutQuad
	}
}
