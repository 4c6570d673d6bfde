namespace strange.extensions.command.api
{
	/// <summary>
	/// Exceptions associated with Command execution
	/// </summary>
	public enum CommandExceptionType
	{
		/// <summary>
		/// Abusing the Execute() method
		/// </summary>
		EXECUTE_OVERRIDE,
		/// <summary>
		/// Trigger event is null
		/// </summary>
		NULL_BINDING,
		/// <summary>
		/// [Construct] attribute is on a method with incorrect arguments
		/// </summary>
		BAD_CONSTRUCTOR
	}
}
