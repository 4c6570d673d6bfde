/*
 * Loads the episode gate scene non-additively, replacing the current scene, through the base that
 * is tied to context start.
 */
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public class LoadEpisodeGateSceneCommand : LoadAndRetainUntilContextStartedCommand
	{
		public LoadEpisodeGateSceneCommand ()
		{
		}

		#region implemented abstract members of BaseLoadAndRetainUntilContextActionCommand

		protected override MainView MainView {
			get {
				return MainView.EpisodeGateScene;
			}
		}

		protected override bool LoadAdditively {
			get {
				return false;
			}
		}
		#endregion

		[Inject]
		public EnableEpisodeGateButtonsSignal EnableEpisodeGateButtonsSignal { get; set; }

		/// <summary>
		/// The gate buttons are re-enabled before the base release runs, so they return as the
		/// retained command finishes.
		/// </summary>
		public override void Release ()
		{
			this.EnableEpisodeGateButtonsSignal.Dispatch ();
			base.Release ();
		}
	}
}
