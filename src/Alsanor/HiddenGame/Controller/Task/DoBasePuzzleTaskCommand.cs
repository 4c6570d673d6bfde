/*
 * Starts a puzzle task: the base command loads the subclass's main view rather than additively,
 * then the audio playlist named Music is stopped.
 */
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.Task
{
	public abstract class DoBasePuzzleTaskCommand : LoadAndRetainUntilContextStartedCommand
	{
		[Inject]
		public StopAudioPlayListSignal StopAudioPlayListSignal { get; set; }

		protected override bool LoadAdditively { get { return false; } }

		public override void Execute()
		{
			base.Execute();

			this.StopAudioPlayListSignal.Dispatch("Music");
		}
	}
}
