using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service.CDNService;
using Alsanor.HiddenGame.Views.Common;
using Xunit;

namespace HiddenGame.Tests
{
	/// <summary>
	/// Downloads: an episode that is not bundled comes from the CDN stand-in.
	/// </summary>
	public class DownloadTests
	{
		private const string Episode = "oberon_part2";
		private const string Format = "Android.2048x1536.Tablet.PVRTC_RGBA4";

		[Fact]
		public void LoadingTheSecondEpisodeDownloadsItIntoTheCacheWithProgress()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var progress = new List<KeyValuePair<bool, int>>();
				game.Get<ShowDownloadProgressSignal>().AddListener((shown, filesLeft) => progress.Add(new KeyValuePair<bool, int>(shown, filesLeft)));
				// Prepares the oberon_part3 cache folder with an empty manifest before any load,
				// for the UpdateEpisode check at the end of this test.
				string empty = Path.Combine(game.DataPath, "assets", "Episodes", "oberon_part3", Format);
				Directory.CreateDirectory(empty);
				File.WriteAllText(Path.Combine(empty, "manifest.json"), "{}");

				game.Get<LoadEpisodeSignal>().Dispatch(Episode);

				Assert.True(game.RunUntil(() => game.Player.CurrentEpisode.Id == Episode));
				string cache = Path.Combine(game.DataPath, "assets", "Episodes", Episode, Format);
				Assert.True(File.Exists(Path.Combine(cache, Episode + ".episode_setting.json")));
				Assert.True(File.Exists(Path.Combine(cache, "scenes", Episode + ".scene1.scene_background.unity3d")));
				Assert.Contains(game.Host.Cdn.BaseUrl, File.ReadAllText(Path.Combine(cache, "localToRemote.json")));
				Assert.Contains(progress, p => p.Key && p.Value > 0);
				// The last progress report must be (false, 0), so the progress display ends hidden
				// with no file left.
				Assert.Equal(new KeyValuePair<bool, int>(false, 0), progress[progress.Count - 1]);

				// An episode whose manifest offers no file to this app version is done at once.
				string done = null;
				game.Get<AAContentManager>().UpdateEpisode("oberon_part3", 5, id => done = id);
				Assert.True(game.RunUntil(() => done != null));
				Assert.Equal("oberon_part3", done);
			}
		}

		[Fact]
		public void WithoutNetworkAndCacheTheInternetRequiredPopupShowsAndTheEpisodeStays()
		{
			using (var game = new Game())
			{
				game.Host.Cdn.Online = false;
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var popups = new List<PopupConfig>();
				game.Get<ShowGenericPopupSignal>().AddListener((shown, popup) =>
				{
					if (shown)
					{
						popups.Add(popup);
					}
				});

				game.Get<LoadEpisodeSignal>().Dispatch(Episode);

				Assert.True(game.RunUntil(() => popups.Count > 0));
				Assert.Equal(GenericPopUpId.InternetRequired, popups[0].id);
				Assert.Equal("oberon_part1", game.Player.CurrentEpisode.Id);

				// Retry once the network is back: the download goes through.
				game.Host.Cdn.Online = true;
				// The callback is invoked directly, as pressing the popup's first button would.
				popups[0].buttonCallbacks[0]();
				Assert.True(game.RunUntil(() => game.Player.CurrentEpisode.Id == Episode));

				// The finished download shows no progress of a later update of the episode.
				bool progressShown = false;
				game.Get<ShowDownloadProgressSignal>().AddListener((shown, filesLeft) => progressShown |= shown);
				game.Get<AAContentManager>().UpdateEpisode(Episode, 5);
				// RunUntil answers false after 120 frames without any shown progress, which is
				// what this assertion expects.
				Assert.False(game.RunUntil(() => progressShown, 120));
			}
		}
	}
}
