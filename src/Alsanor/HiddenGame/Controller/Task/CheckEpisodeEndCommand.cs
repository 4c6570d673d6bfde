/*
 * Dispatches the finish-episode signal when the current episode has no open story tasks and is not
 * yet finished, then fails the command, which in a Strange sequence stops the commands after it.
 */
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Model.Player.Progress;

using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Task
{
	public class CheckEpisodeEndCommand : Command
	{
		[Inject]
		public Player Player {set; get;}
		[Inject]
		public FinishEpisodeSignal FinishEpisodeSignal {set; get;}
		[Inject]
		public ProcessTaskSignal ProcessTaskSignal {set; get;}
		[Inject]
		public ITrackingService TrackingService {set; get;}

		public override void Execute()
		{
			if(!Player.CurrentEpisode.HasOpenStoryTasks)
			{
				if(!Player.CurrentEpisode.Progress.IsFinished)
				{
					this.FinishEpisodeSignal.Dispatch();
					Fail();
				}
			}
		}
	}
}
