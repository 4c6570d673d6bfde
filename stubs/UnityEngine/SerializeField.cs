// Stand-in for Unity's SerializeField attribute (engine not available here): marks fields the editor saves; no effect here.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Marks a private field that Unity saves with the scene.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
