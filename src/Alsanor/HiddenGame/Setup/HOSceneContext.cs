/*
 * Configures the hidden-object scene. It sets up one shared HOGameModel and mediators for the
 * scene, HUD, hint button, shop menu and tutorial views. It also binds commands for start, finish,
 * item found, hints, pause and missed clicks, plus singleton signals that views and commands
 * share. Whether the scene fades depends on the player's current task dialogues. While the HOItem
 * tutorial step is pending, the normal start binding is replaced and tutorial checks are appended
 * to the start-game and item-found chains.
 */
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Controller.Audio;
using Alsanor.HiddenGame.Controller.HO;
using Alsanor.HiddenGame.Controller.Tutorial;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Service.HiddenObject;
using Alsanor.HiddenGame.Views.GlobalMap;
using Alsanor.HiddenGame.Views.HOScene;
using Alsanor.HiddenGame.Views.Tutorial;
using UnityEngine;
using Alsanor.HiddenGame.Controller.Achievement;
using Alsanor.HiddenGame.Controller.Leaderboard;

namespace Alsanor.HiddenGame.Setup
{
	public class HOSceneContext : HiddenBaseContext
	{
		public HOSceneContext() {}
		public HOSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }
		
		public override MainView MainView { get { return MainView.HOScene; } }
		/// <summary>
		/// Fades in unless the current task has a start dialogue with lines. A null task, a null
		/// DialogueStart or lines reported null or empty all give true, while a DialogueStart
		/// holding one line gives false.
		/// </summary>
		public override bool FadeInOnStart { get { var task = injectionBinder.GetInstance<Player>().CurrentTask; return !(task != null && task.DialogueStart != null && !task.DialogueStart.Lines.IsNullOrEmptyList()); } }
		/// <summary>
		/// Same rule as FadeInOnStart, applied to DialogueComplete for the exit fade.
		/// </summary>
		public override bool FadeOutOnExit { get { var task = injectionBinder.GetInstance<Player>().CurrentTask; return !(task != null && task.DialogueComplete != null && !task.DialogueComplete.Lines.IsNullOrEmptyList()); } }

		protected override void BootstrapCommands()
		{
			// Init runs before the music command; Once() removes the binding after the first
			// StartSignal, and the tutorial path below replaces this binding entirely.
			commandBinder.Bind<StartSignal>().To<HOInitGameCommand>().To<PlayHOMusicCommand>().InSequence().Once();
			commandBinder.Bind<HOStartGameSignal>().To<HOStartGameCommand>();
			commandBinder.Bind<HOFinishGameSignal>().To<HOFinishGameCommand>().To<PlaySceneAchievementCommand>().To<UpdateScoreLeaderboardCommand>().InSequence().Once();

			commandBinder.Bind<HOItemFoundSignal>().To<HOItemFoundCommand>().To<FindHOAchievementCommand>().InSequence();
			commandBinder.Bind<HOHintSignal>().To<HOHintCommand>();
			commandBinder.Bind<HOSuperHintSignal>().To<HOSuperHintCommand>();
			commandBinder.Bind<HOPauseSignal>().To<HOPauseCommand>();
			commandBinder.Bind<HOMissedClickSignal>().To<HOMissedClickCommand>();
			commandBinder.Bind<DoHOItemTutorialSignal>().To<ShowTutorialUICommand>();
		}

		protected override void BootstrapModels()
		{
			// ToSingleton gives every injection in this context the same HOGameModel, so commands
			// and mediators work on one game state.
			injectionBinder.Bind<HOGameModel>().ToSingleton();
		}

		protected override void BootstrapViews()
		{
			mediationBinder.Bind<HOSceneView>().To<HOSceneMediator>();
			mediationBinder.Bind<HOHudView>().To<HOHudMediator>();
			mediationBinder.Bind<HOHintButtonView>().To<HOHintButtonMediator>();
			mediationBinder.Bind<HOShopMenuView>().To<HOShopMenuMediator>();
			mediationBinder.Bind<TutorialView>().To<TutorialMediator>();
		}

		protected override void BootstrapServices()
		{
		}

		protected override void BootstrapSignals()
		{
			// Singleton signal bindings hand every injector the same instance, so a dispatch from
			// one mediator or command reaches listeners added by another.
			injectionBinder.Bind<HOSceneSetupSignal>().ToSingleton();
			injectionBinder.Bind<HOClueFoundSignal>().ToSingleton();
			injectionBinder.Bind<HOSetupClueFoundEffectSignal>().ToSingleton();
			injectionBinder.Bind<HOShowClueFoundPopupSignal>().ToSingleton();
			injectionBinder.Bind<HOSkipClueFoundEffectSignal>().ToSingleton();
			injectionBinder.Bind<HOClueFoundCompletedSignal>().ToSingleton();
			injectionBinder.Bind<HOUpdateItemsSignal>().ToSingleton();
			injectionBinder.Bind<HOShowHintForObjectSignal>().ToSingleton();
			injectionBinder.Bind<HOPauseSignal>().ToSingleton();
			injectionBinder.Bind<PlayItemFoundAnimationSignal>().ToSingleton();
			injectionBinder.Bind<HOReplaceHiddenObjectSignal>().ToSingleton();
			injectionBinder.Bind<PlayRandomRewardFoundAnimationSignal>().ToSingleton();
			injectionBinder.Bind<HOShowShopMenuSignal>().ToSingleton();
			injectionBinder.Bind<HOUpdateHintChargesSignal>().ToSingleton();
		}
		
		protected override void BooststrapTutorialCommands()
		{
			TutorialConfigManager tutorialConfigManager = injectionBinder.GetInstance<TutorialConfigManager>();

			// Open HO start game tutorial
			if (!tutorialConfigManager.AllTutorialStepsCompleted && tutorialConfigManager.CurrentTutorial == TutorialStep.HOItem)
			{
				// Start game after HO context started
				commandBinder.Unbind(commandBinder.GetBinding<StartSignal>());
				// Rebound without Once(), unlike the normal start binding, and with the tutorial
				// init command in place of HOInitGameCommand.
				commandBinder.Bind<StartSignal>().To<TutorialHOInitGameCommand>().To<global::Alsanor.HiddenGame.Controller.Audio.PlayHOMusicCommand>().InSequence();
				
				// Check for HO tutorial
				commandBinder.GetBinding<HOStartGameSignal>()
					.UniqueValues(false)
					.To<CheckHOItemTutorialCommand>()
					.To<CheckHOItemTutorialCommand>()
					.InSequence();
				// Check after HO item tutorial
				commandBinder.GetBinding<HOItemFoundSignal>()
					.To<TriggerHOItemTutorialPerformedCommand>()
					.InSequence();
				// StartSignal now runs tutorial init, then music, then RemoveRewardsCommand.
				// HOStartGameSignal runs HOStartGameCommand followed by CheckHOItemTutorialCommand
				// twice, a repeat that UniqueValues(false) keeps in the binding. HOItemFoundSignal
				// ends with TriggerHOItemTutorialPerformedCommand after the achievement check.
				commandBinder.GetBinding<StartSignal>()
					.To<RemoveRewardsCommand>().InSequence();
			}
		}
	}
}
