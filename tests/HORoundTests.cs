using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Setup;
using Alsanor.HiddenGame.Views.PlayerItemPopup;
using UnityEngine;
using Xunit;

namespace HiddenGame.Tests
{
	/// <summary>
	/// The hidden-object round, entered by TryPlayHOSceneSignal as the scene info's "investigate"
	/// button dispatches it. The HO layout is an engine scene ("{episode}.{scene}" inside the
	/// scene_object bundle) that is not written: the test's scene builder builds it for that name
	/// as its scene file would (a root tagged HO_SCENE_ROOT with a SceneLayoutComponent and one
	/// child per hidden object holding its collider), and the test answers what the views would
	/// answer, one answer a frame.
	/// </summary>
	public class HORoundTests
	{
		/// <summary>
		/// A game at the main menu, its tutorial done and the first task (the clue task of
		/// scene1) completed, so that scene1 is played freely.
		/// </summary>
		private class Round : IDisposable
		{
			public readonly Game Game;
			private readonly Queue<Action> _answers = new Queue<Action>();
			public readonly List<MainView> Started = new List<MainView>();
			public readonly List<HOContainer> Hints = new List<HOContainer>();

			public Round()
			{
				Game = new Game();
				Assert.True(Game.RunUntilStarted(MainView.MainMenuScene));
				Game.Get<TutorialConfigManager>().CompleteAllTutorialSteps();
				Game.Player.CurrentEpisode.Tasks.First(t => t.Id == "find_knife").Progress.Complete();

				Action<string> hostBuilder = EngineHost.SceneBuilder;
				EngineHost.SceneBuilder = name =>
				{
					if (name.StartsWith(Game.Player.CurrentEpisode.Id + ".", StringComparison.Ordinal))
					{
						BuildLayout(name);
					}
					else
					{
						hostBuilder(name);
					}
				};
				Game.Get<ShowSpendItemMenuSignal>().AddListener((item, amount) => _answers.Enqueue(() => Game.Get<SpendItemAnimationCompletedSignal>().Dispatch()));
				Game.Get<SetUIEventStateSignal>().AddListener((go, enabled) =>
				{
					if (!enabled)
					{
						_answers.Enqueue(() => Game.Get<ShowNextMainMenuAnimationSignal>().Dispatch());
					}
				});
				Game.Get<ContextStartedSignal>().AddListener(context => Started.Add(context.MainView));
			}

			public Scene Scene1
			{
				get { return Game.Player.CurrentEpisode.FindAllItems<Scene>().First(s => s.Id == "scene1"); }
			}

			public HOSceneContext HO
			{
				get
				{
					var view = UnityEngine.Object.FindObjectOfType<HOSceneContextView>();
					return view == null ? null : (HOSceneContext)view.context;
				}
			}

			public T Get<T>()
			{
				return HO.injectionBinder.GetInstance<T>();
			}

			public HOGameModel Model
			{
				get { return Get<HOGameModel>(); }
			}

			/// <summary>
			/// The layout scene: eight spots of set 1 and four of set 2, one object each; each
			/// object's child holds its collider. The HO scene's views are answered from here on:
			/// the scene view takes the colliders on setup (the objects not active yet disabled),
			/// the found animation ends a frame later, the hint is recorded.
			/// </summary>
			private void BuildLayout(string sceneName)
			{
				var root = new GameObject(sceneName);
				root.tag = "HO_SCENE_ROOT";
				var layout = root.AddComponent<SceneLayoutComponent>().sceneLayout;
				for (int i = 0; i < 12; i++)
				{
					var ho = new HOContainer { Id = "ho_" + i, ItemLayer = new LayerLayout("item_" + i, 1, 100 * i, 50, 40, 40) };
					layout.Spots.Add(new Spot { Set = i < 8 ? 1 : 2, HOContainers = new List<HOContainer> { ho } });
					var child = new GameObject(ho.Id);
					child.transform.SetParent(root.transform, false);
					var collider = new GameObject("collider");
					collider.transform.SetParent(child.transform, false);
					collider.AddComponent<PolygonCollider2D>();
				}

				Get<HOSceneSetupSignal>().AddListener(() =>
				{
					foreach (Transform child in root.transform)
					{
						var ho = Model.HiddenObjectsToShow.FirstOrDefault(o => o.Id == child.name);
						child.gameObject.SetActive(ho != null);
						if (ho != null)
						{
							ho.Collider = child.GetComponentsInChildren<PolygonCollider2D>(true)[0];
							ho.Collider.enabled = Model.ActiveObjects.Contains(ho);
						}
					}
				});
				Get<PlayItemFoundAnimationSignal>().AddListener(info => _answers.Enqueue(() => Get<HOReplaceHiddenObjectSignal>().Dispatch(info.ho.Id)));
				Get<HOShowHintForObjectSignal>().AddListener(Hints.Add);
			}

			/// <summary>
			/// Runs frames, answering one view a frame, until done.
			/// </summary>
			public bool RunUntil(Func<bool> done, int maxFrames = 10000)
			{
				return Game.RunUntil(() =>
				{
					if (_answers.Count > 0)
					{
						_answers.Dequeue()();
						return false;
					}
					return done();
				}, maxFrames);
			}

			/// <summary>
			/// Enters the round as the scene info's button does and runs until it is being played.
			/// </summary>
			public void Play()
			{
				Game.Get<TryPlayHOSceneSignal>().Dispatch(Scene1);
				Assert.True(RunUntil(() => Game.CurrentView.View == MainView.HOScene && Game.CurrentView.Started && Game.Get<GameState>().HOGameModel != null));
			}

			/// <summary>
			/// Taps an active object, as the scene view does on a hit, and runs until its found
			/// animation has ended.
			/// </summary>
			public HOContainer FindOne()
			{
				var ho = Model.ActiveObjects.First(o => o != null && o.Collider.enabled);
				Get<HOItemFoundSignal>().Dispatch(ho.Id, false);
				Assert.True(RunUntil(() => true));
				return ho;
			}

			public void Dispose()
			{
				Game.Dispose();
			}
		}

		[Fact]
		public void FreePlayRoundSpendsEnergyScoresTheRoundAndReturnsToTheMainMenu()
		{
			using (var round = new Round())
			{
				var player = round.Game.Player;
				var energy = new List<int>();
				round.Game.Get<ModifyPlayerEnergySignal>().AddListener(energy.Add);
				int hints = player.RegularHintCharge;
				int badges = player.CurrentEpisode.Progress.BadgesEarned;
				Scene scene = round.Scene1;
				Assert.True(scene.Progress.Discovered);
				Assert.Null(player.CurrentEpisode.FindOpenTasks<FindClueInSceneTask>().FirstOrDefault(t => t.Item == scene));

				round.Play();
				HOGameModel model = round.Model;
				Assert.Same(model, round.Game.Get<GameState>().HOGameModel);
				// The scene's cost is spent (the energy recharge may add to it meanwhile).
				Assert.Equal(new[] { -HOConstants.PLAY_SCENE_ENERGY_COST }, energy.Where(e => e < 0));
				Assert.NotNull(scene.Episode.GetSceneBackground(scene.CompleteId));
				// Mastery 0 of a scene of at most 4: 6 objects drawn from the 8 spots of set 1.
				Assert.Equal(6, model.HiddenObjectsToFind.Count);
				Assert.Equal(6, model.HiddenObjectsToFind.Distinct().Count());
				Assert.All(model.HiddenObjectsToFind, ho => Assert.True(int.Parse(ho.Id.Substring(3)) < 8));
				Assert.Equal(model.HiddenObjectsToFind.Take(4), model.ActiveObjects);

				round.Get<HOMissedClickSignal>().Dispatch();
				round.Get<HOMissedClickSignal>().Dispatch();
				round.Get<HOHintSignal>().Dispatch();
				Assert.Equal(hints - 1, player.RegularHintCharge);
				Assert.Contains(round.Hints.Single(), model.ActiveObjects);

				// Three quick finds raise the multiplier to 4; it falls back to 1 while the player
				// searches for 40 seconds; three more finds score 2, 3 and 4 times 10000 again.
				for (int i = 0; i < 3; i++)
				{
					round.FindOne();
				}
				Assert.Equal(4, model.ScoreMultiplier);
				Assert.Equal(90000, model.BaseScore);
				Assert.True(round.RunUntil(() => model.ElapsedTimeInSeconds >= 40f, 500));
				Assert.Equal(1, model.ScoreMultiplier);
				for (int i = 0; i < 3; i++)
				{
					round.FindOne();
				}
				Assert.True(model.AllObjectsFound);
				Assert.True(round.RunUntil(() => round.Started.Contains(MainView.EndRoundScene)));

				// Finished: 180000 for the objects, 60000/40 s rounded to hundreds for the time,
				// 1000 less 2 misses of 100 for the accuracy.
				Assert.Equal(180000, model.BaseScore);
				Assert.Equal(1500, model.TimeScore);
				Assert.Equal(800, model.AccuracyScore);
				Assert.Equal(182300, model.LastPlayScore);
				Assert.True(model.IsHighScore);
				Assert.Equal(182300, scene.Progress.Highscore);
				// The total stops just past the third requirement (5000) under the mastery lock 4,
				// so the mastery rises from 0 to 3: 3 badges.
				Assert.Equal(5001, scene.Progress.TotalScore);
				Assert.Equal(3, scene.Progress.Mastery);
				Assert.True(model.MasteryProgressIncreased);
				Assert.Equal(3, model.Rewards.Single(r => r.Type == PlayerItem.Badge).Value);
				Assert.Equal(badges + 3, player.CurrentEpisode.Progress.BadgesEarned);
				Assert.Equal(1, player.TotalScenesPlayed);

				// The end round screen's continue button, then back to the main menu.
				round.Game.Get<CloseCurrentMainViewSignal>().Dispatch();
				Assert.True(round.RunUntil(() => round.Started.Contains(MainView.MainMenuScene)));
				var storage = round.Game.Get<IStorageService>();
				Assert.True(round.RunUntil(() => storage.LoadEpisodeProgress("oberon_part1").SceneProgress.First(p => p.Id == "scene1").Highscore == 182300));
			}
		}

		[Fact]
		public void PauseStopsTheClockAndTheTapsAndARoundEndedWhilePausedIsScoredOnResume()
		{
			using (var round = new Round())
			{
				round.Play();
				HOGameModel model = round.Model;
				var pause = round.Get<HOPauseSignal>();

				pause.Dispatch(true);
				float elapsed = model.ElapsedTimeInSeconds;
				round.RunUntil(() => false, 20);
				Assert.Equal(elapsed, model.ElapsedTimeInSeconds);
				Assert.All(model.ActiveObjects, ho => Assert.False(ho.Collider.enabled));
				pause.Dispatch(false);
				Assert.All(model.ActiveObjects, ho => Assert.True(ho.Collider.enabled));

				for (int i = 0; i < 5; i++)
				{
					round.FindOne();
				}
				// The last object is tapped and the game paused before its found animation ends.
				var last = model.ActiveObjects.Single(ho => ho != null);
				round.Get<HOItemFoundSignal>().Dispatch(last.Id, false);
				pause.Dispatch(true);
				round.RunUntil(() => false, 20);
				Assert.True(model.AllObjectsFound);
				Assert.DoesNotContain(MainView.EndRoundScene, round.Started);

				pause.Dispatch(false);
				Assert.True(round.RunUntil(() => round.Started.Contains(MainView.EndRoundScene)));
				Assert.Equal(5000, model.TimeScore);
				Assert.Equal(model.LastPlayScore, round.Scene1.Progress.Highscore);
				Assert.Equal(1, round.Game.Player.TotalScenesPlayed);
			}
		}

		[Fact]
		public void SuperHintSpendsACharge_FindsThreeObjectsInTurnAndCanEndTheRound()
		{
			using (var round = new Round())
			{
				int charges = round.Game.Player.SuperHintCharge;
				round.Play();
				HOGameModel model = round.Model;
				for (int i = 0; i < 3; i++)
				{
					round.FindOne();
				}

				round.Get<HOSuperHintSignal>().Dispatch();
				Assert.True(model.Paused);
				Assert.Equal(charges - 1, round.Game.Player.SuperHintCharge);
				// Paused, a second press does nothing.
				round.Get<HOSuperHintSignal>().Dispatch();
				Assert.Equal(charges - 1, round.Game.Player.SuperHintCharge);

				Assert.True(round.RunUntil(() => round.Started.Contains(MainView.EndRoundScene)));
				Assert.True(model.AllObjectsFound);
				Assert.False(model.Paused);
				Assert.Equal(1, round.Game.Player.TotalScenesPlayed);
			}
		}
	}
}
