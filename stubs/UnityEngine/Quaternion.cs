// Stand-in for Unity's Quaternion (engine not available here): a rotation as x, y, z, w.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A rotation.
	/// </summary>
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		/// <summary>
		/// No rotation.
		/// </summary>
		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		/// <summary>
		/// Rotation of <paramref name="angle"/> degrees around <paramref name="axis"/>.
		/// </summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double half = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}
	}
}
