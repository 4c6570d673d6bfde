namespace strange.extensions.context.api
{
	/// <summary>
	/// Key/value pairs that tap into shared dependencies within the Context environment.
	/// </summary>
    public enum ContextKeys
	{
	    /// <summary>
	    /// The Context object itself
	    /// </summary>
		CONTEXT,
	    /// <summary>
	    /// The Context's ContextView
	    /// </summary>
		CONTEXT_VIEW, 
	    /// <summary>
	    /// The Context's dispatcher
	    /// </summary>
		CONTEXT_DISPATCHER, 
	    /// <summary>
	    /// The cross context dispatcher
	    /// </summary>
		CROSS_CONTEXT_DISPATCHER
	}
}
