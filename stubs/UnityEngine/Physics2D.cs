// Stand-in for Unity's Physics2D (engine not available here): there is no physics world, so ray casts hit nothing.
namespace UnityEngine
{
	/// <summary>
	/// 2D physics queries; with no physics world here, every cast hits nothing.
	/// </summary>
	public static class Physics2D
	{
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance, int layerMask)
		{
			return new RaycastHit2D[0];
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return new RaycastHit2D[0];
		}
	}
}
