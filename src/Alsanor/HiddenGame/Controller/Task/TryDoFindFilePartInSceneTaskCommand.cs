/*
 * A find-clue variant that never plays a jingle. When the player's current task has no item yet,
 * it fails and shows all scenes instead of starting one.
 */
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.Task
{
    using Controller.GameFlow;
    using Model.Player;

    public class TryDoFindFilePartInSceneTaskCommand : TryDoFindClueInSceneTaskCommand
    {
		[Inject]
		public ShowAllScenesSignal ShowAllScenesSignal { get; set; }

		protected override bool ShouldPlayJingle {
			get { return false; }
		}

		public override void Execute ()
		{			
			if (Player.CurrentTask.Item != null) {
				base.Execute ();
			} else {
				Fail ();
				ShowAllScenesSignal.Dispatch();
			}
		}
    }

}
