// Stand-in for Unity's IEventSystemHandler interface (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Base of the interfaces of UI event receivers.
	/// </summary>
	public interface IEventSystemHandler
	{
	}
}
