/*
 * Reports achievement progress after a scene. Every achievement in the play list gets one
 * increment each time. The mastery list gets one only when the scene is completed and its mastery
 * rose during this play.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;

namespace Alsanor.HiddenGame.Controller.Achievement
{
    public class PlaySceneAchievementCommand : Command
    {
        [Inject]
        public Player Player { get; set; }

        [Inject]
        public HOGameModel HOGameModel { get; set; }
        
        public override void Execute()
        {
            IncrementFinishSceneAchievement(AchievementConstants.play_scenes_all);
            
            SceneProgress progress = Player.CurrentScene.Progress; 
            if (!progress.Completed)
            {
                AlsanorDebug.Log("mastery not completed.");
                return;
            }
            // Mastery must strictly exceed the value at scene start: starting at 2 and now 3
            // awards, starting at 3 and now 3 does not.
            if (HOGameModel.StartingMastery >= progress.Mastery)
            {
                AlsanorDebug.Log("mastery completed before");
                return;
            }

            AlsanorDebug.Log("awarding masteryMain");
            IncrementFinishSceneAchievement(AchievementConstants.master_scene_all);
        }

        private void IncrementFinishSceneAchievement(string[] achievementIDs)
        {
            foreach (string achievementID in achievementIDs)
            {
                SocialHelper.IncrementAchievement(achievementID, 1, null);
            }
        }
    }
}
