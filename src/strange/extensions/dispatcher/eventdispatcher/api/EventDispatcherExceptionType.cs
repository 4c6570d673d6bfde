namespace strange.extensions.dispatcher.eventdispatcher.api
{
	/// <summary>
	/// Exceptions known to arise around Events
	/// </summary>
    public enum EventDispatcherExceptionType
	{
	    /// <summary>
	    /// Attempt to Remove a null event
	    /// </summary>
		EVENT_KEY_NULL,
	    /// <summary>
	    /// Event type does not match when adding or removing a listener
	    /// </summary>
		EVENT_TYPE_MISMATCH,
	    /// <summary>
	    /// Target was not an object, method or property
	    /// </summary>
		TARGET_INVOCATION
	}
}
