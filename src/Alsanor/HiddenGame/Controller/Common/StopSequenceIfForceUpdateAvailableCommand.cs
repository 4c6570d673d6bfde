using Alsanor.HiddenGame.Service.Configuration;
using UnityEngine;
using Alsanor.Tracking;
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;
using Alsanor.HiddenGame.Controller.StartScene;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Controller.Common
{
	public class StopSequenceIfForceUpdateAvailableCommand : Command {

		#region Dependencies

		[Inject]
		public IConfigService ConfigService { get; set; }

		[Inject]
		public ShowForceUpdateSignal ShowForceUpdateSignal { get; set; }

		#endregion

		#region implemented abstract members of Command

		public override void Execute () {
			if (SbsConstants.CI_BUILD) {
				return;
			}
			// Checks for a Player binding; the forced-update stop only applies when no player is
			// bound yet.
			var playerExists = injectionBinder.GetBinding<Player> () != null;
			if (ConfigService.HasToForceUpdate && !playerExists) {
				// Turns off session tracking, shows the blocking popup, then fails the command,
				// which stops the sequence.
				Tracking.Tracking.sessionTracker.trackingState = SessionTracker.TrackingStateId.TrackingOff; // no need to track for three-button-pop-up...
				ShowForceUpdateSignal.Dispatch ();
				Fail ();
			}
		}
				

		#endregion
	}
}
