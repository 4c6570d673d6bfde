/*
 * Opens the episode gate during a tutorial. It dispatches ShowEpisodeGateSignal only when the
 * current episode is finished, the next episode is still locked, and the current tutorial is one
 * of the two episode-gate steps. It never fails, so the sequence continues either way.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
	public class CheckToShowTutorialEpisodeGateCommand : Command
	{
		[Inject]
		public ShowEpisodeGateSignal ShowEpisodeGateSignal { get; set; }
		[Inject]
		public TutorialConfigManager TutorialConfigManager { get; set; }
		[Inject]
		public IEpisodeManager EpisodeManager { get; set; }
		[Inject]
		public Player Player { get; set; } 

		public override void Execute()
		{
            bool episodeUnlockable = Player.CurrentEpisode.Progress.IsFinished && !EpisodeManager.NextEpisodeUnlocked(Player.CurrentEpisode.Id);
			TutorialStep currentTutorial =  TutorialConfigManager.CurrentTutorial;
			bool isEpisodeGateTutorial = currentTutorial == TutorialStep.EpisodeGateFreeGift || currentTutorial == TutorialStep.EpisodeGateSkip;

			if (episodeUnlockable && isEpisodeGateTutorial)
                ShowEpisodeGateSignal.Dispatch();
		}
	}
}
