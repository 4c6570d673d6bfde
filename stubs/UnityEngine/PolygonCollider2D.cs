// Stand-in for Unity's PolygonCollider2D (engine not available here): plain outline points.
namespace UnityEngine
{
	/// <summary>
	/// A 2D collider shaped by a polygon; plain data.
	/// </summary>
	public sealed class PolygonCollider2D : Collider2D
	{
		private Vector2[] _points = new Vector2[0];

		public Vector2[] points
		{
			get { return _points; }
			set { _points = value; }
		}
	}
}
