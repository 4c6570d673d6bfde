using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller
{
	/// <summary>
	/// Ends a command sequence by announcing it: dispatches TriggerSequenceFinishedSignal, on which
	/// waiting scene contexts start (GenericContextView in test scenes).
	/// </summary>
	public class TriggerSequenceFinishedCommand : Command
	{
		[Inject]
		public TriggerSequenceFinishedSignal TriggerSequenceFinishedSignal { get; set; }

		public override void Execute()
		{
			TriggerSequenceFinishedSignal.Dispatch();
		}
	}
}
