/*
 * Shows the completed-challenge scene only when the current task's progress is completed, by
 * supplying that value as the base command's ShowScene flag.
 */
using Alsanor.HiddenGame.Controller.Challenges;
using Alsanor.HiddenGame.Model.Player.Progress;
using Player = Alsanor.HiddenGame.Model.Player.Progress.Player;

namespace Alsanor.HiddenGame.Controller.Task
{
    public class ShowCompletedChallengeSceneIfCompletedCommand : ShowCompletedChallengeSceneCommand
    {
        [Inject]
        public Player Player { get; set; }

        protected override bool ShowScene
        {
            get { return this.Player.CurrentTask.Progress.Completed; }
        }
    }
}
