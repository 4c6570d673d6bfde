namespace strange.extensions.sequencer.api
{
	/// <summary>
	/// Exceptions anticipated by the sequencer.
	/// </summary>
	public enum SequencerExceptionType
	{
		/// <summary>
		/// Overriding the core Execute() method of the abstract sequence binder
		/// </summary>
		EXECUTE_OVERRIDE,
		/// <summary>
		/// Attempt to use a command multiple times in the same sequence using the same NextCommand()/InsertNextCommand() statement
		/// The same Command may be used multiple times in a sequence if chained together
		/// Multiple calls may be made with InsertNextCommand()
		/// </summary>
		COMMAND_USED_IN_SEQUENCE
	}
}
