namespace strange.extensions.dispatcher.api
{
	/// <summary>
	/// Exceptions that Dispatchers might throw
	/// </summary>
    public enum DispatcherExceptionType
	{
		/// <summary>
		/// Provided ScriptableObject is not a Factory
		/// </summary>
		NULL_FACTORY,
		
		/// <summary>
		/// Provided callback does not accept a single argument
		/// </summary>
		ILLEGAL_CALLBACK_HANDLER
	}
}
