using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service.CDNService;
using Alsanor.HiddenGame.Setup;
using UnityEngine;
using Xunit;

namespace HiddenGame.Tests
{
	/// <summary>
	/// The scenes a task opens: puzzles, dialogues, cutscenes and the trailer. The views are
	/// answered as TaskFlowTests.Views answers them; the puzzle's own views as below.
	/// </summary>
	public class ScenesTests
	{
		/// <summary>
		/// Answers the puzzle views: the tutorial panel is tapped away, and a puzzle whose view was
		/// set up is solved (or quit) in the frame after it starts. Records the config its scene set the view up with.
		/// </summary>
		private class Puzzles
		{
			private readonly bool _quit;
			private HiddenBaseContext _hooked;
			private bool _answered;
			public object Config;
			public bool Started;

			public Puzzles(Game game, bool quit = false)
			{
				_quit = quit;
				game.Get<ShowPuzzleTutorialSignal>().AddListener(show => game.Get<PuzzleTutorialCompletedSignal>().Dispatch());
				game.Get<StartPuzzleSignal>().AddListener(() => Started = true);
			}

			/// <summary>
			/// Called each frame: answers a started puzzle, and listens to the setup signals of a
			/// puzzle scene's context as soon as it is on the stack (its bundle loads in later frames).
			/// </summary>
			public void Answer(Game game)
			{
				if (Started && !_answered && (Config != null || _quit))
				{
					_answered = true;
					if (_quit)
					{
						game.Get<QuitPuzzleSignal>().Dispatch();
					}
					else
					{
						game.Get<EndPuzzleSignal>().Dispatch();
					}
				}
				var view = game.Get<UIFlowModel>().MainViewStack.LastOrDefault();
				if (view != null && view.Context != _hooked && view.View.ToString().EndsWith("PuzzleScene"))
				{
					_hooked = view.Context;
					_hooked.injectionBinder.GetInstance<SetupPuzzleViewSignal>().AddListener((config, sprites) => Config = config);
					_hooked.injectionBinder.GetInstance<SetupAssemblePuzzleViewSignal>().AddListener((config, sprites, colliders) => Config = config);
				}
			}
		}

		[Theory]
		[InlineData("rotate_tiles", MainView.RotatingTilesPuzzleScene, typeof(TilesPuzzleConfig))]
		[InlineData("open_box", MainView.LockPickPuzzleScene, typeof(LockPickPuzzleConfig))]
		[InlineData("assemble_photo", MainView.AssemblePuzzleScene, typeof(AssemblePuzzleConfig))]
		[InlineData("stop_clock", MainView.TimingPuzzleScene, typeof(TimingPuzzleConfig))]
		[InlineData("clean_map", MainView.SwipePuzzleScene, typeof(SwipePuzzleConfig))]
		[InlineData("match_prints", MainView.FingerprintsPuzzleScene, typeof(FingerprintsPuzzleConfig))]
		[InlineData("take_prints", MainView.TakeFingerprintsPuzzleScene, typeof(TakeFingerprintsPuzzleConfig))]
		public void APuzzleTaskLoadsItsSceneAndConfigAndCompletesWithItsEnergyBonus(string taskId, MainView scene, Type configType)
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new TaskFlowTests.Views(game);
				var puzzles = new Puzzles(game);
				var task = TaskFlowTests.OpenTask(game, taskId);
				task.Episode.Progress.BadgesEarned = task.Episode.Progress.BadgesSpent + 1;
				var granted = new List<string>();
				game.Get<GrantRewardsSignal>().AddListener((rewards, show) => granted.AddRange(rewards.Select(r => r.Type + "." + r.Value)));

				game.Get<ProcessTaskSignal>().Dispatch(task);

				Assert.True(views.RunUntil(() => { puzzles.Answer(game); return task.Progress.Completed && TaskFlowTests.BackAtMainMenu(game); }, 3000), views.Dump() + " frame " + Time.frameCount);
				Assert.Equal(scene, views.Started[0]);
				Assert.IsType(configType, puzzles.Config);
				Assert.Equal("Energy.20", granted.First());
				Assert.Equal(0, task.Episode.Progress.BadgesToUse);
				Assert.Contains(task.GetType().ToString(), game.Player.ShownPuzzleTutorials);
			}
		}

		[Fact]
		public void APuzzleWithoutItsBundleEndsAtOnceAndAQuitPuzzleStaysOpen()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new TaskFlowTests.Views(game);
				var puzzles = new Puzzles(game);
				var episode = game.Player.CurrentEpisode;
				var lost = episode.CreateAndAddTaskWithItem<SwipePuzzleTask, SwipePuzzle>("lost_map", "lost_map");
				episode.Progress.BadgesEarned = 2;

				game.Get<ProcessTaskSignal>().Dispatch(lost);

				Assert.True(views.RunUntil(() => { puzzles.Answer(game); return lost.Progress.Completed && TaskFlowTests.BackAtMainMenu(game); }), views.Dump());
				Assert.True(puzzles.Started);
				Assert.Null(puzzles.Config);

				// Quitting from the HUD loads the main menu and leaves the task open, its badge unspent.
				puzzles = new Puzzles(game, true);
				var task = TaskFlowTests.Task(game, "open_box");
				game.Get<ProcessTaskSignal>().Dispatch(task);

				Assert.True(views.RunUntil(() => { puzzles.Answer(game); return puzzles.Started && game.CurrentView.View == MainView.MainMenuScene && game.CurrentView.Started; }), views.Dump());
				Assert.False(task.Progress.Completed);
				Assert.Equal(1, episode.Progress.BadgesToUse);
				Assert.True(game.Player.QuitGameplayInCurrentSession);
				Assert.Null(game.Get<GameState>().PuzzleGameModel);
			}
		}

		[Fact]
		public void ADialogueSetsUpWithItsSpeakersAndBackgroundAndKeepsTheChoiceMade()
		{
			var game = new Game();
			try
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new TaskFlowTests.Views(game);
				var task = TaskFlowTests.OpenTask(game, "talk_ben");
				var setups = new List<string>();
				HiddenBaseContext hooked = null;
				string choice = task.DialogueStart.GetOptionFormat(1);

				game.Get<ProcessTaskSignal>().Dispatch(task);

				// The dialogue view plays its lines once set up; the start dialogue's first line asks
				// for a choice, and the player takes the second option.
				Assert.True(views.RunUntil(() =>
				{
					var top = game.Get<UIFlowModel>().MainViewStack.Last();
					if (top.View == MainView.DialogueScene && top.Context != hooked)
					{
						var context = hooked = top.Context;
						context.injectionBinder.GetInstance<SetupDialogueViewSignal>().AddListener((dialogue, characters, background, hoView) =>
						{
							setups.Add(dialogue.Id + ":" + string.Join(",", characters.Where(c => c.Value != null).Select(c => c.Key).OrderBy(c => c)) + ":" + (background.Count > 0));
							if (dialogue == task.DialogueStart)
							{
								context.injectionBinder.GetInstance<AddDialogueChoiceSignal>().Dispatch(choice);
							}
						});
					}
					return task.Progress.Completed && TaskFlowTests.BackAtMainMenu(game);
				}), views.Dump());
				Assert.Equal(new[] { "oberon_part1.talk_ben.dialogue_start:alice,ben:True", "oberon_part1.talk_ben.dialogue_complete:alice,ben:True" }, setups.ToArray());
				Assert.Equal("oberon_part1.talk_ben.dialogue_start.b", choice);

				game = game.Restart();
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				Assert.Contains(choice, game.Player.CurrentEpisode.Progress.ChoicesMade);
			}
			finally
			{
				game.Dispose();
			}
		}

		/// <summary>
		/// Shows the episode's trailer as its button does; true if the cutscene scene started.
		/// The cutscene view closes itself when its movie ends.
		/// </summary>
		private static bool ShowTrailer(Game game, TaskFlowTests.Views views)
		{
			int shown = views.Started.Count(v => v == MainView.Cutscene);
			game.Get<ShowTrailerSignal>().Dispatch();
			Assert.True(views.RunUntil(() => game.CurrentView.View == MainView.MainMenuScene && game.CurrentView.ContextViewGO.activeSelf, 60), views.Dump());
			return views.Started.Count(v => v == MainView.Cutscene) > shown;
		}

		[Fact]
		public void TheTrailerIsShownWhenItsMovieExistsAndSkippedWhenNot()
		{
			using (var game = new Game())
			{
				Assert.True(game.RunUntilStarted(MainView.MainMenuScene));
				var views = new TaskFlowTests.Views(game);

				// The bundled episode's movies are taken as present inside the package.
				Assert.True(ShowTrailer(game, views));
				Assert.Same(game.Player.CurrentEpisode.Trailer, game.Player.CurrentCutscene);

				// A downloaded episode's trailer plays only once its file is in the download folder.
				game.Get<LoadEpisodeSignal>().Dispatch("oberon_part2");
				Assert.True(views.RunUntil(() => game.Player.CurrentEpisode.Id == "oberon_part2" && game.Player.CurrentEpisode.Data != null && game.CurrentView.Started), views.Dump());
				Assert.False(ShowTrailer(game, views));

				var path = game.Get<AAContentManager>().GetCutscenePath("oberon_part2", "oberon_part2.trailer").Replace("file://", string.Empty);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, new byte[0]);
				Assert.True(ShowTrailer(game, views));
				Assert.Equal("oberon_part2.trailer", game.Player.CurrentCutscene.Id);
			}
		}
	}
}
