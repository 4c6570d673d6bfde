using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Model.UI;
using Xunit;

namespace HiddenGame.Tests
{
	/// <summary>
	/// The episode's end: the last story task finishes the episode, the gate opens, the next
	/// episode is unlocked, pre-ordered or waited for, the global map, the next episode loads.
	/// </summary>
	public class EpisodeEndTests
	{
		private const string First = "oberon_part1";
		private const string Next = "oberon_part2";

		/// <summary>
		/// Leaves one light task open and plays it from the journal: its outro finds no story task
		/// left and finishes the episode, which adds the gate task and returns to the main menu.
		/// </summary>
		private static ITask FinishEpisode(Game game, EpisodeEndViews views)
		{
			var episode = game.Player.CurrentEpisode;
			foreach (var task in episode.Tasks.Where(t => t.Id != "examine_knife"))
			{
				task.Progress.Complete(false);
			}
			episode.Progress.BadgesEarned = 10;
			game.Get<ProcessTaskSignal>().Dispatch(episode.Tasks.First(t => t.Id == "examine_knife"));
			// The concluding animations end with the rating flow, which this episode's end asks for.
			Assert.True(views.Run(() => episode.Progress.IsFinished && views.Shown.Contains(MainView.RatingFilterScene) && game.CurrentView.View == MainView.MainMenuScene));
			return episode.OpenTasks.Single();
		}

		private static void OpenGate(Game game, EpisodeEndViews views)
		{
			var gateTask = FinishEpisode(game, views);
			game.Get<ProcessTaskSignal>().Dispatch(gateTask);
			Assert.True(views.Run(() => game.CurrentView.View == MainView.EpisodeGateScene && game.CurrentView.Started));
		}

		[Fact]
		public void TheLastStoryTaskFinishesTheEpisodeAndItsGateTaskOpensTheGate()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new EpisodeEndViews(game);
				var gateTask = FinishEpisode(game, views);

				Assert.IsType<ShowEpisodeGateTask>(gateTask);
				Assert.True(game.RunUntil(() => game.Host.Tracking.Hits.Any(hit => hit.Contains("/episode_complete"))));
				Assert.False(game.Get<IEpisodeManager>().NextEpisodeUnlocked(First));

				game.Get<ProcessTaskSignal>().Dispatch(gateTask);
				Assert.True(views.Run(() => game.CurrentView.View == MainView.EpisodeGateScene && game.CurrentView.Started));

				// The finish is saved: a new run still has the episode finished and its gate task.
				using (var again = game.Restart())
				{
					Assert.True(again.RunUntilStarted(MainView.MainMenuScene));
					Assert.True(again.Player.GlobalProgress[First].IsFinished);
					Assert.IsType<ShowEpisodeGateTask>(again.Player.CurrentEpisode.OpenTasks.Single());
				}
			}
		}

		[Fact]
		public void TheGateRefusesShortCashAndUnlocksTheNextEpisodeForCash()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new EpisodeEndViews(game);
				OpenGate(game, views);
				var episodes = game.Get<IEpisodeManager>();
				int cost = game.Get<EpisodeGateConfigManager>().GetNextEpisodeUnlockCost(First);
				Assert.True(cost > 0);
				PlayerItem? outOf = null;
				game.Get<ShowOutOfItemSignal>().AddListener(item => outOf = item);

				game.Player.Cash = cost - 1;
				game.Get<TryUnlockNextEpisodeSignal>().Dispatch();
				Assert.Equal(PlayerItem.Cash, outOf);
				Assert.Equal(cost - 1, game.Player.Cash);
				Assert.False(episodes.NextEpisodeUnlocked(First));

				game.Player.Cash = cost + 5;
				game.Get<TryUnlockNextEpisodeSignal>().Dispatch();
				Assert.True(views.Run(() => game.Host.Tracking.Hits.Any(hit => hit.Contains("episodegate_skipped"))));
				Assert.Equal(5, game.Player.Cash);
				Assert.True(episodes.NextEpisodeUnlocked(First));
			}
		}

		/// <summary>
		/// The gate counts its hours from the episode's finish on the time server's clock; a
		/// pre-order of an episode that is already out opens it at once.
		/// </summary>
		[Fact]
		public void TheGateOpensOnceItsHoursHavePassedOrOnAPreorder()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				FinishEpisode(game, new EpisodeEndViews(game));
				var episodes = game.Get<IEpisodeManager>();
				int hours = game.Get<EpisodeGateConfigManager>().GetNextEpisodeUnlockTimeInHours(First);

				MoveClock(game, TimeSpan.FromHours(hours - 1));
				Assert.False(episodes.NextEpisodeUnlocked(First));
				MoveClock(game, TimeSpan.FromHours(hours + 1));
				Assert.True(episodes.NextEpisodeUnlocked(First));

				// The episode after the next is not out yet: asked while the first episode is
				// current, its gate still waits for the release, however long ago the next ended.
				game.Player.GlobalProgress[Next] = new GlobalEpisodeProgress { DateFinished = game.Player.GlobalProgress[First].DateFinished };
				Assert.False(episodes.NextEpisodeUnlocked(Next));
			}
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				FinishEpisode(game, new EpisodeEndViews(game));
				int price = game.Get<EpisodeGateConfigManager>().PreorderPrice;

				game.Player.Cash = price;
				game.Get<TryPreorderNextEpisodeSignal>().Dispatch();
				Assert.Equal(0, game.Player.Cash);
				Assert.True(game.Player.GlobalProgress[First].HasPreorderedNextEpisode);
				Assert.True(game.Get<IEpisodeManager>().NextEpisodeUnlocked(First));
			}
		}

		/// <summary>
		/// The time server's clock moves on; the game fetches it again, as it does when it comes
		/// back from a pause across which the clock jumped.
		/// </summary>
		private static void MoveClock(Game game, TimeSpan offset)
		{
			game.Host.Time.Offset = offset;
			var time = game.Get<ITimeService>();
			time.UpdateAsync();
			Assert.True(game.RunUntil(() => time.IsValid));
		}

		[Fact]
		public void PlayingFromTheOpenGateLoadsTheNextEpisode()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new EpisodeEndViews(game);
				OpenGate(game, views);
				game.Player.Cash = 1000;
				game.Get<TryUnlockNextEpisodeSignal>().Dispatch();

				// The gate's play button.
				game.Get<CloseCurrentMainViewSignal>().Dispatch();
				game.Get<LoadEpisodeSignal>().Dispatch(game.Get<IEpisodeManager>().GetNextEpisodeId(First));
				Assert.True(views.Run(() => game.Player.CurrentEpisode.Id == Next && game.CurrentView.View == MainView.MainMenuScene && game.CurrentView.Started, 3000));
				Assert.Contains(Next, game.Player.AllEpisodeIds);
			}
		}

		/// <summary>
		/// The global map from the main menu's top bar; the map's next episode, locked behind the
		/// finished one, leads to that episode's gate.
		/// </summary>
		[Fact]
		public void TheGlobalMapLeadsToTheGateOfTheFinishedEpisode()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new EpisodeEndViews(game);
				FinishEpisode(game, views);

				game.Get<LoadGlobalMapSceneSignal>().Dispatch();
				Assert.True(views.Run(() => game.CurrentView.View == MainView.GlobalMapScene && game.CurrentView.Started));

				// The map's cell fades to black, then asks for the gate after the finished episode;
				// the fade ends while the map is closing.
				game.Get<LoadEpisodeGateAfterEpisodeSignal>().Dispatch(First);
				views.FadeInLater = true;
				Assert.True(views.Run(() => game.CurrentView.View == MainView.EpisodeGateScene && game.CurrentView.Started));
				Assert.Equal(First, game.Player.CurrentEpisode.Id);
			}
		}

		/// <summary>
		/// On the second episode the gate's free-gift tutorial step, run by the gate scene's own
		/// commands, opens the free gift scene on top of the gate with its gift.
		/// </summary>
		[Fact]
		public void TheSecondEpisodesGateShowsTheFreeGiftOfItsTutorial()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				game.Get<LoadEpisodeSignal>().Dispatch(Next);
				Assert.True(game.RunUntil(() => game.Player.CurrentEpisode.Id == Next && game.CurrentView.View == MainView.MainMenuScene && game.CurrentView.Started, 3000));
				int? gift = null;
				game.Get<SetFreeGiftSceneSignal>().AddListener(amount => gift = amount);

				game.Get<ShowEpisodeGateSignal>().Dispatch();
				Assert.True(game.RunUntilStarted(MainView.FreeGiftScene, 600));
				var stack = game.Get<UIFlowModel>().MainViewStack;
				Assert.Equal(MainView.EpisodeGateScene, stack[stack.Count - 2].View);
				Assert.NotNull(gift);
			}
		}
	}

	/// <summary>
	/// Answers what the views of the scenes these jobs pass through would answer: each main menu
	/// animation step completes, a dialogue ends, the task's end view closes.
	/// </summary>
	internal class EpisodeEndViews
	{
		private readonly Game game;
		private bool animationPending;
		private MainViewVO answered;
		private bool spendPending;

		/// <summary>
		/// The scenes whose context started, in order.
		/// </summary>
		public List<MainView> Shown = new List<MainView>();

		public EpisodeEndViews(Game game)
		{
			this.game = game;
			game.Get<ShowSpendItemMenuSignal>().AddListener((item, amount) => spendPending = true);
			game.Get<SetUIEventStateSignal>().AddListener((go, enabled) =>
			{
				if (!enabled)
				{
					animationPending = true;
				}
			});
		}

		/// <summary>
		/// Set when a loading fade the view started is still running: it completes next frame.
		/// </summary>
		public bool FadeInLater;

		public bool Run(Func<bool> done, int maxFrames = 10000)
		{
			return game.RunUntil(() =>
			{
				if (FadeInLater)
				{
					FadeInLater = false;
					game.Get<LoadingFadeinCompletedSignal>().Dispatch();
				}
				if (spendPending)
				{
					spendPending = false;
					game.Get<SpendItemAnimationCompletedSignal>().Dispatch();
				}
				if (animationPending)
				{
					animationPending = false;
					game.Get<ShowNextMainMenuAnimationSignal>().Dispatch();
				}
				var current = game.CurrentView;
				if (current.Started && current != answered)
				{
					answered = current;
					Shown.Add(current.View);
					if (current.View == MainView.DialogueScene)
					{
						game.Get<DialogueCompletedSignal>().Dispatch();
					}
					else if (current.View == MainView.EndRoundScene || current.View == MainView.RatingFilterScene)
					{
						game.Get<CloseCurrentMainViewSignal>().Dispatch();
					}
				}
				return done();
			}, maxFrames);
		}
	}
}
