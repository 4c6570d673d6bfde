// Stand-in for Unity's BaseEventData (engine not available here): data of a UI event.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Data of a UI event, tied to the event system that sends it.
	/// </summary>
	public class BaseEventData
	{
		/// <summary>
		/// The event system that sends this event.
		/// </summary>
		protected readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}
	}
}
