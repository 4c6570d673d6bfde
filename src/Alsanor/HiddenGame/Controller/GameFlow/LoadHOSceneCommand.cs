/*
 * Loads the hidden-object scene non-additively and stops the "Music" playlist.
 */
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public class LoadHOSceneCommand : LoadAndRetainUntilContextStartedCommand
	{
		public LoadHOSceneCommand ()
		{
		}

		[Inject]
		public StopAudioPlayListSignal StopAudioPlayListSignal { get; set; }

		#region implemented abstract members of BaseLoadAndRetainUntilContextActionCommand

		protected override MainView MainView {
			get {
				return MainView.HOScene;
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
			base.Execute ();

			// The playlist is stopped only after base.Execute has started the load.
			this.StopAudioPlayListSignal.Dispatch("Music");
		}
	}
}
