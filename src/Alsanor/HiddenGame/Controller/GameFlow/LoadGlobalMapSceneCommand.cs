/*
 * Loads the global map scene non-additively, replacing the current scene, through the
 * load-and-retain base tied to context start. It adds nothing beyond choosing the view and the
 * load mode.
 */
using Alsanor.HiddenGame.Model.UI;

namespace Alsanor.HiddenGame.Controller.GameFlow
{
	public class LoadGlobalMapSceneCommand : LoadAndRetainUntilContextStartedCommand
	{
		public LoadGlobalMapSceneCommand ()
		{
		}

		#region implemented abstract members of BaseLoadAndRetainUntilContextActionCommand

		protected override MainView MainView {
			get {
				return MainView.GlobalMapScene;
			}
		}

		protected override bool LoadAdditively {
			get {
				return false;
			}
		}
		#endregion
	}
}
