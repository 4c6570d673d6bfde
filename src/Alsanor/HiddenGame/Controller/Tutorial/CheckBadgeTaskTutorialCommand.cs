/*
 * Shows the badge-task tutorial only while BadgeTask is the current step and the episode's first
 * open task is an ExamineClueTask or TalkToCharacterTask the player can afford. For example, 2
 * badges against a cost of 2 qualifies, but 1 against 2 does not.
 */
using System.Linq;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Tutorial;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
    public class CheckBadgeTaskTutorialCommand : BaseCheckTutorialCommand<DoBadgeTaskTutorialSignal>
    {
        protected override TutorialStep TutorialStep { get { return TutorialStep.BadgeTask; } }

        protected override bool ShouldShowTutorial
        {
            get
            {
				var task = Player.CurrentEpisode.OpenTasks.FirstOrDefault();
				return base.ShouldShowTutorial && 
					task != null && 
					(task is ExamineClueTask || task is TalkToCharacterTask) &&  
					!(Player.CurrentEpisode.Progress.BadgesToUse < task.BadgesCost);}
        }
    }   
}
