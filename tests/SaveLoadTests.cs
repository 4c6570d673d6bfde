/*
 * Checks persistence across a game restart in the same process. Values are set on the live player,
 * the settings and the episode progress, then saved through their signals. Once storage reads them
 * back, the game is restarted and the values are read from the new game's model. The second test
 * edits a saved player file by hand and expects the restarted game to drop it and start with a
 * fresh player. Each finally block disposes whichever game is current, which after a restart is
 * the new one.
 */
using System.IO;
using System.Linq;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using UnityEngine;
using Xunit;

namespace HiddenGame.Tests
{
	public class SaveLoadTests
	{
		[Fact]
		public void PlayerSettingsAndProgressSurviveARestart()
		{
			Game game = new Game();
			try
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Player player = game.Player;
				player.Cash = 99;
				player.SuperHintCharge = 7;
				game.Get<SaveCurrentPlayerSignal>().Dispatch();

				GameSettings settings = game.Get<GameSettings>();
				settings.Language = SystemLanguage.German;
				settings.HasSeenIAPWarning = true;
				game.Get<SaveSettingsSignal>().Dispatch();

				EpisodeProgress progress = player.CurrentEpisode.Progress;
				string taskId = player.CurrentEpisode.Tasks[0].Id;
				player.CurrentEpisode.Tasks[0].Progress.Complete();
				progress.SceneProgress[0].Highscore = 500;
				player.GlobalProgress["oberon_part1"].BadgesSpent = 2;
				game.Get<SaveEpisodeProgressSignal>().Dispatch(progress);

				IStorageService storage = game.Get<IStorageService>();
				// Saving finishes over later frames, so the test polls storage directly until
				// every saved piece shows the new values, and only then restarts, because the
				// restarted game reads what was written.
				Assert.True(game.RunUntil(() =>
				{
					Player savedPlayer = storage.LoadPlayer();
					GameSettings savedSettings = storage.LoadSettings();
					var savedGlobal = storage.LoadGlobalProgress();
					EpisodeProgress savedProgress = storage.LoadEpisodeProgress("oberon_part1");
					return savedPlayer != null && savedPlayer.Cash == 99 && savedSettings != null && savedSettings.HasSeenIAPWarning
						&& savedGlobal != null && savedGlobal["oberon_part1"].BadgesSpent == 2
						&& savedProgress != null && savedProgress.CompletedTasks.Contains(taskId);
				}));

				game = game.Restart();
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				player = game.Player;
				Assert.Equal(99, player.Cash);
				Assert.Equal(7, player.SuperHintCharge);
				Assert.Equal(SystemLanguage.German, game.Get<GameSettings>().Language);
				Assert.True(game.Get<GameSettings>().HasSeenIAPWarning);
				Assert.True(player.CurrentEpisode.Tasks.First(t => t.Id == taskId).Progress.Completed);
				Assert.Equal(500, player.CurrentEpisode.Progress.SceneProgress[0].Highscore);
				Assert.Equal(2, player.GlobalProgress["oberon_part1"].BadgesSpent);
				// The loaded episode's progress must hold the very object found in the player's
				// global progress, not an equal copy, so a change made through either one is seen
				// through both.
				Assert.Same(player.GlobalProgress["oberon_part1"], player.CurrentEpisode.Progress.GlobalEpisodeProgress);
			}
			finally
			{
				game.Dispose();
			}
		}

		/// <summary>
		/// The saves are signed: a player bucket changed on disk fails its check and the game
		/// starts with a new player instead.
		/// </summary>
		[Fact]
		public void AChangedSaveIsRefusedAndANewPlayerStarts()
		{
			Game game = new Game();
			try
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				game.Player.Cash = 99;
				game.Get<SaveCurrentPlayerSignal>().Dispatch();
				IStorageService storage = game.Get<IStorageService>();
				// LoadPlayer can return null before the first write lands, hence the fallback to a
				// default player.
				Assert.True(game.RunUntil(() => (storage.LoadPlayer() ?? new Player()).Cash == 99));

				string file = Directory.GetFiles(Path.Combine(game.DataPath, "KeyValueStore"), "player*").Single(f => File.ReadAllText(f).Contains("\"Cash\":99"));
				File.WriteAllText(file, File.ReadAllText(file).Replace("\"Cash\":99", "\"Cash\":9999"));

				game = game.Restart();
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Assert.Equal(new Player().Cash, game.Player.Cash);
			}
			finally
			{
				game.Dispose();
			}
		}
	}
}
