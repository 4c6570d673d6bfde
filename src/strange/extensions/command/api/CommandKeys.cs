namespace strange.extensions.command.api
{
	/// <summary>
	/// Enum values used with ICommand for retrieving metadata about a command
	/// </summary>
	public enum CommandKeys
	{
	    /// <summary>
	    /// Should the command be returned to its originating pool after execution?
	    /// </summary>
		COMMAND_POOL
	}
}
