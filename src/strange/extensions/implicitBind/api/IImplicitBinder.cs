namespace strange.extensions.implicitBind.api
{
	/// <summary>
	/// Specialized Binder for implicit binding
	/// </summary>
	public interface IImplicitBinder
	{
		/// <summary>
		/// Starts the process of scanning all available classes and binding any with the [Implements] attribute.
		/// </summary>
		/// <param name="usingNamespaces">The optional array of assembly + namespace to be scanned.</param>
		void ScanForAnnotatedClasses(string[] usingNamespaces);
	}
}
