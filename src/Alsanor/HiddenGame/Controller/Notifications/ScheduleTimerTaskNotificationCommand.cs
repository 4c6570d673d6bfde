/*
 * Schedules a localized notification for when the soonest started timed task in the current
 * episode finishes. GetTimerTaskFinished scans open timed tasks and returns the smallest remaining
 * time of at least 30 seconds, or 0 when there is none. Execute then skips anything under 30
 * seconds, or a language without notification support.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.Notifications
{
    public class ScheduleTimerTaskNotificationCommand: Command
    {
        private const string Title = "notification.timertaskdone.title";
        private const string Body = "notification.timertaskdone.body";
        private const int IgnoreBelow = 30;

        [Inject]
        public Model.Player.Progress.Player Player  { get; set; }

		[Inject]
		public GameSettings GameSettings { get; set; }

        public override void Execute()
        {
            var secondsUntilTaskIsFinished = GetTimerTaskFinished();
            
            if (secondsUntilTaskIsFinished < IgnoreBelow)
            {
                return;
            }

			if (!GameSettings.AreNotificationSupportedForCurrentLanguage)
			{
				return;
			}

            NotificationHelper.ScheduleNotification(NotificationID.TIMER_TASK, Localization.GetText(Title),
                                                   Localization.GetText(Body), secondsUntilTaskIsFinished);
        }

        private int GetTimerTaskFinished()
        {
            // Zero means no candidate has been found yet, and it is also returned when no task
            // qualifies.
            var searchedTime = 0;

            var episode = Player.CurrentEpisode;
            if (episode == null)
            {
                AlsanorDebug.Log("Player.CurrentEpisode is null. Can't determine next timer gate and won't shedule a notification.");
                return 0;
            }

            var timedTasks = episode.FindOpenTasks<ITimedTask>();
            foreach (ITimedTask task in timedTasks)
            {
                // Only started tasks are considered.
                if (task.Progress.Started)
                {
                    // Rounded up, so 29.3 s becomes 30 and passes the threshold below.
                    var timeLeft = (int)Math.Ceiling(task.Progress.TimeSpanTillCompletion.TotalSeconds);
                    
                    if (timeLeft < IgnoreBelow)
                    {
                        continue;
                    }
                    
                    // Example: tasks with 120, 45 and 10 seconds left give 45, since the 10 is
                    // dropped by the threshold.
                    if (searchedTime == 0 || timeLeft < searchedTime)
                    {
                        searchedTime = timeLeft;
                    }
                }
            }

            return searchedTime;
        }
    }
}
