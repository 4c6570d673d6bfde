// Stand-in for StrangeIoC's reflection of injection targets: which members take [Inject], which methods are [PostConstruct].
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace strange.extensions.injector.impl
{
	/// <summary>
	/// Supplies a value for an unnamed injection before the binder is asked (a signal's payload,
	/// the view of a mediator). Returns false to fall back to the binder.
	/// </summary>
	public delegate bool InjectionOverride(Type type, out object value);

	/// <summary>
	/// The <c>[Inject]</c> properties and <c>[PostConstruct]</c> methods of a type, looked up
	/// once per runtime type (inherited and generic-base members included).
	/// </summary>
	internal sealed class InjectionPoints
	{
		private static readonly ConcurrentDictionary<Type, InjectionPoints> cache = new ConcurrentDictionary<Type, InjectionPoints>();

		public readonly List<KeyValuePair<PropertyInfo, InjectAttribute>> setters = new List<KeyValuePair<PropertyInfo, InjectAttribute>>();
		public readonly List<MethodInfo> postConstructors = new List<MethodInfo>();

		public static InjectionPoints Of(Type type)
		{
			return cache.GetOrAdd(type, t => new InjectionPoints(t));
		}

		private InjectionPoints(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string))
			{
				return;
			}
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				// The static Attribute lookup also sees the attribute on an overridden base property.
				var attribute = (InjectAttribute)Attribute.GetCustomAttribute(property, typeof(InjectAttribute), true);
				if (attribute != null && property.GetSetMethod(true) != null && property.GetIndexParameters().Length == 0)
				{
					setters.Add(new KeyValuePair<PropertyInfo, InjectAttribute>(property, attribute));
				}
			}
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				if (method.GetParameters().Length == 0 && Attribute.IsDefined(method, typeof(PostConstructAttribute), true))
				{
					postConstructors.Add(method);
				}
			}
		}

		/// <summary>Calls a method, letting its own exception through rather than the reflection wrapper.</summary>
		public static void Invoke(MethodInfo method, object target)
		{
			try
			{
				method.Invoke(target, null);
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
