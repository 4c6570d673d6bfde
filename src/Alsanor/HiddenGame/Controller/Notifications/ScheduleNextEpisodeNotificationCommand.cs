/*
 * Schedules a localized notification for when the episode after the player's last episode unlocks.
 * GetNextEpisodeAvailable returns 0 whenever there is nothing to announce, and the 30-second
 * threshold in Execute turns that into no notification. Unsupported languages also skip
 * scheduling.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Controller.Notifications
{
    public class ScheduleNextEpisodeNotificationCommand: Command
    {

        private const string Title = "notification.nextepisode.title";
        private const string Body = "notification.nextepisode.body";
        private const int IgnoreBelow = 30;

        [Inject]
        public Model.Player.Progress.Player Player  { get; set; }

        [Inject]
        public IEpisodeManager IEpisodeManager { get; set; }

        [Inject]
        public EpisodeGateConfigManager EpisodeGateConfigManager { get; set; }

		[Inject]
		public GameSettings GameSettings { get; set; }

        public override void Execute()
        {
            //Notifications in the past would arrive immediately.
            var nextEpisodeInSeconds = GetNextEpisodeAvailable();
            if (nextEpisodeInSeconds < IgnoreBelow)
            {
                return;
            }

			if (!GameSettings.AreNotificationSupportedForCurrentLanguage)
			{
				return;
			}

            NotificationHelper.ScheduleNotification(NotificationID.NEXT_EPISODE, Localization.GetText(Title),
                                                    Localization.GetText(Body), nextEpisodeInSeconds);

        }

        private int GetNextEpisodeAvailable()
        {   
            // A null last episode id is logged and yields 0, so nothing is scheduled.
            var lastEpisode = Player.LastEpisodeId;
			if (lastEpisode == null)
			{
				AlsanorDebug.LogError ("lastEpisodeID is null. Player not initialized?");
				return 0;
			}				

            // The last episode must be finished; a null or unfinished progress entry gives 0.
            GlobalEpisodeProgress episode = Player.GlobalProgress[lastEpisode];
            if (episode == null || !episode.IsFinished)
            {   
                //this should never happen, because the player needs to finish his latest episode.
                return 0;
            }

            // An unreleased next episode yields 0, which the threshold in Execute drops.
            if (!IEpisodeManager.GetNextEpisodeIsReleased(lastEpisode))
            {
                //this reduces the number of notifications scheduled on the device.
                return 0;
            }
            else
            {
                // Remaining unlock time is rounded up to whole seconds, so 90.2 s becomes 91 and
                // the notification is not scheduled before the unlock time.
                return (int)Math.Ceiling(EpisodeGateConfigManager.RemainingUnlockTimeForNextEpisode(lastEpisode).TotalSeconds);
            }
        }
    }
}
