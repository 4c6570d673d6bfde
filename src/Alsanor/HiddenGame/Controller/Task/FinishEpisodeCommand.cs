/*
 * Marks the current episode finished at the time service's current time. It saves that progress
 * through the save signal. It then reports completion to tracking with the completion id of every
 * scene found in the episode.
 */
using System.Linq;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.Task
{
	public class FinishEpisodeCommand : Command
	{
		[Inject]
		public Player Player { get; set; }
		[Inject]
		public ITrackingService TrackingService { get; set; }
		[Inject]
		public SaveEpisodeProgressSignal SaveEpisodeProgressSignal { get; set; }
		[Inject]
		public ITimeService TimeService { get; set; }

		public override void Execute()
		{
			this.Player.CurrentEpisode.Progress.Finish(TimeService.CurrentTime);
			this.SaveEpisodeProgressSignal.Dispatch(this.Player.CurrentEpisode.Progress);
			this.TrackingService.TrackEpisodeComplete(Player.CurrentEpisode.FindAllItems<Scene>().Select(s => s.CompleteId));
		}
	}
}
