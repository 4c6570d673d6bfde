/*
 * Finishes a hidden-object round. It stops the per-frame time update, computes time and accuracy
 * scores, updates the scene's high score, total score and mastery, adds a badge reward for gained
 * mastery, counts the scene as played, and dispatches the collected rewards. The order matters:
 * SetScores must store mastery before CalculateMastery measures the gain, and rewards are granted
 * last so that the badge is included.
 */
using System.Linq;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service;
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.HiddenGame.Controller.HO
{
	public class HOFinishGameCommand : Command
	{
		public HOFinishGameCommand ()
		{
		}

		[Inject]
		public HOGameModel HOGameModel { get; set; }

		[Inject]
		public Player Player { get; set; }

		[Inject]
		public GrantRewardsSignal GrantRewardsSignal { get; set; }

        [Inject]
        public SaveEpisodeProgressSignal SaveEpisodeProgressSignal { get; set; }

		[Inject]
		public HOBonusSettingsManager HOBonusSettingsManager { get; set; }

		[Inject]
		public TrackFunnelSignal TrackFunnelSignal { get; set; }

		[Inject]
		public ITickService TickService { get; set; }

		public override void Execute ()
		{
			// Remove listener.
			TickService.FrameUpdateSignal.RemoveListener(HOGameModel.UpdateElapsedTime);

			// Calculate Scores
			CalculateScores ();

			// Calculate Mastery
			this.CalculateMastery ();
	        this.CalculateLeaderboardScores();

		    // Grant Rewards.
		    GrantRewardsSignal.Dispatch(HOGameModel.Rewards, true);
		}

		private void CalculateScores()
		{
            this.HOGameModel.HintScore = 0;
            this.HOGameModel.BonusScore = 0;
			var bonusSettings = this.HOBonusSettingsManager.Settings;
            float scoreLooseOverTime = bonusSettings.baseTimebonus / this.HOGameModel.ElapsedTimeInSeconds;
            // Rounds to the nearest hundred. For example, 3000 over 40 seconds is 75; (75 + 50) /
            // 100 = 1.25, which truncates to 1 and gives 100. The result is then capped at
            // maxTimebonus.
            scoreLooseOverTime = (int)((scoreLooseOverTime + 50f) / 100f) * 100;
            this.HOGameModel.TimeScore = Mathf.Min((int)scoreLooseOverTime, bonusSettings.maxTimebonus);
		    // Each missed click costs minAccuracy, which is also the floor. With base 1000,
		    // minimum 100 and 3 misses the score is 700, while 12 misses give 100.
		    this.HOGameModel.AccuracyScore = Mathf.Max (
				bonusSettings.minAccuracy,
				bonusSettings.baseAccuracy - this.HOGameModel.MissedClicks * bonusSettings.minAccuracy);
		    // This comparison runs before SetScores overwrites the stored high score, and a tie
		    // does not count as a new high score.
		    this.HOGameModel.IsHighScore =
				this.HOGameModel.LastPlayScore > this.HOGameModel.Scene.Progress.Highscore;

			SetScores ();
		}

		private void SetScores()
		{
			if (this.HOGameModel.IsHighScore) 
			{
				this.HOGameModel.Scene.Progress.Highscore = this.HOGameModel.LastPlayScore;
			}
			this.HOGameModel.Scene.Progress.TotalScore += this.HOGameModel.LastPlayScore;

			this.HOGameModel.Scene.Progress.Mastery =
				this.HOGameModel.Scene.Progress.CalculatedMastery; 
		}

		private void CalculateMastery()
		{
			int masteryGain = this.HOGameModel.Scene.Progress.Mastery - this.HOGameModel.StartingMastery;
			if (0 < masteryGain) 
			{
				this.HOGameModel.Rewards.Add(new Reward(PlayerItem.Badge, masteryGain));

				ITask task = Player.CurrentEpisode.OpenTasks.FirstOrDefault ();
				// The funnel event fires only when the first open task needs badges and the badges
				// now available cover its cost.
				if (task != null && 
				    task.BadgesCost > 0 &&
				    task.BadgesCost <= Player.CurrentEpisode.Progress.BadgesToUse) 
				{
					TrackFunnelSignal.Dispatch (FunnelType.grinded_badge_req_for_task.ToString (), true);
				}
			}
		}

	    private void CalculateLeaderboardScores()
	    {
	        this.Player.TotalScenesPlayed++;
	    }
	}
}
