// Stand-in for Unity's IPointerUpHandler interface (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Receives the release of a pointer pressed on its object.
	/// </summary>
	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
