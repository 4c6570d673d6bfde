namespace strange.extensions.dispatcher.eventdispatcher.api
{
	/// <summary>
	/// Legal types of Event callbacks passable to EventDispatchers
	/// </summary>
    public enum EventCallbackType
	{
	    /// <summary>
	    /// Callback has no arguments
	    /// </summary>
		NO_ARGUMENTS,
	    /// <summary>
	    /// Callback has one argument
	    /// </summary>
		ONE_ARGUMENT,
	    /// <summary>
	    /// Callback type not known/provided
	    /// </summary>
		NOT_FOUND
	}
}
