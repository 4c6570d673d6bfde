// Stand-in for StrangeIoC's event dispatcher interface, named by IEvent (the game dispatches no events).
using strange.extensions.dispatcher.api;

namespace strange.extensions.dispatcher.eventdispatcher.api
{
	/// <summary>
	/// Dispatches events by key.
	/// </summary>
	public interface IEventDispatcher : IDispatcher
	{
	}
}
