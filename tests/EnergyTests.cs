using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Xunit;

namespace HiddenGame.Tests
{
	/// <summary>
	/// Energy: spending, and the recharge over time on the time stand-in's clock.
	/// </summary>
	public class EnergyTests
	{
		private static int Now(Game game)
		{
			return Alsanor.Threadsafe.Time.EpochTime(game.Get<ITimeService>().CurrentTime);
		}

		/// <summary>
		/// Moves the time server's clock and has the game fetch it again, as the episode gate's
		/// mediator does.
		/// </summary>
		private static void MoveServerClock(Game game, TimeSpan offset)
		{
			game.Host.Time.Offset = offset;
			game.Get<ITimeService>().UpdateAsync();
			Assert.True(game.RunUntil(() => game.Get<ITimeService>().IsValid));
		}

		[Fact]
		public void SpentEnergyRechargesOnePerTwoMinutesOfServerTimeUpToFull()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				// A new player starts one short of full, long overdue: the recharge fills it.
				Assert.True(game.RunUntil(() => game.Player.FullEnergy));
				Assert.Equal(GameConstants.MAX_PLAYER_ENERGY, game.Player.Energy);

				game.Get<ModifyPlayerEnergySignal>().Dispatch(-10);
				int spentAt = Now(game);
				Assert.Equal(65, game.Player.Energy);
				Assert.InRange(game.Player.NextEnergyRechargeDate, spentAt + GameConstants.RECHARGE_ENERGY_TIME_IN_SECONDS - 1, spentAt + GameConstants.RECHARGE_ENERGY_TIME_IN_SECONDS + 1);
				game.RunUntil(() => false, 20);
				Assert.Equal(65, game.Player.Energy);

				// Ten minutes later on the server: one unit at the recharge date, then one per 120 s.
				MoveServerClock(game, TimeSpan.FromMinutes(10));
				Assert.True(game.RunUntil(() => game.Player.Energy != 65));
				Assert.Equal(70, game.Player.Energy);
				Assert.InRange(game.Player.NextEnergyRechargeDate, spentAt + 720, spentAt + 722);

				// An hour later: capped at full.
				MoveServerClock(game, TimeSpan.FromHours(1));
				Assert.True(game.RunUntil(() => game.Player.Energy != 70));
				game.RunUntil(() => false, 20);
				Assert.Equal(GameConstants.MAX_PLAYER_ENERGY, game.Player.Energy);
			}
		}

		[Fact]
		public void PlayingASceneWithTooLittleEnergyIsRefused()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Scene scene = game.Player.CurrentEpisode.FindAllPlayableScenes().First();
				game.Get<ModifyPlayerEnergySignal>().Dispatch(-(game.Player.Energy - scene.EnergyCost + 1));
				var outOf = new List<PlayerItem>();
				game.Get<ShowOutOfItemSignal>().AddListener(outOf.Add);

				game.Get<TryPlayHOSceneSignal>().Dispatch(scene);
				game.RunUntil(() => false, 20);

				Assert.Equal(new[] { PlayerItem.Energy }, outOf);
				Assert.Null(game.Player.CurrentScene);
				Assert.Equal(scene.EnergyCost - 1, game.Player.Energy);
			}
		}
	}
}
