/*
 * Starts whole games through Game, each on its own temporary data folder, and checks the rating
 * flow, the tutorial steps, the debug and admin commands and the tracking hits. Each test
 * dispatches signals taken from the root context's injection binder and then runs frames with
 * RunUntil until the player, the UIFlowModel stack, the storage or the Host's SBS and tracking
 * objects show the expected state. Tests that call Restart reassign their game variable and
 * dispose it in a finally block, because a using block would dispose only the first instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.Services;
using UnityEngine;
using Xunit;

namespace HiddenGame.Tests
{
	/// <summary>
	/// The rating flow, the tutorial steps, the debug menu's commands, the remote admin commands
	/// and the tracking of funnel steps and sessions.
	/// </summary>
	public class RatingDebugAdminTrackingTests
	{
		/// <summary>
		/// Searches the whole view stack, not just the top, so a view shown over the main menu
		/// still leaves the main menu counted as shown.
		/// </summary>
		private static bool Shows(Game game, MainView view)
		{
			// A view only counts once its context has started; a view that is pushed but not yet
			// started does not count.
			return game.Get<UIFlowModel>().MainViewStack.Any(v => v.View == view && v.Started);
		}

		/// <summary>
		/// Runs the main menu's concluding animations (ANIM) as after a task, each animation
		/// answered as the main menu's views answer it.
		/// </summary>
		private static void RunMainMenuAnimations(Game game)
		{
			// Answers in place of the main menu's views: whenever UI events are disabled for an
			// animation, the next animation is requested. The listener stays attached for the rest
			// of the game.
			game.Get<SetUIEventStateSignal>().AddListener((go, enabled) =>
			{
				if (!enabled)
				{
					game.Get<ShowNextMainMenuAnimationSignal>().Dispatch();
				}
			});
			// Clearing the flag lets the concluding sequence run again after it already ran at
			// startup; DisabledTutorialShowsNoStep waits for the sequence to set it true again.
			game.Get<GameState>().MainMenuAnimationsShown = false;
			// The listener above is attached before this dispatch, so the sequence's first request
			// is already answered.
			game.Get<CheckAndResumeConcludingTaskSequenceSignal>().Dispatch();
		}

		/// <summary>
		/// Completes, in episode order, every task before the one with the given id, and leaves
		/// that task and all later ones open. If no task has the id, all tasks are completed.
		/// </summary>
		private static void OpenTask(Game game, string id)
		{
			foreach (var task in game.Player.CurrentEpisode.Tasks.TakeWhile(t => t.Id != id))
			{
				task.Progress.Complete(false);
			}
		}

		private static JsonArray Commands(Game game)
		{
			// Parses the current user's Command bucket from the SBS object as a JSON array; the
			// cast throws if the bucket holds anything else. The admin test reads completed_at,
			// success, result and args from each element.
			return (JsonArray)JsonNode.Parse(game.Host.Sbs.GetBucket(SBS.Credentials.user_id, "Command"));
		}

		[Fact]
		public void RatingSceneOpensAtTheEndOfTheMainMenuAnimationsAndClosesOnAnAnswer()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));

				RunMainMenuAnimations(game);

				// The rating scene opens on top of the main menu, so both are on the stack at the
				// same moment.
				Assert.True(game.RunUntil(() => Shows(game, MainView.RatingFilterScene)));
				Assert.True(Shows(game, MainView.MainMenuScene));
				// Closing the current view stands for the player's answer, after which the main
				// menu must be the top view again.
				game.Get<CloseCurrentMainViewSignal>().Dispatch();
				Assert.True(game.RunUntil(() => !Shows(game, MainView.RatingFilterScene) && game.CurrentView.View == MainView.MainMenuScene));
			}
		}

		[Fact]
		public void RatingFlowIsRefusedUnlessAskedLaterAndLateOnlyAfterEnoughDaysOfSessions()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var player = game.Player;

				player.RateApp = RateApp.No;
				game.Get<TryTriggerRatingFlowSignal>().Dispatch();
				// A check that nothing appears cannot wait for a condition, so a fixed 30 frames
				// are run before the assertion.
				game.RunUntil(() => false, 30);
				Assert.False(Shows(game, MainView.RatingFilterScene));

				// Past the early sessions, the configured 3 days of 2 sessions each are needed.
				player.RateApp = RateApp.Later;
				player.NumTotalSessions = 51;
				// One day has only 1 session, below the 2 needed, so the flow is refused.
				player.SessionData = new List<int> { 2, 1, 2 };
				game.Get<TryTriggerRatingFlowSignal>().Dispatch();
				game.RunUntil(() => false, 30);
				Assert.False(Shows(game, MainView.RatingFilterScene));

				// Every one of the 3 days now has at least 2 sessions (2, 3, 2), so the rating
				// scene opens.
				player.SessionData = new List<int> { 2, 3, 2 };
				game.Get<TryTriggerRatingFlowSignal>().Dispatch();
				Assert.True(game.RunUntil(() => Shows(game, MainView.RatingFilterScene)));
			}
		}

		[Fact]
		public void SessionsAreCountedPerRunAndARunEndedWithoutPauseCountsAsACrash()
		{
			// Declared outside a using block because Restart replaces the instance.
			var game = new Game();
			try
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Assert.Equal(1, game.Player.NumTotalSessions);
				Assert.Equal(new[] { 1 }, game.Player.SessionData);
				Assert.Equal(RateApp.Later, game.Player.RateApp);
				Assert.False(game.Player.CrashedInLast24Hours);

				// Waits for the pause to write session_end into the data folder before restarting,
				// so the next run finds it.
				EngineHost.SendApplicationPause(true);
				string sessionEnd = Path.Combine(game.DataPath, "session_end");
				Assert.True(game.RunUntil(() => File.Exists(sessionEnd)));

				// The new run reads the stored player from the same folder: the session count goes
				// from 1 to 2 and the day's entry becomes 2.
				game = game.Restart();
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Assert.Equal(2, game.Player.NumTotalSessions);
				Assert.Equal(new[] { 2 }, game.Player.SessionData);
				Assert.False(game.Player.CrashedInLast24Hours);

				// This run ended without a pause, so the third start reports a crash.
				game = game.Restart();
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Assert.Equal(3, game.Player.NumTotalSessions);
				Assert.True(game.Player.CrashedInLast24Hours);

				// A player who declined the rating is not asked again on the same version.
				game.Player.RateApp = RateApp.No;
				game.Get<SaveCurrentPlayerSignal>().Dispatch();
				// Waits until the stored player reads back No. The ?. covers frames where no
				// player has been stored yet.
				Assert.True(game.RunUntil(() => game.Get<IStorageService>().LoadPlayer()?.RateApp == RateApp.No));
				game = game.Restart();
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Assert.Equal(RateApp.No, game.Player.RateApp);
			}
			finally
			{
				game.Dispose();
			}
		}

		[Fact]
		public void TutorialStepIsShownInTheMainMenuAnimationsAndRecordedWhenPerformed()
		{
			var game = new Game();
			try
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var shown = new List<TutorialStep>();
				game.Get<ShowTutorialStepSignal>().AddListener(shown.Add);
				// Index 3, together with the tasks up to talk_ben completed, sets up the
				// badge-task step; the rating is marked as already asked this session.
				game.Player.TutorialIndex = 3;
				game.Player.AskedForRatingInSession = true;
				OpenTask(game, "talk_ben");

				RunMainMenuAnimations(game);

				Assert.True(game.RunUntil(() => shown.Count > 0));
				Assert.Equal(new[] { TutorialStep.BadgeTask }, shown);
				// Performing the step moves the index from 3 to 4. The saved player must show 4
				// before the restart, or the new run would load the old index.
				game.Get<TutorialStepPerformedSignal>().Dispatch();
				Assert.True(game.RunUntil(() => game.Player.TutorialIndex == 4));
				Assert.Equal(new[] { TutorialStep.BadgeTask }, game.Player.CompletedTutorialSteps);
				var storage = game.Get<IStorageService>();
				Assert.True(game.RunUntil(() => storage.LoadPlayer() != null && storage.LoadPlayer().TutorialIndex == 4));

				game = game.Restart();
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Assert.Equal(4, game.Player.TutorialIndex);
			}
			finally
			{
				game.Dispose();
			}
		}

		[Fact]
		public void DisabledTutorialShowsNoStep()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var shown = new List<TutorialStep>();
				game.Get<ShowTutorialStepSignal>().AddListener(shown.Add);
				game.Player.TutorialIndex = 3;
				game.Player.AskedForRatingInSession = true;
				OpenTask(game, "talk_ben");

				// The tutorial is disabled before the animations run. After the sequence ends, 30
				// more frames give a late step the chance to appear.
				game.Get<DisableTutorialSignal>().Dispatch();
				RunMainMenuAnimations(game);

				Assert.True(game.RunUntil(() => game.Get<GameState>().MainMenuAnimationsShown));
				game.RunUntil(() => false, 30);
				Assert.Empty(shown);
				Assert.Equal(3, game.Player.TutorialIndex);
			}
		}

		[Fact]
		public void DebugUnlockTaskCompletesItsRequiredTasksAndAgainOnACompletedTaskResetsIt()
		{
			var game = new Game();
			try
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				// Opening the debug menu with true also sets the DebugUnlocked setting.
				game.Get<ToggleDebugMenuSignal>().Dispatch(true);
				Assert.True(game.Get<GameSettings>().DebugUnlocked);
				var tasks = game.Player.CurrentEpisode.Tasks;
				int cash = game.Player.Cash;

				// Unlocking find_letter completes the tasks ahead of it and leaves find_letter
				// open. Exactly two tasks end completed, and cash rises by 10.
				game.Get<DebugUnlockTaskSignal>().Dispatch("find_letter");

				Assert.True(game.RunUntil(() => tasks.Count(t => t.Progress.Completed) == 2));
				Assert.True(tasks.Single(t => t.Id == "talk_ben").Progress.Completed);
				Assert.False(tasks.Single(t => t.Id == "find_letter").Progress.Completed);
				Assert.Equal(cash + 10, game.Player.Cash);
				Assert.True(game.RunUntil(() => game.Get<IStorageService>().LoadPlayer()?.Cash == cash + 10));

				game = game.Restart();
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				tasks = game.Player.CurrentEpisode.Tasks;
				// The completions survived the restart, so they were stored, not only held in
				// memory.
				Assert.Equal(new[] { "find_knife", "talk_ben" }, tasks.Where(t => t.Progress.Completed).Select(t => t.Id));

				// Unlocking a task that is already completed reopens every task and returns cash
				// to its starting amount.
				game.Get<DebugUnlockTaskSignal>().Dispatch("find_knife");

				Assert.True(game.RunUntil(() => tasks.All(t => !t.Progress.Completed)));
				Assert.Equal(cash, game.Player.Cash);
			}
			finally
			{
				game.Dispose();
			}
		}

		[Fact]
		public void DebugResetEpisodeProgressStartsTheEpisodeAfresh()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				game.Get<DebugUnlockTaskSignal>().Dispatch("find_letter");
				// Waits until two tasks are completed, so the reset below starts from real
				// progress.
				Assert.True(game.RunUntil(() => game.Player.CurrentEpisode.Progress.CompletedTasks.Count == 2));

				game.Get<ResetEpisodeProgressSignal>().Dispatch("oberon_part1");

				Assert.True(game.RunUntil(() => game.Player.CurrentEpisode != null && game.Player.CurrentEpisode.Id == "oberon_part1"
					&& game.CurrentView.View == MainView.MainMenuScene && game.CurrentView.Started));
				Assert.Empty(game.Player.CurrentEpisode.Progress.CompletedTasks);
				Assert.True(game.Player.CurrentEpisode.Tasks.Single(t => t.Id == "find_knife").PossibleToStart);
			}
		}

		[Fact]
		public void DebugResetPlayerWipesTheLocalDataAndStartsANewPlayer()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				game.Player.Cash = 999;
				// A PlayerPrefs marker saved beforehand shows whether the reset wipes the prefs as
				// well as the player.
				PlayerPrefs.SetString("reset_player_test.marker", "x");
				PlayerPrefs.Save();

				game.Get<ResetPlayerSignal>().Dispatch("oberon_part1");

				Assert.True(game.RunUntil(() => game.Player.CurrentEpisode != null && game.CurrentView.View == MainView.MainMenuScene && game.CurrentView.Started));
				Assert.Equal(GameConstants.DEFAULT_PLAYER_CASH, game.Player.Cash);
				Assert.Equal("oberon_part1", game.Player.CurrentEpisode.Id);
				Assert.False(PlayerPrefs.HasKey("reset_player_test.marker"));
			}
		}

		[Fact]
		public void AdminSetCashFromTheCommandBucketIsAppliedOnTheNextMainMenuLoad()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				// Commands are added only after SBS reports Authenticated.
				Assert.True(game.RunUntil(() => game.Get<ISbsCoreService>().state == AuthState.Authenticated));
				// Four commands: SetCash, which runs; Energy, which the processor does not
				// implement; a Nonsense command with no arguments; and a Nonsense command whose
				// string argument holds quotes and backslashes.
				game.Host.Sbs.AddCommand("SetCash", 777);
				game.Host.Sbs.AddCommand("Energy", 5);
				game.Host.Sbs.AddCommand("Nonsense");
				game.Host.Sbs.AddCommand("Nonsense", (object)"a \"quoted\" C:\\note");

				// Loading the main menu again is what triggers the command processing.
				game.Get<LoadMainMenuSceneSignal>().Dispatch();

				// Waits for both the new cash and a nonzero completed_at on the first command,
				// since the bucket is written back after the cash changes.
				Assert.True(game.RunUntil(() => game.Player.Cash == 777 && (int)Commands(game)[0]["completed_at"] != 0));
				var commands = Commands(game);
				Assert.True((bool)commands[0]["success"]);
				Assert.Equal("ok", (string)commands[0]["result"]);
				// Commands the processor can't run stay pending, with the reason as their result.
				Assert.Equal(0, (int)commands[1]["completed_at"]);
				Assert.Equal("not implemented", (string)commands[1]["result"]);
				Assert.Equal(0, (int)commands[2]["completed_at"]);
				Assert.Equal("doesn't exist", (string)commands[2]["result"]);
				// A string with quotes and backslashes is read and written back as it was.
				Assert.Equal("a \"quoted\" C:\\note", (string)commands[3]["args"][0]);
			}
		}

		[Fact]
		public void FunnelStepsAndSessionsReachTheTrackingStandIn()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var hits = game.Host.Tracking.Hits;
				// Step 10 (init_done) arrives in a later frame than startup, so the test waits for
				// it; step 1 (init_start) is then already present.
				Assert.True(game.RunUntil(() => hits.Any(h => h.StartsWith("/w/funnel?step_n=10&step_d=init_done"))));
				Assert.Contains(hits, h => h.StartsWith("/w/funnel?step_n=1&step_d=init_start"));

				// The scene2 step is expected to be tracked as step 250 under the episode0 prefix.
				game.Get<TrackFunnelSignal>().Dispatch("scene2.scene_discovered", false);
				game.Get<TrackFunnelSignal>().Dispatch("task1.movie_start", true);
				EngineHost.SendApplicationPause(true);
				EngineHost.SendApplicationPause(false);

				// The pause ends the session and the resume starts a new one.
				Assert.True(game.RunUntil(() => hits.ToList().FindLastIndex(h => h.StartsWith("/w/pgr?")) > hits.ToList().FindIndex(h => h.StartsWith("/w/send?"))
					&& hits.Any(h => h.StartsWith("/w/send?"))
					&& hits.Any(h => h.StartsWith("/w/funnel?step_n=250&step_d=episode0.scene2.scene_discovered"))));
				// A step below the highest one reached is not tracked again.
				Assert.DoesNotContain(hits, h => h.StartsWith("/w/funnel?step_n=20&"));
				// The service keeps 250, the highest step reached.
				Assert.Equal(250, game.Get<ITrackingService>().LastFunnelStep);
			}
		}
	}
}
