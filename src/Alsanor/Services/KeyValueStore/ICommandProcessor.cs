/*
 * Handles one SbsCommand and returns a bool result.
 */
namespace Alsanor.Services.KeyValueStore
{
	public interface ICommandProcessor
	{
		bool ProcessCommand(SbsCommand command);
	}
}
