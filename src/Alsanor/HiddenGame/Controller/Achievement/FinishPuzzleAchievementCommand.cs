/*
 * Each time the command runs, every achievement key in AchievementConstants.finish_puzzle_all is
 * passed to SocialHelper.IncrementAchievement with an increment of 1 and a null callback.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller.Achievement
{
    public class FinishPuzzleAchievementCommand : Command
    {
        [Inject]
        public Player Player { get; set; }

        [Inject]
        public IEpisodeManager EpisodeManager { get; set; }

        public override void Execute()
        {
            foreach (string achievementKey in AchievementConstants.finish_puzzle_all)
            {
                SocialHelper.IncrementAchievement(achievementKey, 1, null);
            }
        }
    }
}
