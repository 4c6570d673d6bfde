// Stand-in for Unity's Mathf (engine not available here): the float/int math helpers the game calls.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float and int math helpers.
	/// </summary>
	public static class Mathf
	{
		/// <summary>
		/// Multiply radians by this to get degrees.
		/// </summary>
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static int Min(int a, int b)
		{
			return a < b ? a : b;
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static int Max(int a, int b)
		{
			return a > b ? a : b;
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				return min;
			}
			return value > max ? max : value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
			{
				return min;
			}
			return value > max ? max : value;
		}

		/// <summary>
		/// <paramref name="value"/> clamped to 0..1.
		/// </summary>
		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Ceil(float f)
		{
			return (float)Math.Ceiling(f);
		}

		public static float Floor(float f)
		{
			return (float)Math.Floor(f);
		}

		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}

		/// <summary>
		/// Nearest int; halves go to the even number, as Unity's does.
		/// </summary>
		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		public static float Asin(float f)
		{
			return (float)Math.Asin(f);
		}

		/// <summary>
		/// The smallest power of two that is at least <paramref name="value"/>.
		/// </summary>
		public static int NextPowerOfTwo(int value)
		{
			int result = 1;
			while (result < value)
			{
				result <<= 1;
			}
			return result;
		}
	}
}
