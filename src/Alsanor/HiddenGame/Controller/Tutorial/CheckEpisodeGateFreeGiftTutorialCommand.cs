/*
 * Runs the episode-gate free-gift tutorial, which can also be completed by a reward grant. After
 * the base dispatch and retain, it listens to GrantRewardsSignal and turns a grant into
 * TutorialStepPerformedSignal. On completion it stops listening and tracks the
 * episodegate_gift_cash funnel step, then releases so the sequence continues.
 */
using System.Collections.Generic;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
	public class CheckEpisodeGateFreeGiftTutorialCommand : BaseCheckRetainedTutorialCommand<DoEpisodeGateFreeGiftTutorialSignal>
	{
		[Inject]
		public TrackFunnelSignal TrackFunnelSignal { get; set; }
		[Inject]
		public IEpisodeManager IEpisodeManager { get; set; }
		[Inject]
		public GrantRewardsSignal GrantRewardsSignal { get; set; }

		protected override TutorialStep TutorialStep { get { return TutorialStep.EpisodeGateFreeGift; } }

		public override void Execute()
		{
            if (!GameSettings.IsTutorialEnabled)
                return;

            if (ShouldShowTutorial)
			{				
                base.Execute();

				GrantRewardsSignal.AddListener(HandleGrantRewardsSignal);
			}
		}

		protected override void ConcludingActionOnCompletion()
		{
			GrantRewardsSignal.RemoveListener(HandleGrantRewardsSignal);
			TrackFunnelSignal.Dispatch(FunnelType.episodegate_gift_cash.ToString(), false);
		}

        protected override bool ShouldShowTutorial
        {
            get
            {
				AlsanorDebug.Log(Player.CurrentEpisodeId == EpisodeManager.AllEpisodes[1],!Player.CompletedTutorialSteps.Contains(TutorialStep));
                // Ignores the configured current tutorial: this holds when the current episode id
                // equals the entry at index 1 of AllEpisodes and the step is not yet completed.
                // The base Execute runs the same check again.
                return Player.CurrentEpisodeId == EpisodeManager.AllEpisodes[1] && !Player.CompletedTutorialSteps.Contains(TutorialStep);
            }
        }

		void HandleGrantRewardsSignal(List<Reward> rewards, bool success)
		{
			TutorialStepPerformedSignal.Dispatch();
		}
	}
}
