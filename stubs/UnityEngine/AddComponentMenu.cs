// Stand-in for Unity's AddComponentMenu attribute (engine not available here): editor menu path; no effect here.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Where the editor lists a component in its Add Component menu.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
			componentMenu = menuName;
		}

		public string componentMenu { get; private set; }
	}
}
