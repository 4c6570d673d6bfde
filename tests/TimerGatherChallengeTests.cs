/*
 * Plays timer tasks, gather your thoughts and the challenge reward task through the same
 * ProcessTaskSignal path, reusing the helpers and the Views answerer from TaskFlowTests. A timer
 * task is dispatched once to start it and again to finish it, either free after its time has
 * passed on the time server or by paying its cash price. The gather test dispatches the scene's
 * pick and end signals itself, standing in for the player and the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Controller.Task;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Xunit;

namespace HiddenGame.Tests
{
	/// <summary>
	/// Timer tasks, gather your thoughts and the challenge completed scene.
	/// </summary>
	public class TimerGatherChallengeTests
	{
		[Fact]
		public void ATimerTaskStartsIsSavedAndCompletesFreeOnceItsTimeHasPassedOnTheServer()
		{
			// Not a using block, because Restart replaces the game held here; the finally disposes
			// the current one.
			var game = new Game();
			try
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new TaskFlowTests.Views(game);
				var task = (TimerClueTask)TaskFlowTests.OpenTask(game, "wait_lab");
				// Saves the tasks that OpenTask completed along with the episode progress, before
				// the restart below reloads the player.
				game.Get<SaveEpisodeProgressSignal>().Dispatch(game.Player.CurrentEpisode.Progress);

				game.Get<ProcessTaskSignal>().Dispatch(task);

				// The first dispatch only starts the timer: the task is recorded as started, keyed
				// by id, but not completed.
				Assert.True(views.RunUntil(() => task.Progress.Started), views.Dump());
				Assert.False(task.Progress.Completed);
				Assert.Contains("wait_lab", game.Player.CurrentEpisode.Progress.StartedTimerTasks.Keys);

				// A new run finds the timer still running; an hour later on the time server it is
				// done, and no cash is taken.
				game = game.Restart();
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				views = new TaskFlowTests.Views(game);
				task = (TimerClueTask)TaskFlowTests.Task(game, "wait_lab");
				Assert.True(task.Progress.Started);
				Assert.False(task.Progress.CanBeCompleted);
				// The clock is moved only once the time service is valid; 61 minutes passes the
				// hour-long timer, and UpdateAsync makes the service read the moved time.
				Assert.True(game.RunUntil(() => game.Get<ITimeService>().IsValid));
				game.Host.Time.Offset = TimeSpan.FromMinutes(61);
				game.Get<ITimeService>().UpdateAsync();
				Assert.True(game.RunUntil(() => task.Progress.CanBeCompleted));
				int cash = game.Player.Cash;

				game.Get<ProcessTaskSignal>().Dispatch(task);

				// Completing the timer task leads straight on to a GatherYourThoughtsTask as the
				// current task.
				Assert.True(views.RunUntil(() => task.Progress.Completed && game.Player.CurrentTask is GatherYourThoughtsTask), views.Dump());
				// Only the standard task reward (10 cash) is added.
				Assert.Empty(views.Spent);
				Assert.Equal(cash + 10, game.Player.Cash);
				Assert.Contains(MainView.EndRoundScene, views.Started);
				// The finished timer is removed from the started timers and listed as completed.
				Assert.DoesNotContain("wait_lab", game.Player.CurrentEpisode.Progress.StartedTimerTasks.Keys);
				Assert.Contains("wait_lab", game.Player.CurrentEpisode.Progress.CompletedTasks);
			}
			finally
			{
				game.Dispose();
			}
		}

		[Fact]
		public void ARunningTimerIsSkippedForItsCashPriceAndRefusedWithoutTheCash()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new TaskFlowTests.Views(game);
				var task = (TimerClueTask)TaskFlowTests.OpenTask(game, "wait_lab");
				game.Get<ProcessTaskSignal>().Dispatch(task);
				Assert.True(views.RunUntil(() => task.Progress.Started), views.Dump());

				// An hour's timer just started costs the configured 10 cash.
				game.Player.Cash = 9;
				game.Get<ProcessTaskSignal>().Dispatch(task);
				Assert.True(views.RunUntil(() => views.Popups.Count > 0), views.Dump());
				Assert.Equal(new[] { "Cash.OutOf.0" }, views.Popups.ToArray());
				Assert.Equal(9, game.Player.Cash);
				Assert.True(task.Progress.Started);

				// 12 - 10 paid + 10 reward = 12 at the end.
				game.Player.Cash = 12;
				views.Started.Clear();
				game.Get<ProcessTaskSignal>().Dispatch(task);
				// Gather your thoughts follows at once.
				Assert.True(views.RunUntil(() => task.Progress.Completed && game.Player.CurrentTask is GatherYourThoughtsTask), views.Dump());
				// 10 paid, then the standard task reward of 10 cash.
				Assert.Equal(new[] { "Cash.10" }, views.Spent.ToArray());
				Assert.Equal(12, game.Player.Cash);
				Assert.Contains(MainView.EndRoundScene, views.Started);
			}
		}

		/// <summary>
		/// The scene's view starts the game on GatherYourThoughtsStartGameSignal, the player picks
		/// one of the following tasks and the view ends the game.
		/// </summary>
		[Fact]
		public void GatherYourThoughtsPlaysInItsSceneAndThePickClosesTheOtherFollowUps()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new TaskFlowTests.Views(game);
				var task = (GatherYourThoughtsTask)TaskFlowTests.OpenTask(game, "gather_thoughts");
				var episode = game.Player.CurrentEpisode;
				// A second answer, for the pick to choose between.
				var other = new TalkToCharacterTask(episode) { Id = "talk_vincent" };
				other.RequiredTasks.Add(task);
				episode.Tasks.Add(other);
				var picked = TaskFlowTests.Task(game, "find_glove");
				bool gameStarted = false;
				game.Get<GatherYourThoughtsStartGameSignal>().AddListener(() => gameStarted = true);

				game.Get<ProcessTaskSignal>().Dispatch(task);

				Assert.True(views.RunUntil(() => gameStarted), views.Dump());
				var scene = game.Get<UIFlowModel>().CurrentMainView;
				Assert.Equal(MainView.GatherYourThoughtsScene, scene.View);
				// The pick is dispatched on the scene's own context, offered among the gather
				// task's successors that are not yet completed; the end signal then closes the
				// game as the view would.
				scene.Context.injectionBinder.GetInstance<SelectGatherYourThoughtsFollowUpTaskSignal>()
					.Dispatch(picked, task.SuccedingTasks.Where(t => !t.Progress.Completed));
				game.Get<GatherYourThoughtsEndGameSignal>().Dispatch();

				Assert.True(views.RunUntil(() => task.Progress.Completed && TaskFlowTests.BackAtMainMenu(game)), views.Dump());
				Assert.Contains(MainView.GatherYourThoughtsScene, views.Started);
				// Choosing find_glove completes the other follow-up, leaving the picked task as
				// the episode's only open task.
				Assert.True(other.Progress.Completed);
				Assert.False(picked.Progress.Completed);
				Assert.Equal(new[] { picked }, episode.OpenTasks.ToArray());
			}
		}

		[Fact]
		public void TheChallengeRewardTaskShowsTheChallengeCompletedSceneUntilItsButtonClosesIt()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new TaskFlowTests.Views(game);
				var exited = new List<MainView>();
				game.Get<ContextExitedSignal>().AddListener(context => exited.Add(context.MainView));

				// The task is built directly with only its episode set; it is not added to the
				// episode's tasks.
				game.Get<ProcessTaskSignal>().Dispatch(new ShowChallengeRewardSceneTask { Episode = game.Player.CurrentEpisode });

				// Runs until the scene exits, which happens when Views answers it with a close of
				// the current view.
				Assert.True(views.RunUntil(() => exited.Contains(MainView.ChallengeCompletedScene)), views.Dump());
				Assert.Equal(new[] { MainView.ChallengeCompletedScene }, views.Started.ToArray());
				Assert.Equal(MainView.MainMenuScene, game.CurrentView.View);
			}
		}
	}
}
