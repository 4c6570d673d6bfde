/*
 * Tests that settings survive a restart and that a language change reloads the episode's texts.
 * The first test taps each toggle, waits for storage to hold it, then restarts and checks the
 * settings and muted playlists the new game reads back. The second switches to German and then
 * French, watching the text that `Localization` returns for a known key. It then loads an episode
 * without texts and checks that the old episode's texts are gone.
 */
using System.Linq;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using UnityEngine;
using Xunit;

namespace HiddenGame.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void TheTogglesAreSavedAndAppliedAgainAfterARestart()
		{
			// Declared outside a using block because `Restart` replaces the instance; the finally
			// disposes whichever game is current at the end.
			Game game = new Game();
			try
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				// One toggle at a time, each saved before the next, as a person taps them.
				IStorageService storage = game.Get<IStorageService>();
				game.Get<ToggleMusicSignal>().Dispatch(false);
				// A null from storage, before any save has landed, becomes a fresh `GameSettings`,
				// so the poll keeps waiting instead of throwing.
				Assert.True(game.RunUntil(() => (storage.LoadSettings() ?? new GameSettings()).MuteMusic));
				game.Get<ToggleSFXJingleSignal>().Dispatch(false);
				Assert.True(game.RunUntil(() => (storage.LoadSettings() ?? new GameSettings()).MuteSFX));
				game.Get<ToggleAllowMobileDownloadsSignal>().Dispatch(true);
				Assert.True(game.RunUntil(() => (storage.LoadSettings() ?? new GameSettings()).AllowMobileDownloads));
				// Not awaited on its own; the combined check below waits until this toggle is
				// saved too.
				game.Get<ToggleDebugMenuSignal>().Dispatch(false);
				Assert.True(PlaylistController.InstanceByName("Music").isMuted);
				Assert.True(PlaylistController.InstanceByName("SFX").isMuted);
				Assert.True(PlaylistController.InstanceByName("Jingle").isMuted);

				Assert.True(game.RunUntil(() =>
				{
					// Here a null is treated as not yet saved, since all four values must come
					// from one stored copy.
					GameSettings saved = storage.LoadSettings();
					return saved != null && saved.MuteMusic && saved.MuteSFX && saved.AllowMobileDownloads && !saved.DebugUnlocked;
				}));

				// The new game has to read back what the old one saved; the old reference is not
				// used again.
				game = game.Restart();
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				GameSettings settings = game.Get<GameSettings>();
				Assert.True(settings.MuteMusic);
				Assert.True(settings.MuteSFX);
				Assert.True(settings.AllowMobileDownloads);
				Assert.True(PlaylistController.InstanceByName("Music").isMuted);
				Assert.True(PlaylistController.InstanceByName("SFX").isMuted);
				// A CI build turns the debug menu on again at each episode load.
				Assert.True(settings.DebugUnlocked);
			}
			finally
			{
				game.Dispose();
			}
		}

		[Fact]
		public void SetLanguageReloadsTheEpisodeInTheNewLanguageOrInEnglish()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				// English baseline, so the change below is visible in the returned text.
				Assert.Equal("Search the theatre", Localization.GetText("oberon_part1.find_knife.Name"));

				game.Get<SetLanguageSignal>().Dispatch(SystemLanguage.German);
				Assert.True(game.RunUntil(() => Localization.GetText("oberon_part1.find_knife.Name") == "Das Theater durchsuchen"));
				Assert.Equal("Untersuchen", Localization.GetText("findclueinscenetask.button"));
				// Changing the language reloads the episode, so the main menu is awaited again
				// before the episode id is checked.
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Assert.Equal("oberon_part1", game.Player.CurrentEpisode.Id);
				Assert.True(game.RunUntil(() => (game.Get<IStorageService>().LoadSettings() ?? new GameSettings()).Language == SystemLanguage.German));
				Assert.True(game.RunUntil(() => game.Host.Tracking.Hits.Any(h => h.Contains("language_change"))));

				// French, supported, has no text files: the general and the episode's texts are English.
				game.Get<SetLanguageSignal>().Dispatch(SystemLanguage.French);
				Assert.True(game.RunUntil(() => Localization.GetText("oberon_part1.find_knife.Name") == "Search the theatre"));
				Assert.Equal("Investigate", Localization.GetText("findclueinscenetask.button"));

				// An episode without text files keeps none of the last episode's texts.
				Localization.LoadEpisode("oberon_part3");
				// A key with no loaded text comes back as the key itself.
				Assert.True(game.RunUntil(() => Localization.GetText("oberon_part1.find_knife.Name") == "oberon_part1.find_knife.Name"));
			}
		}
	}
}
