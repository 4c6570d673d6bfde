// Stand-in for HOTween's CallbackType (HOTween plugin not available here): which tween event a callback is applied to.
namespace Holoville.HOTween
{
	/// <summary>
	/// The tween events a callback can be attached to with Tweener.ApplyCallback.
	/// </summary>
	public enum CallbackType
	{
		OnStart,
		OnUpdate,
		OnComplete
	}
}
