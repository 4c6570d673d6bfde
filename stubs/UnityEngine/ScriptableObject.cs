// Stand-in for Unity's ScriptableObject (engine not available here): a data asset not attached to any GameObject.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A data asset. Here they come from asset bundles (see AssetBundle).
	/// </summary>
	public class ScriptableObject : Object
	{
		/// <summary>
		/// A new instance of the asset type.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}
	}
}
