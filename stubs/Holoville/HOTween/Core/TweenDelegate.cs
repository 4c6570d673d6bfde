// Stand-in for HOTween's TweenDelegate (HOTween plugin not available here): the callback signatures of a tween.
namespace Holoville.HOTween.Core
{
	/// <summary>
	/// Holds the two callback shapes: without parameters, and with the TweenEvent that carries them.
	/// </summary>
	public class TweenDelegate
	{
		public delegate void TweenCallback();

		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}
}
