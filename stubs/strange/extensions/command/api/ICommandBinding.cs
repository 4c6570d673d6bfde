// Stand-in for StrangeIoC's command binding interface: a signal bound to a list of command types.
using strange.framework.api;

namespace strange.extensions.command.api
{
	/// <summary>
	/// A signal bound to command types. Every method returns the binding for chaining; the
	/// binding can still be extended after it was made, and the binder reads it at dispatch time.
	/// </summary>
	public interface ICommandBinding : IBinding
	{
		/// <summary>Appends a command type (skipped if already there, unless UniqueValues(false)).</summary>
		ICommandBinding To<T>();
		ICommandBinding To(object commandType);

		/// <summary>Runs the commands one after another: the next starts when the previous completes; a Fail stops the rest.</summary>
		ICommandBinding InSequence();

		/// <summary>Drops the binding after its first dispatch.</summary>
		ICommandBinding Once();

		/// <summary>Accepted for compatibility: every run still gets new command instances.</summary>
		ICommandBinding Pooled();

		/// <summary>false allows the same command type more than once (as a repeated sequence step).</summary>
		ICommandBinding UniqueValues(bool value);

		bool isSequence { get; }
		bool isOneOff { get; }
	}
}
