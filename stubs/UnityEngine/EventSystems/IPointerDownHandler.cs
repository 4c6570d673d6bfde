// Stand-in for Unity's IPointerDownHandler interface (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Receives a pointer press on its object.
	/// </summary>
	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}
