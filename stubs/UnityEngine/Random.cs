// Stand-in for Unity's Random (engine not available here): random numbers from System.Random.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Random numbers as Unity draws them (int Range excludes max, float Range includes it).
	/// </summary>
	public static class Random
	{
		private static readonly System.Random Generator = new System.Random();

		/// <summary>
		/// An int in [min, max) (min when max &lt;= min).
		/// </summary>
		public static int Range(int min, int max)
		{
			lock (Generator)
			{
				return max <= min ? min : Generator.Next(min, max);
			}
		}

		/// <summary>
		/// A float in [0, 1].
		/// </summary>
		public static float value
		{
			get
			{
				lock (Generator)
				{
					return (float)Generator.NextDouble();
				}
			}
		}

		/// <summary>
		/// A point in the unit disc.
		/// </summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * 2f * (float)Math.PI;
				float radius = (float)Math.Sqrt(value);
				return new Vector2(radius * (float)Math.Cos(angle), radius * (float)Math.Sin(angle));
			}
		}
	}
}
