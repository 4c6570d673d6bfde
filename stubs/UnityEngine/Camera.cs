// Stand-in for Unity's Camera (engine not available here): an orthographic camera over the fixed screen; plain data otherwise.
namespace UnityEngine
{
	/// <summary>
	/// An orthographic camera: converts screen points to world points over the fixed
	/// <see cref="Screen"/> size around its transform's position.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		private float _orthographicSize = 5f;
		private float _aspect = (float)Screen.width / Screen.height;
		private float _nearClipPlane = 0.3f;
		private float _farClipPlane = 1000f;

		/// <summary>
		/// The first enabled camera found, standing in for the one tagged "MainCamera".
		/// </summary>
		public static Camera main
		{
			get { return FindObjectOfType<Camera>(); }
		}

		/// <summary>
		/// Half the height of the view in world units.
		/// </summary>
		public float orthographicSize
		{
			get { return _orthographicSize; }
			set { _orthographicSize = value; }
		}

		public float aspect
		{
			get { return _aspect; }
			set { _aspect = value; }
		}

		public float nearClipPlane
		{
			get { return _nearClipPlane; }
			set { _nearClipPlane = value; }
		}

		public float farClipPlane
		{
			get { return _farClipPlane; }
			set { _farClipPlane = value; }
		}

		/// <summary>
		/// The world point under a screen point (pixels from the bottom left); z is kept as the distance from the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2f * _orthographicSize / Screen.height;
			Vector3 center = transform.position;
			return new Vector3(
				center.x + (position.x - Screen.width / 2f) * unitsPerPixel,
				center.y + (position.y - Screen.height / 2f) * unitsPerPixel,
				center.z + position.z);
		}

		/// <summary>
		/// A ray into the scene from the screen point, starting on the near plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, _nearClipPlane)), Vector3.forward);
		}
	}
}
