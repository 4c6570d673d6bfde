namespace strange.extensions.injector.api
{
	/// <summary>
	/// Scope for object instantiation
	/// </summary>
	public enum InjectionBindingScope
	{
		/// <summary>
		/// An object with scope SINGLE_CONTEXT may be injected only by other objects created within the same context
		/// </summary>
		SINGLE_CONTEXT,

		/// <summary>
		/// An object with scope CROSS_CONTEXT may be injected by objects created in other contexts
		/// 
		/// The binder used also work as a provider (getInstance) for singletons.
		/// </summary>
		CROSS_CONTEXT
	}
}
