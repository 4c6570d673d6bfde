using strange.framework.api;

namespace strange.extensions.injector.api
{
	/// <summary>
	/// Binder specialization that injects dependencies to be shared across Contexts.
	/// </summary>
	public interface ICrossContextInjectionBinder : IInjectionBinder, IInstanceProvider
	{
		/// <summary>
		/// The binder provided to the current Context that contains CrossContext dependencies for injection
		/// </summary>
		/// <value>The cross context injection binder.</value>
		IInjectionBinder CrossContextBinder { get; set; }
	}
}
