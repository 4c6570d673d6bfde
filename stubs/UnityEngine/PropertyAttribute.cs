// Stand-in for Unity's PropertyAttribute (engine not available here): base of attributes that change how the editor shows a field.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Base of field attributes that change how the editor shows a field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
		protected PropertyAttribute()
		{
		}
	}
}
