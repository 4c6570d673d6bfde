/*
 * Checks two parts of the game without starting it. The first is text lookup by language, where an
 * episode dictionary is layered over the general texts. The second turns version strings into
 * numbers that can be compared. The localization test changes static state, so its finally block
 * sets the language back to English and clears the episode dictionary for the tests that run after
 * it.
 */
using System.Collections.Generic;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.Services.Core.Data;
using UnityEngine;
using Xunit;
using Version = Alsanor.HiddenGame.Util.Versioning.Version;

namespace HiddenGame.Tests
{
	public class LocalizationAndVersionTests
	{
		[Fact]
		public void EpisodeTextsWinOverGeneralOnesKeysIgnoreCaseAndAMissingKeyShowsItself()
		{
			try
			{
				Localization.Language = SystemLanguage.German;
				Assert.Equal("Untersuchen", Localization.GetText("FindClueInSceneTask.Button"));
				// The episode key is lower case and the earlier lookup used mixed case, so the
				// next assertion shows both the case-insensitive match and the episode text taking
				// precedence.
				Localization.SetEpisodeDict(new Dictionary<string, string> { { "findclueinscenetask.button", "Durchsuchen" } });
				Assert.Equal("Durchsuchen", Localization.GetText("findclueinscenetask.button"));
				Assert.Equal("no.such.key", Localization.GetText("no.such.key"));
				Assert.Equal("Episode 3", Localization.GetFormattedText("episode.with.number.label", 3));

				// A language without texts falls back to English.
				Localization.SetEpisodeDict(null);
				Localization.Language = SystemLanguage.French;
				Assert.Equal("Investigate", Localization.GetText("findclueinscenetask.button"));
			}
			finally
			{
				Localization.Language = SystemLanguage.English;
				Localization.SetEpisodeDict(null);
			}
		}

		[Fact]
		public void VersionsCompareAsTheForceUpdateReadsThem()
		{
			Version app = Version.Parse("1.9.12");
			// 1.10.0 must rank above 1.9.12, which a plain text comparison of the strings would
			// get wrong.
			Assert.True(Version.Parse("1.10.0").VersionAsNumber > app.VersionAsNumber);
			Assert.True(Version.Parse("2").VersionAsNumber > app.VersionAsNumber);
			Assert.Equal(app.VersionAsNumber, Json.Deserialize<Version>("{\"major\":1,\"minor\":9,\"patch\":12}").VersionAsNumber);
			Assert.Equal("1.0.0", Version.Load().ToString());
		}
	}
}
