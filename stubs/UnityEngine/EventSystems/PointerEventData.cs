// Stand-in for Unity's PointerEventData (engine not available here): plain data of a pointer (touch/mouse) event.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Data of a pointer event: where on the screen, and where it hit in the world.
	/// </summary>
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		/// <summary>
		/// Screen position in pixels.
		/// </summary>
		public Vector2 position { get; set; }

		/// <summary>
		/// World position of the hit, set by raycasters.
		/// </summary>
		public Vector3 worldPosition { get; set; }

		/// <summary>
		/// World normal of the hit, set by raycasters.
		/// </summary>
		public Vector3 worldNormal { get; set; }
	}
}
