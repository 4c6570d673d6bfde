// Part of the Unity engine stand-in (engine not available here): finds and calls MonoBehaviour messages by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Finds a message method by name on the most-derived declaring type (any access level), caches
	/// it per type and calls it; exceptions are logged, not thrown.
	/// </summary>
	internal static class MessageCache
	{
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		public static MethodInfo Find(Type type, string name)
		{
			lock (Cache)
			{
				Dictionary<string, MethodInfo> methods;
				if (!Cache.TryGetValue(type, out methods))
				{
					methods = new Dictionary<string, MethodInfo>();
					Cache[type] = methods;
				}
				MethodInfo method;
				if (!methods.TryGetValue(name, out method))
				{
					for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
					{
						foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethodDefinition)
							{
								method = candidate;
								break;
							}
						}
						if (method != null)
						{
							break;
						}
					}
					methods[name] = method;
				}
				return method;
			}
		}

		/// <summary>
		/// Calls the message if the behaviour's type has it; true if it was found.
		/// </summary>
		public static bool Invoke(MonoBehaviour target, string name, object argument)
		{
			MethodInfo method = Find(target.GetType(), name);
			if (method == null)
			{
				return false;
			}
			object[] args = method.GetParameters().Length == 1 ? new object[] { argument } : null;
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}
	}
}
