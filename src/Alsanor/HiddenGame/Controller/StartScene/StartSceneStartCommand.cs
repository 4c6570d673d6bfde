/*
 * Records the INIT_DONE funnel step and then requests loading of the player's current episode.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.Tracking;
using System;

namespace Alsanor.HiddenGame.Controller.StartScene
{
	public class StartSceneStartCommand : Command {
		 
		#region Dependencies
		[Inject]
		public LoadEpisodeSignal LoadEpisodeSignal { get; set; }

		[Inject]
		public Model.Player.Progress.Player Player { get; set; }

		[Inject]
		public ITrackingService TrackingService { get; set; }

		#endregion
        

		#region implemented abstract members of Command

		public override void Execute () {
			TrackingService.TrackFunnel(FunnelConstants.INIT_DONE);
			LoadEpisodeSignal.Dispatch(Player.CurrentEpisodeId);
		}
			
		#endregion
	}
}
