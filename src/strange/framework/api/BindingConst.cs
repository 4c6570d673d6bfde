namespace strange.framework.api
{
	/// <summary>
	/// Constant values for Bindings
	/// </summary>
	public enum BindingConst
	{
		/// <summary>
		/// A value for use when no other value applies.
		/// </summary>
		NULLOID
	}
}
