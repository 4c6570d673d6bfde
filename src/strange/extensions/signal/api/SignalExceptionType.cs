namespace strange.extensions.signal.api
{
	/// <summary>
	/// Errors that are known to occur with SmartSignals
	/// </summary>
	public enum SignalExceptionType
	{
		/// <summary>
		/// Attempt to set up a mismatch association between a ValueEvent and a Command
		/// </summary>
        COMMAND_VALUE_CONFLICT,
		/// <summary>
		/// ValueEvent listener followed by Sequence's withParameters(), which is illegal
		/// </summary>
        COMMAND_VALUE_NOT_FOUND,
		/// <summary>
		/// Value not provided or is null
		/// </summary>
        COMMAND_NULL_INJECTION
	}
}
