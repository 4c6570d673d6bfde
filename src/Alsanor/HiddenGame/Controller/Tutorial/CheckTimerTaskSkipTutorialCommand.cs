/*
 * Shows the timer-skip tutorial when it is the current step and the first open task is a started
 * timed task whose skip price the player's cash covers. For example, 30 cash against a price of 30
 * qualifies, but 29 does not.
 */
using System.Linq;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
    public class CheckTimerTaskSkipTutorialCommand : BaseCheckTutorialCommand<DoTimerTaskSkipTutorialSignal>
    {
        [Inject]
        public TimerPriceConfigManager TimerPriceConfigManager { get; set; }

        protected override TutorialStep TutorialStep { get { return TutorialStep.TimerTaskSkip; } }

        protected override bool ShouldShowTutorial
        {
            get
            {
				var task = Player.CurrentEpisode.OpenTasks.FirstOrDefault();
				return base.ShouldShowTutorial && 
					task != null && 
					task is ITimedTask && 
					(task as ITimedTask).Progress.Started && 
					!(Player.Cash < TimerPriceConfigManager.GetSkipPrice(task as ITimedTask));
			}
        }
    }
}
