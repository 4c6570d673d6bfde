// Stand-in for HOTween's IHOTweenComponent (HOTween plugin not available here): what a callback can do with the tween that raised it.
namespace Holoville.HOTween
{
	/// <summary>
	/// A running tween as handed to callbacks in TweenEvent.tween.
	/// </summary>
	public interface IHOTweenComponent
	{
		/// <summary>
		/// Goes back to the start values and plays again, delay included.
		/// </summary>
		void Restart();
	}
}
