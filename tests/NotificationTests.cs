/*
 * Runs a whole game to the main menu and spends energy so that a recharge is pending. It then
 * sends the application pause and resume events and reads the scheduled notifications from the
 * Android plugin's list. After each event the game runs five frames with a condition that is never
 * true, only to let the handlers react.
 */
using System.Linq;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Controller.Notifications;
using Alsanor.HiddenGame.Model.UI;
using UnityEngine;
using Xunit;

namespace HiddenGame.Tests
{
	/// <summary>
	/// Local notifications: scheduled when the application goes to the background, cleared when it
	/// comes back.
	/// </summary>
	public class NotificationTests
	{
		[Fact]
		public void PauseSchedulesTheEnergyAndRetentionNotificationsAndResumeClearsThem()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				// Energy spent from full: the recharge starts.
				Assert.True(game.RunUntil(() => game.Player.FullEnergy));
				// Spending 65 from full energy is checked below as a delay lying within one
				// recharge period of 65 periods.
				game.Get<ModifyPlayerEnergySignal>().Dispatch(-65);

				EngineHost.SendApplicationPause(true);
				game.RunUntil(() => false, 5);

				var scheduled = EtceteraAndroid.ScheduledNotifications;
				Assert.Equal(new[] { NotificationID.ENERGY_FULL, NotificationID.RETENTIION_1, NotificationID.RETENTIION_2, NotificationID.RETENTIION_3, NotificationID.RETENTIION_4 },
					scheduled.Select(n => (NotificationID)n.requestCode).OrderBy(id => id).ToArray());
				var energyFull = scheduled.Single(n => n.requestCode == (int)NotificationID.ENERGY_FULL);
				Assert.InRange(energyFull.secondsFromNow, 64 * GameConstants.RECHARGE_ENERGY_TIME_IN_SECONDS, 66 * GameConstants.RECHARGE_ENERGY_TIME_IN_SECONDS);
				Assert.Equal(3 * 24 * 60 * 60, scheduled.Single(n => n.requestCode == (int)NotificationID.RETENTIION_1).secondsFromNow);
				// A missing text comes back as its own key, so a title that still starts with the
				// key prefix would mean the lookup failed.
				Assert.False(energyFull.title.StartsWith("notification."));

				EngineHost.SendApplicationPause(false);
				game.RunUntil(() => false, 5);

				Assert.Empty(EtceteraAndroid.ScheduledNotifications);
			}
		}
	}
}
