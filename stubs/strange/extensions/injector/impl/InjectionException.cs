// Stand-in for StrangeIoC's injection error: thrown when something asked for cannot be resolved.
using System;

namespace strange.extensions.injector.impl
{
	/// <summary>
	/// Thrown when a type (or name) asked for has no binding, or a binding cannot make an instance.
	/// </summary>
	public class InjectionException : Exception
	{
		public InjectionException(string message) : base(message)
		{
		}
	}
}
