// Stand-in for HOTween's TweenEvent (HOTween plugin not available here): what a callback with parameters receives.
namespace Holoville.HOTween
{
	/// <summary>
	/// Passed to TweenCallbackWParms callbacks: the tween that raised the event and the parameters
	/// given when the callback was set.
	/// </summary>
	public class TweenEvent
	{
		public TweenEvent(IHOTweenComponent tween, object[] parms)
		{
			this.tween = tween;
			this.parms = parms;
		}

		public IHOTweenComponent tween { get; private set; }

		public object[] parms { get; private set; }
	}
}
