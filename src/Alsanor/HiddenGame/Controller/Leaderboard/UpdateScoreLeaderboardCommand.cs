/*
 * Reports the player's total number of played scenes as the score for the scenes-played
 * leaderboard through SocialHelper.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Controller.Achievement;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Controller.Leaderboard
{
    public class UpdateScoreLeaderboardCommand : Command
    {
        [Inject]
        public Player Player { get; set; }

        public override void Execute()
        {
            // Widened to long for the score report.
            long scenesPlayed = Player.TotalScenesPlayed;

            SocialHelper.ReportScore(AchievementConstants.leaderboard_scenes_played, scenesPlayed);
        }
    }
}
