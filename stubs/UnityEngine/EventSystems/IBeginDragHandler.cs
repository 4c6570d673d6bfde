// Stand-in for Unity's IBeginDragHandler interface (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Receives the start of a drag on its object.
	/// </summary>
	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}
}
