// Stand-in for Unity's RaycastResult (engine not available here): one object hit by a UI ray cast.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// One object hit by a UI ray cast, with the raycaster that found it.
	/// </summary>
	public struct RaycastResult
	{
		/// <summary>
		/// The raycaster that found the hit.
		/// </summary>
		public BaseRaycaster module;

		/// <summary>
		/// Distance to the hit (smaller sorts first).
		/// </summary>
		public float distance;

		/// <summary>
		/// Index of the hit in the result list.
		/// </summary>
		public float index;

		public GameObject gameObject { get; set; }
	}
}
