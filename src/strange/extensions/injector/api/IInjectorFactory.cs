namespace strange.extensions.injector.api
{
	/// <summary>
	/// A manager of object instantiation.
	/// </summary>
	public interface IInjectorFactory
	{
		/// <summary>
		/// Get the binding associated with a key/value.
		/// 
		/// If the binding is marked as singleton and already has a cached value, return that.
		/// 
		/// </summary>
		/// <param name="binding">The binding to find.</param>
		/// <returns>The resolved binding.</returns>
		object Get(IInjectionBinding binding);

		/// <summary>
		/// Get the binding associated with a key/value.
		/// 
		/// Use the optional <code>args</code> as constructor arguments for the newly instantiated Object.
		/// If the binding is marked as singleton and already has a cached value, return that.
		/// 
		/// </summary>
		/// <param name="binding">The binding to find.</param>
		/// <param name="args">Constructor arguments, which may or may not be used.</param>
		/// <returns>The resolved binding.</returns>
		object Get(IInjectionBinding binding, object[] args);
	}
}
