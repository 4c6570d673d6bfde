/*
 * Schedules a localized energy-full notification for when the player's energy should be back at
 * maximum. The delay comes from GetSecondsUntilEnergyFull. Delays under 30 seconds, or a language
 * without notification support, skip scheduling.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Constants;

namespace Alsanor.HiddenGame.Controller.Notifications
{
    public class ScheduleEnergyFullNotificationCommand: Command
    {

        private const string Title = "notification.energyfull.title";
        private const string Body = "notification.energyfull.body";
        /// <summary>
        /// In seconds; shorter or negative delays are not scheduled.
        /// </summary>
        private const int ignoreBelow = 30;

        [Inject]
        public Model.Player.Progress.Player Player  { get; set; }

		[Inject]
		public GameSettings GameSettings { get; set; }

        public override void Execute()
        {
            var secondsUntilEnergyFull = GetSecondsUntilEnergyFull();

            //Notifications in the past would arrive immediately.
            if (secondsUntilEnergyFull < ignoreBelow)
            {
                return;
            }

			if (!GameSettings.AreNotificationSupportedForCurrentLanguage)
			{
				return;
			}

            NotificationHelper.ScheduleNotification(NotificationID.ENERGY_FULL, Localization.GetText(Title),
                                                 Localization.GetText(Body), secondsUntilEnergyFull);
        }

        private int GetSecondsUntilEnergyFull()
        {
          // Example: with a maximum of 10, energy 7 and a recharge time of 600 s, the 3 missing
          // points take 1800 s. If 100 s have passed since NextEnergyRechargeDate, the result is
          // 1800 - 100 = 1700 s.
          var missingEnergyPoints = GameConstants.MAX_PLAYER_ENERGY - Player.Energy;
          
          var energyFullAt = GameConstants.RECHARGE_ENERGY_TIME_IN_SECONDS * missingEnergyPoints;
            
          var currentDateInSeconds = Threadsafe.Time.EpochTime() - Player.NextEnergyRechargeDate;

          return energyFullAt - currentDateInSeconds;
        }
    }
}
