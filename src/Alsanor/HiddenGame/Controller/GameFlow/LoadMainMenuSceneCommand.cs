/*
 * Loads the main menu scene non-additively, then asks for a config refresh and for pending SBS
 * commands to be processed.
 */
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public class LoadMainMenuSceneCommand : LoadAndRetainUntilContextStartedCommand
	{
		public LoadMainMenuSceneCommand ()
		{
		}

		[Inject]
		public RefreshConfigsSignal RefreshConfigsSignal  { get; set; }

		[Inject]
		public ProcessSbsCommandsSignal ProcessSbsCommandsSignal  { get; set; }

		#region implemented abstract members of BaseLoadAndRetainUntilContextActionCommand

		protected override MainView MainView {
			get {
				return MainView.MainMenuScene;
			}
		}

		protected override bool LoadAdditively {
			get {
				return false;
			}
		}
		#endregion

		public override void Execute ()
		{
			// Both follow-up signals are dispatched only after base.Execute has returned, and in
			// this order.
			base.Execute ();
			this.RefreshConfigsSignal.Dispatch(false);
			this.ProcessSbsCommandsSignal.Dispatch();
		}
	}
}
