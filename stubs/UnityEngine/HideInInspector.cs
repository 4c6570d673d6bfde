// Stand-in for Unity's HideInInspector attribute (engine not available here): editor-only; no effect here.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Hides a field from the editor's inspector.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
