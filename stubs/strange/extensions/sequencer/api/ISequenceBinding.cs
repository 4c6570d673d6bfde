// Stand-in for StrangeIoC's sequence binding and sequence command interfaces, named by the sequencer api (ISequencer).
using strange.extensions.command.api;

namespace strange.extensions.sequencer.api
{
	/// <summary>
	/// A command binding of a sequencer.
	/// </summary>
	public interface ISequenceBinding : ICommandBinding
	{
	}

	/// <summary>
	/// A command run by a sequencer.
	/// </summary>
	public interface ISequenceCommand
	{
		void Execute();
		void Fail();
	}
}
