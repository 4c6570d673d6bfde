// Stand-in for Unity's Ray (engine not available here): an origin and a direction.
namespace UnityEngine
{
	/// <summary>
	/// A ray from an origin along a direction.
	/// </summary>
	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 origin { get; set; }

		public Vector3 direction { get; set; }
	}
}
