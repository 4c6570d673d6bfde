// Stand-in for Unity's RequireComponent attribute (engine not available here): names a component the class needs.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Names a component that must sit on the same GameObject.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
			this.requiredComponent = requiredComponent;
		}

		/// <summary>
		/// The required component type.
		/// </summary>
		public Type requiredComponent { get; private set; }
	}
}
