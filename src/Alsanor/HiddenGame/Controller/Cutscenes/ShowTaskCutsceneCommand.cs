/*
 * Shows the current task's cutscene whose TaskState matches the game's task state; with no match
 * Find yields null, so nothing plays.
 */
using Alsanor.HiddenGame.Model.General;
using Alsanor.HiddenGame.Model.Player;

namespace Alsanor.HiddenGame.Controller.Cutscenes
{
    public class ShowTaskCutsceneCommand : ShowCutsceneCommand
    {
        [Inject]
        public GameState GameState { get; set; }


        protected override Cutscene CutsceneToShow
        {
			get { return Player.CurrentTask.Cutscenes.Find(cs => cs.TaskState == GameState.TaskState); }
        }
    }
}
