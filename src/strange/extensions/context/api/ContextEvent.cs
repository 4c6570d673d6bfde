namespace strange.extensions.context.api
{
	/// <summary>
	/// Events that Context generally responds to by dispatching corresponding events.
	/// </summary>
    public enum ContextEvent
	{
	    /// <summary>
	    /// When the Context is started
	    /// </summary>
		START
	}
}
