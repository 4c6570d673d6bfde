// Stand-in for Unity's IDragHandler interface (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Receives each move of a drag on its object.
	/// </summary>
	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}
}
