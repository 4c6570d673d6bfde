namespace strange.framework.api
{
	/// <summary>
	/// Exceptions known to happen within Binders
	/// </summary>
	public enum BinderExceptionType
	{
		/// <summary>
		/// Binder detected a binding that has different constraintTypes defined
		/// </summary>
		CONFLICT_IN_BINDER
	}
}
