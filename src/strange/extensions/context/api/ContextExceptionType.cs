namespace strange.extensions.context.api
{
	/// <summary>
	/// Exceptions that Contexts can throw, that indicate incorrect setup
	/// </summary>
	/// 
    public enum ContextExceptionType
	{
	    /// <summary>
	    /// Bootstrapped Context without providing a proper ContextView
	    /// </summary>
		NO_CONTEXT_VIEW,
	    /// <summary>
	    /// Bootstrapped Context without first instantiating a mediationBinder
	    /// </summary>
		NO_MEDIATION_BINDER
	}
}
