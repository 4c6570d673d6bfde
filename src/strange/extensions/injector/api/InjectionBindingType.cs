namespace strange.extensions.injector.api
{
	/// <summary>
	/// Types of object generation
	/// </summary>
	public enum InjectionBindingType
	{
		/// <summary>
		/// New object instance will be created from the provided class, the class will be injected.
		/// </summary>
		DEFAULT,

		/// <summary>
		/// A class will be instantiated and injected the first time it is requested. A singleton instance is
		/// stored. Subsequent requests will produce the same instance.
		/// </summary>
		SINGLETON,

		/// <summary>
		/// The value of the object is given.
		/// </summary>
		VALUE
	}
}
