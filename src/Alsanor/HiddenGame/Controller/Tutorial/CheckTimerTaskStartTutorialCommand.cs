/*
 * Shows the timer-start tutorial when it is the current step and the first open task is a timed
 * task whose timer has not started. Once performed, the sequence continues.
 */
using System.Linq;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Tutorial;

namespace Alsanor.HiddenGame.Controller.Tutorial
{
	public class CheckTimerTaskStartTutorialCommand : BaseCheckRetainedTutorialCommand<DoTimerTaskStartTutorialSignal>
	{
		protected override TutorialStep TutorialStep { get { return TutorialStep.TimerTaskStart; } }

		protected override bool ShouldShowTutorial
		{
			get
			{
				var task = Player.CurrentEpisode.OpenTasks.FirstOrDefault();
				return base.ShouldShowTutorial && task != null && task is ITimedTask && !(task as ITimedTask).Progress.Started;}
		}
	}
}
