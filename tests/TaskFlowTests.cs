/*
 * Drives the journal's task flow through a running Game: each test dispatches ProcessTaskSignal
 * with a task, as the task button does, then checks which main views open, what is spent and
 * rewarded, and what is saved. The nested Views class listens to signals the flow raises and
 * queues the answer a real view would give, and its RunUntil plays those answers one per frame.
 * Task, OpenTask and BackAtMainMenu are shared helpers, also used by TimerGatherChallengeTests.
 * The last test unbinds the try-do commands so that only the routing from task type to signal is
 * observed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Controller.Challenges;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Controller.MainMenu;
using Alsanor.HiddenGame.Controller.Task;
using Alsanor.HiddenGame.Model.General;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Views.PlayerItemPopup;
using UnityEngine;
using Xunit;

namespace HiddenGame.Tests
{
	/// <summary>
	/// The journal's tasks, entered as its task button enters them: ProcessTaskSignal(task).
	/// </summary>
	public class TaskFlowTests
	{
		/// <summary>
		/// Answers what the views of the task flow would answer: the spend animation ends, each
		/// dialogue is read to its end, the end round screen is closed by its continue button and
		/// each main menu animation finishes.
		/// </summary>
		internal class Views
		{
			/// <summary>
			/// Listeners enqueue their answers here instead of dispatching at once, so each answer
			/// runs in a later frame, in the order the views opened.
			/// </summary>
			private readonly Game _game;
			private readonly Queue<Action> _answers = new Queue<Action>();
			/// <summary>
			/// Records the MainView of every context started, in order, which lets tests compare
			/// whole view sequences.
			/// </summary>
			public readonly List<MainView> Started = new List<MainView>();
			/// <summary>
			/// Each entry is "item.type.amount", for example "Badge.OutOf.1" for a refused badge
			/// task.
			/// </summary>
			public readonly List<string> Popups = new List<string>();
			/// <summary>
			/// Each entry is "item.amount", for example "Badge.1" or "Cash.10".
			/// </summary>
			public readonly List<string> Spent = new List<string>();

			public Views(Game game)
			{
				_game = game;
				game.Get<ShowSpendItemMenuSignal>().AddListener((item, amount) =>
				{
					Spent.Add(item + "." + amount);
					_answers.Enqueue(() => game.Get<SpendItemAnimationCompletedSignal>().Dispatch());
				});
				game.Get<ContextStartedSignal>().AddListener(context =>
				{
					Started.Add(context.MainView);
					// A dialogue is answered as read to its end with one completion signal.
					if (context.MainView == MainView.DialogueScene)
					{
						_answers.Enqueue(() => game.Get<DialogueCompletedSignal>().Dispatch());
					}
					else if (context.MainView == MainView.PlayerItemPopupScene)
					{
						// The item popup needs two answers in one step: its completion, then the
						// close of that particular view.
						_answers.Enqueue(() =>
						{
							game.Get<PlayerItemPopupCompletedSignal>().Dispatch();
							game.Get<CloseMainViewSignal>().Dispatch(MainView.PlayerItemPopupScene);
						});
					}
					else if (context.MainView == MainView.EndRoundScene || context.MainView == MainView.RatingFilterScene || context.MainView == MainView.Cutscene
						|| context.MainView == MainView.ChallengeCompletedScene)
					{
						// These views are answered with a close of whatever view is current when
						// the answer runs, not of this context by name.
						_answers.Enqueue(() => game.Get<CloseCurrentMainViewSignal>().Dispatch());
					}
				});
				game.Get<SetUIEventStateSignal>().AddListener((go, enabled) =>
				{
					// Each disabling of UI events is taken as one main menu animation starting;
					// every one queues a request for the next animation, so the menu's animations
					// finish.
					if (!enabled)
					{
						_answers.Enqueue(() => game.Get<ShowNextMainMenuAnimationSignal>().Dispatch());
					}
				});
				game.Get<ShowPlayerItemPopupSignal>().AddListener((item, type, amount, skippable) =>
				{
					Popups.Add(item + "." + type + "." + amount);
				});
			}

			/// <summary>
			/// Text for failed assertions: started views, the view stack with "+" for started and
			/// "-" for not started, the current task id or "none", the task state and the popups.
			/// </summary>
			public string Dump()
			{
				var ui = _game.Get<UIFlowModel>();
				return "started: " + string.Join(",", Started) + " stack: " + string.Join(",", ui.MainViewStack.Select(v => v.View + (v.Started ? "+" : "-")))
					+ " task: " + (_game.Player.CurrentTask == null ? "none" : _game.Player.CurrentTask.Id) + " state: " + _game.Get<GameState>().TaskState
					+ " popups: " + string.Join(",", Popups);
			}

			/// <summary>
			/// Runs frames, answering one view each frame, until done.
			/// </summary>
			public bool RunUntil(Func<bool> done, int maxFrames = 10000)
			{
				// At most one answer is run per frame, and done is asked only once the queue is
				// empty, so a condition that is already true while answers are pending cannot end
				// the run early. Answers that enqueue further answers keep the run going. The
				// result is the game's own RunUntil result, false once maxFrames pass.
				return _game.RunUntil(() =>
				{
					if (_answers.Count > 0)
					{
						_answers.Dequeue()();
					}
					return _answers.Count == 0 && done();
				}, maxFrames);
			}
		}

		internal static ITask Task(Game game, string id)
		{
			// First throws if the current episode has no task with that id.
			return game.Player.CurrentEpisode.Tasks.First(t => t.Id == id);
		}

		/// <summary>
		/// Completes the tasks before the given one, as if played.
		/// </summary>
		internal static ITask OpenTask(Game game, string id)
		{
			var task = Task(game, id);
			// Relies on the episode's task order: every task listed before this one, compared by
			// reference, is completed, and the assertion below checks that this was enough to make
			// the task startable.
			foreach (var t in game.Player.CurrentEpisode.Tasks.TakeWhile(t => t != task))
			{
				t.Progress.Complete(false);
			}
			Assert.True(task.PossibleToStart);
			return task;
		}

		internal static bool BackAtMainMenu(Game game)
		{
			// All four must hold: no current task, the main menu is the current view and has
			// started, and its animations have been shown.
			return game.Player.CurrentTask == null && game.CurrentView.View == MainView.MainMenuScene && game.CurrentView.Started
				&& game.Get<GameState>().MainMenuAnimationsShown;
		}

		[Fact]
		public void TalkToCharacterPlaysBothDialoguesCompletesAndReturnsToTheMainMenu()
		{
			// Not a using block, because Restart returns a new Game that replaces this variable;
			// the finally disposes whichever game is current.
			var game = new Game();
			try
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new Views(game);
				var task = OpenTask(game, "talk_ben");
				int cash = game.Player.Cash;

				game.Get<ProcessTaskSignal>().Dispatch(task);

				Assert.True(views.RunUntil(() => task.Progress.Completed && BackAtMainMenu(game)), views.Dump());
				// Two dialogues, then the end round screen, whose continue button the answerer
				// closes.
				Assert.Equal(new[] { MainView.DialogueScene, MainView.DialogueScene, MainView.EndRoundScene }, views.Started.ToArray());
				// The standard task reward of 10 cash.
				Assert.Equal(cash + 10, game.Player.Cash);

				// The restart reloads the saved player, proving that the completion and the next
				// task's opening were stored.
				game = game.Restart();
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Assert.Contains("talk_ben", game.Player.CurrentEpisode.Progress.CompletedTasks);
				Assert.True(Task(game, "find_letter").PossibleToStart);
			}
			finally
			{
				game.Dispose();
			}
		}

		[Fact]
		public void ABadgeTaskCostingMoreBadgesThanThePlayerHasIsRefusedWithItsPopup()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new Views(game);
				var task = OpenTask(game, "examine_knife");
				var progress = game.Player.CurrentEpisode.Progress;
				bool badgesShown = false;
				game.Get<ShowAvailableBadgesSignal>().AddListener(() => badgesShown = true);
				// A cost of 1 badge against 0 available, so the first dispatch must be refused.
				Assert.Equal(1, task.BadgesCost);
				Assert.Equal(0, progress.BadgesToUse);

				game.Get<ProcessTaskSignal>().Dispatch(task);

				Assert.True(views.RunUntil(() => badgesShown), views.Dump());
				Assert.Equal(new[] { "Badge.OutOf.1" }, views.Popups.ToArray());
				Assert.False(task.Progress.Completed);
				Assert.Null(game.Player.CurrentTask);
				// Only the popup opened: no task started and no dialogue played.
				Assert.Equal(new[] { MainView.PlayerItemPopupScene }, views.Started.ToArray());
				views.Started.Clear();

				// With the badge earned, the same task is paid, plays its closing dialogue and
				// cutscene and grants its scene access.
				progress.BadgesEarned = 1;
				// The cutscene is tied to after_complete_dialogue, so it plays after the closing
				// dialogue and before the end round screen.
				task.Cutscenes.Add(new Cutscene { Id = "examine_knife_end", TaskState = TaskState.after_complete_dialogue });
				game.Get<ProcessTaskSignal>().Dispatch(task);

				Assert.True(views.RunUntil(() => task.Progress.Completed && BackAtMainMenu(game)), views.Dump());
				// Only the first three views are checked.
				Assert.Equal(new[] { MainView.DialogueScene, MainView.Cutscene, MainView.EndRoundScene }, views.Started.Take(3).ToArray());
				Assert.Equal(1, progress.BadgesSpent);
				Assert.Equal(new[] { "Badge.1" }, views.Spent.ToArray());
				// The granted access shows as scene1's progress being expanded.
				Assert.True(Task(game, "examine_knife").Episode.FindAllItems<Scene>().First(sc => sc.Id == "scene1").Progress.Expanded);
			}
		}

		/// <summary>
		/// The do-signal and the command that the journal's task button reaches for each kind of
		/// task (the scene, puzzle and episode gate sequences are tested with their scenes).
		/// </summary>
		[Fact]
		public void EachTaskKindReachesItsTryDoSignalByName()
		{
			// Maps each task type to the signal its dispatch must reach and to one command that
			// signal is bound to.
			var expected = new Dictionary<Type, Tuple<Type, Type>>
			{
				{ typeof(FindClueInSceneTask), Tuple.Create(typeof(TryDoFindClueInSceneTaskSignal), typeof(TryDoFindClueInSceneTaskCommand)) },
				{ typeof(TalkToCharacterTask), Tuple.Create(typeof(TryDoTalkToCharacterClueTaskSignal), typeof(TryDoBadgeCostingTaskCommand)) },
				{ typeof(ExamineClueTask), Tuple.Create(typeof(TryDoBadgeCostingSignal), typeof(TryDoBadgeCostingTaskCommand)) },
				{ typeof(CinematicTask), Tuple.Create(typeof(TryDoBadgeCostingSignal), typeof(TryDoBadgeCostingTaskCommand)) },
				{ typeof(LockPickPuzzleTask), Tuple.Create(typeof(TryDoLockPickPuzzleTaskSignal), typeof(DoLockPickPuzzleTaskCommand)) },
				{ typeof(RotatingTilesPuzzleTask), Tuple.Create(typeof(TryDoRotatingTilesPuzzleTaskSignal), typeof(DoRotatingTilesPuzzleTaskCommand)) },
				{ typeof(AssemblePuzzleTask), Tuple.Create(typeof(TryDoAssemblePuzzleSignal), typeof(DoAssemblePuzzleTaskCommand)) },
				{ typeof(TimingPuzzleTask), Tuple.Create(typeof(TryDoTimingPuzzleTaskSignal), typeof(DoTimingPuzzleTaskCommand)) },
				{ typeof(SwipePuzzleTask), Tuple.Create(typeof(TryDoSwipePuzzleTaskSignal), typeof(DoSwipePuzzleTaskCommand)) },
				{ typeof(FingerprintsPuzzleTask), Tuple.Create(typeof(TryDoFingerprintsPuzzleTaskSignal), typeof(DoFingerprintsPuzzleTaskCommand)) },
				{ typeof(TakeFingerprintsPuzzleTask), Tuple.Create(typeof(TryDoTakeFingerprintsPuzzleTaskSignal), typeof(DoTakeFingerprintsPuzzleTaskCommand)) },
				{ typeof(TimerClueTask), Tuple.Create(typeof(TryDoTimerClueTaskSignal), typeof(TryDoTimerTaskCommand)) },
				{ typeof(GatherYourThoughtsTask), Tuple.Create(typeof(TryDoGatherYourThoughtsTaskSignal), typeof(TryDoGatherYourThoughtsTaskCommand)) },
				{ typeof(FindFilePartInSceneTask), Tuple.Create(typeof(TryDoFindFilePartInSceneTaskSignal), typeof(TryDoFindFilePartInSceneTaskCommand)) },
				{ typeof(MasterSceneTask), Tuple.Create(typeof(TryDoMasterEpisodeTaskSignal), typeof(TryDoMasterEpisodeTaskCommand)) },
				{ typeof(ShowEpisodeGateTask), Tuple.Create(typeof(TryDoShowEpisodeGateTaskSignal), typeof(CheckEndOfContentCommand)) },
				{ typeof(ShowChallengeRewardSceneTask), Tuple.Create(typeof(TryDoShowCompletedChallengeSceneSignal), typeof(ShowCompletedChallengeSceneCommand)) },
				{ typeof(GoToLatestEpisodeTask), Tuple.Create(typeof(TryDoGoToLatestEpisodeSignal), typeof(LoadGlobalMapSceneCommand)) },
			};
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var episode = game.Player.CurrentEpisode;
				var tasks = episode.Tasks.ToList();
				// Every task type in the episode must have a row; types the episode lacks are
				// created through their parameterless constructors and appended, so every row is
				// dispatched once.
				Assert.Empty(tasks.Select(t => t.GetType()).Except(expected.Keys));
				tasks.AddRange(expected.Keys.Except(episode.Tasks.Select(t => t.GetType())).Select(type => (ITask)Activator.CreateInstance(type)));

				// Only the routing is watched here: the do-signals' sequences are taken off.
				var reached = new List<string>();
				foreach (var pair in expected)
				{
					// The try-do signal is a named binding whose name is the task type.
					var signal = game.Root.injectionBinder.GetInstance<TryDoTaskSignal>(pair.Key);
					var binding = game.Root.commandBinder.GetBinding(signal);
					if (binding != null)
					{
						// The binding's value is the list of bound commands; after the check it is
						// unbound so the dispatch below runs no sequence.
						Assert.Contains(pair.Value.Item2, (object[])binding.value);
						game.Root.commandBinder.Unbind(signal);
					}
				}
				// Distinct, because several task types share one signal instance; one listener per
				// instance keeps each dispatch recorded once.
				foreach (var signal in expected.Keys.Select(type => game.Root.injectionBinder.GetInstance<TryDoTaskSignal>(type)).Distinct())
				{
					signal.AddListener(task => reached.Add(task.GetType().Name + ">" + signal.GetType().Name));
				}
				foreach (var task in tasks)
				{
					reached.Clear();
					game.Get<ProcessTaskSignal>().Dispatch(task);
					// Exactly one signal must be reached, the expected one, and the task must
					// become the current task.
					Assert.Equal(new[] { task.GetType().Name + ">" + expected[task.GetType()].Item1.Name }, reached.ToArray());
					Assert.Same(task, game.Player.CurrentTask);
				}
			}
		}
	}
}
