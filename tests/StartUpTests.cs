using System;
using System.IO;
using System.Linq;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Controller.Notifications;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.InAppPurchase;
using Alsanor.Tracking;
using UnityEngine;
using Xunit;
using Version = Alsanor.HiddenGame.Util.Versioning.Version;

namespace HiddenGame.Tests
{
	public class StartUpTests
	{
		[Fact]
		public void StartUpReachesTheMainMenuWithTheBundledEpisode()
		{
			// A notification left from the last run is cleared by the start-up.
			NotificationHelper.ScheduleNotification(NotificationID.ENERGY_FULL, "t", "b", 60);
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Assert.Equal("oberon_part1", game.Player.CurrentEpisode.Id);

				// Settings of a fresh install on Android: the system language, music on,
				// notifications allowed.
				GameSettings settings = game.Get<GameSettings>();
				Assert.Equal(SystemLanguage.English, settings.Language);
				Assert.False(settings.MuteMusic);
				Assert.True(settings.AllowNotifications);

				// The new player is saved; its first session is counted.
				Player player = game.Player;
				Assert.True(game.RunUntil(() => game.Get<IStorageService>().LoadPlayer() != null));
				Assert.Equal(1, player.NumTotalSessions);
				Assert.Equal(new[] { 1 }, player.SessionData);
				Assert.Equal(RateApp.Later, player.RateApp);

				// The SBS stand-in's configs are unsigned, so the holders have the bundled ones.
				IConfigService configs = game.Get<IConfigService>();
				Assert.Equal(ConfigService.CONFIG_IDS.Select(c => c.Key).OrderBy(k => k), configs.Configs.Keys.OrderBy(k => k));
				string[] productIds = game.Get<IPaymentService>().ProductIds;
				Assert.NotEmpty(productIds);

				// Global progress for the episode; the store loaded the shop's products.
				Assert.True(player.GlobalProgress.ContainsKey("oberon_part1"));
				Assert.True(game.RunUntil(() => Store.GetStore().queryState == ProductQueryState.Success));
				Assert.Equal(productIds.OrderBy(p => p), Store.GetStore().products.Select(p => p.productId).OrderBy(p => p));

				// The energy recharge is running: 74 of 75 after a fresh start, long due.
				Assert.True(game.RunUntil(() => player.FullEnergy));

				// No sign-in on a first run (no scene played yet); notifications cleared; the
				// episode's texts loaded.
				Assert.False(settings.DisableSocialLoginOnStart);
				Assert.Empty(EtceteraAndroid.ScheduledNotifications);
				Assert.NotEqual("oberon_part1.find_knife.Name", Localization.GetText("oberon_part1.find_knife.Name"));
			}
		}

		[Fact]
		public void AfterAPlayedSceneTheSignInIsTriedAndASignedOutAnswerTurnsItOff()
		{
			Game game = new Game();
			try
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				game.Player.TotalScenesPlayed = 1;
				game.Get<IStorageService>().SavePlayer(game.Player);
				game = game.Restart();
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Assert.True(game.Get<GameSettings>().DisableSocialLoginOnStart);
				Assert.True(game.RunUntil(() => (game.Get<IStorageService>().LoadSettings() ?? new GameSettings()).DisableSocialLoginOnStart));
			}
			finally
			{
				game.Dispose();
			}
		}

		/// <summary>
		/// The force_update config is read through the game's own path: the SBS stand-in's
		/// configs are unsigned and dropped, so it is the bundled one (the shipped one, then one
		/// written over it in the build's Resources for the test); the check is skipped for CI
		/// environment ids, which the bundled SBSEnvironmentId names, so the test runs as a
		/// staging build.
		/// </summary>
		[Fact]
		public void AForceUpdateAboveTheAppVersionStopsTheStartUpOutsideCi()
		{
			string bundled = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Configuration", "force_update.json");
			Version app = Version.Load();
			SessionTracker.TrackingStateId tracking = Tracking.sessionTrackerState;
			SbsConstants.SBS_ENVIRONMENT_ID = SbsConstants.SBS_ENVIRONMENT_ID_ANDROID_STAGING;
			string shipped = File.ReadAllText(bundled);
			TextWriter console = Console.Out;
			try
			{
				// The shipped one: the start-up goes on.
				using (var game = new Game())
				{
					Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				}

				// One patch above: no player, no main menu; the stop runs the ForceUpdate popup's
				// command, within the start (the engine's log, with each command, is read).
				File.WriteAllText(bundled, "{\"major\":" + app.major + ",\"minor\":" + app.minor + ",\"patch\":" + (app.patch + 1) + "}");
				var log = new StringWriter();
				Console.SetOut(log);
				using (var game = new Game())
				{
					Console.SetOut(console);
					Assert.False(game.RunUntil(() => game.Root.injectionBinder.GetBinding<Player>() != null, 60));
					Assert.Equal(MainView.None, game.CurrentView.View);
					Assert.Equal(SessionTracker.TrackingStateId.TrackingOff, Tracking.sessionTrackerState);
					Assert.Contains("Command: CheckForForceUpdateCommand", log.ToString());
				}
			}
			finally
			{
				Console.SetOut(console);
				File.WriteAllText(bundled, shipped);
				SbsConstants.SBS_ENVIRONMENT_ID = null;
				Tracking.sessionTrackerState = tracking;
			}
		}
	}
}
