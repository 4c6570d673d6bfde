// Stand-in for StrangeIoC's command binder interface: signals (by type or instance) bound to commands.
using strange.framework.api;

namespace strange.extensions.command.api
{
	/// <summary>
	/// Binds signals to commands. A key is a signal type (resolved through the context's
	/// injection binder) or a signal instance.
	/// </summary>
	public interface ICommandBinder : IBinder
	{
		/// <summary>A new binding for the signal, replacing one this binder already had for it.</summary>
		new ICommandBinding Bind<T>();
		new ICommandBinding Bind(object key);

		/// <summary>This binder's binding for the signal, or null.</summary>
		new ICommandBinding GetBinding<T>();
		new ICommandBinding GetBinding(object key);
	}
}
