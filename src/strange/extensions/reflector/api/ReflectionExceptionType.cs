using System;

namespace strange.extensions.reflector.api
{
	/// <summary>
	/// Enums for potential exceptions thrown by the reflection process
	/// </summary>
	public enum ReflectionExceptionType
	{
	    /// <summary>
	    /// Provided a Type that cannot be directly instantiated for a Reflection probe.
	    /// </summary>
		CANNOT_REFLECT_INTERFACE,
	    /// <summary>
	    /// Attempt to Injection into a protected property
	    /// </summary>
		CANNOT_INJECT_INTO_NONPUBLIC_SETTER
	}
}
