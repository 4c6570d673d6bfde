// Stand-in for Unity's Range attribute (engine not available here): the editor's slider bounds of a field.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Bounds the editor's slider for a number field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}
}
