// Stand-in for Unity's RaycastHit2D (engine not available here): plain data of one 2D ray hit.
namespace UnityEngine
{
	/// <summary>
	/// One hit of a 2D ray cast.
	/// </summary>
	public struct RaycastHit2D
	{
		/// <summary>
		/// The collider hit (only a physics query sets it; none runs here).
		/// </summary>
		public Collider2D collider { get; private set; }

		/// <summary>
		/// Transform of the hit collider, or null.
		/// </summary>
		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}

		public Vector2 point { get; set; }

		public Vector2 normal { get; set; }
	}
}
