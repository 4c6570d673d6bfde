// Stand-in for Unity's IEndDragHandler interface (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Receives the end of a drag on its object.
	/// </summary>
	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}
}
