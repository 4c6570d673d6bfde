// Stand-in for Unity's IPointerClickHandler interface (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Receives a click (press and release) on its object.
	/// </summary>
	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
