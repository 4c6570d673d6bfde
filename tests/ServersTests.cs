using System;
using System.Reflection;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.Services.KeyValueStore;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Alsanor.Services;
using Xunit;

namespace HiddenGame.Tests
{
	/// <summary>
	/// The game's run on the server stand-ins (SBS backend and time server).
	/// </summary>
	public class ServersTests
	{
		[Fact]
		public void TheRunAuthenticatesTakesTheServerTimeAndWritesThePlayerToTheBackend()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Assert.True(game.RunUntil(() => game.Get<ISbsCoreService>().state == AuthState.Authenticated));
				Assert.Contains(SBS.Credentials.user_id, game.Host.Sbs.UserIds);
				// The signature check dropped the unsigned configs: the bundled ones are in use.
				Assert.Equal("oberon_part1", game.Player.CurrentEpisode.Id);
				ITimeService time = game.Get<ITimeService>();
				Assert.True(game.RunUntil(() => time.IsValid));
				Assert.InRange(time.CurrentTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
				// The time server's clock three days on, fetched again as the episode gate does.
				game.Host.Time.Offset = TimeSpan.FromDays(3);
				time.UpdateAsync();
				Assert.True(game.RunUntil(() => time.IsValid));
				Assert.InRange(time.CurrentTime, DateTime.UtcNow.AddDays(3).AddMinutes(-1), DateTime.UtcNow.AddDays(3).AddMinutes(1));

				// The store sends a write once its sync interval (60 s of the device's clock) has
				// passed since the last: the clock is taken a minute on for the store.
				Assert.Null(game.Host.Sbs.GetBucket(SBS.Credentials.user_id, "player"));
				typeof(SbsCachedKeyValueStore).GetField("lastSyncTime", BindingFlags.Instance | BindingFlags.NonPublic)
					.SetValue(SBS.SignedCachedKeyValueStore, DateTime.Now.AddSeconds(-61));
				game.Player.Cash = 1234;
				game.Get<SaveCurrentPlayerSignal>().Dispatch();
				Assert.True(game.RunUntil(() => game.Host.Sbs.GetBucket(SBS.Credentials.user_id, "player") != null));
				Assert.Contains("1234", game.Host.Sbs.GetBucket(SBS.Credentials.user_id, "player"));
			}
		}
	}
}
