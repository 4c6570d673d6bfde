/*
 * Sets up the root context that every scene's context is built on. Services, shared models, config
 * holders and signals are bound cross-context, so every later scene's binder resolves the same
 * instances, and the root's command bindings decide what those signals run. Long command sequences
 * are built from reusable step groups (LoadEpisode, PlayHOScene, DialogueIn, DialogueOut,
 * CompleteChallenge, Outro, MainMenuAnimations) through the Then extension, which hands the
 * binding to a function that appends its steps. Each task's do-signal is bound once under its own
 * type and again as TryDoTaskSignal under the name of each task type, so a task's type picks its
 * sequence. ApplicationLifecycle, added to the root's GameObject, turns Unity's pause callback
 * into the paused and awake signals.
 */
using System;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Controller.Achievement;
using Alsanor.HiddenGame.Controller.Audio;
using Alsanor.HiddenGame.Controller.CDNService;
using Alsanor.HiddenGame.Controller.Challenges;
using Alsanor.HiddenGame.Controller.Common;
using Alsanor.HiddenGame.Controller.Cutscenes;
using Alsanor.HiddenGame.Controller.Dialogues;
using Alsanor.HiddenGame.Controller.EpisodeGate;
using Alsanor.HiddenGame.Controller.GameFlow;
using Alsanor.HiddenGame.Controller.GatherYourThoughts;
using Alsanor.HiddenGame.Controller.HO;
using Alsanor.HiddenGame.Controller.HO.EndRound;
using Alsanor.HiddenGame.Controller.HiddenDebug;
using Alsanor.HiddenGame.Controller.ItemShop;
using Alsanor.HiddenGame.Controller.MainMenu;
using Alsanor.HiddenGame.Controller.Notifications;
using Alsanor.HiddenGame.Controller.PlayerItemPopup;
using Alsanor.HiddenGame.Controller.Puzzles;
using Alsanor.HiddenGame.Controller.StartScene;
using Alsanor.HiddenGame.Controller.Task;
using Alsanor.HiddenGame.Controller.Tutorial;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.UI;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.CDNService;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.Common;
using Alsanor.Services;
using strange.extensions.command.api;
using UnityEngine;

namespace Alsanor.HiddenGame.Setup
{
	/// <summary>
	/// The start scene's context and the first context of the game: it binds, across contexts,
	/// the models, services, config holders and signals that every scene shares, the start-up
	/// sequence on StartSignal, the episode load and every flow that runs above the scenes.
	/// </summary>
	public class HiddenRootContext : HiddenBaseContext
	{
		public HiddenRootContext() {}
		/// <summary>
		/// Forwards the view and the auto-startup flag to MVCSContext; the parameterless
		/// constructor leaves all set-up to the base.
		/// </summary>
		public HiddenRootContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		/// <summary>
		/// None: the root stays below every scene, so loading the first scene closes nothing.
		/// </summary>
		public override MainView MainView { get { return MainView.None; } }
		/// <summary>
		/// The root asks for no fade, either when it starts or when it exits.
		/// </summary>
		public override bool FadeInOnStart { get { return false; } }
		public override bool FadeOutOnExit { get { return false; } }

		/// <summary>
		/// Runs after BootstrapSignals in the base mapBindings order. Bindings made with
		/// ToSingleton are created only when first injected, but the components added below are
		/// created right away by AddComponent.
		/// </summary>
		protected override void BootstrapServices()
		{
			// The storage service needs SBS set up for the build's environment first.
			SBS.Init(SbsConstants.SBS_ENVIRONMENT_ID);
			injectionBinder.Bind<IStorageService>().To<SbsStorageService>().ToSingleton().CrossContext();
			injectionBinder.Bind<ILoaderService>().To<LoaderService>().ToSingleton().CrossContext();
			injectionBinder.Bind<IConfigService>().To<ConfigService>().ToSingleton().CrossContext();
			injectionBinder.Bind<IEpisodeManager>().To<EpisodeManager>().ToSingleton().CrossContext();
			injectionBinder.Bind<IPaymentService>().To<PaymentService>().ToSingleton().CrossContext();
			// Injected on first use, after the settings are bound.
			injectionBinder.Bind<AAContentManager>().ToValue(new AAContentManager(SbsConstants.SBS_ENVIRONMENT_ID, AssetFormats.LaterFormat.ToString())).CrossContext();

			// The MonoBehaviour services live on the root's view, which outlives every scene.
			GameObject.DontDestroyOnLoad(ContextViewGO);
			// Each of these components is added now, so it already sits on the root GameObject
			// when the start sequence first injects it, and the DontDestroyOnLoad call above keeps
			// it alive across scene loads.
			BindComponent<ITickService, TickService>();
			BindComponent<ITimeService, TimeService>();
			BindComponent<ITrackingService, TrackingService>();
			BindComponent<IMemoryManager, MemoryManager>();
			BindComponent<ISbsCoreService, SbsCoreService>();
			// Context must be set here because ApplicationLifecycle reaches the signals only
			// through this context's binder when the application pauses or resumes.
			ContextViewGO.AddComponent<ApplicationLifecycle>().Context = this;
		}

		/// <summary>
		/// Adds a TComponent to the root's GameObject and binds that same instance as TService for
		/// every context. The constraint makes TComponent both a MonoBehaviour and a TService, so
		/// the compiler checks that the value fits the service type.
		/// </summary>
		private void BindComponent<TService, TComponent>() where TComponent : MonoBehaviour, TService
		{
			injectionBinder.Bind<TService>().ToValue(ContextViewGO.AddComponent<TComponent>()).CrossContext();
		}

		/// <summary>
		/// Runs after services. Every scene's Launch in the base context asks its own binder for
		/// UIFlowModel; it finds this cross-context binding, which is why UIFlowModel is bound here
		/// in the root.
		/// </summary>
		protected override void BootstrapModels()
		{
			injectionBinder.Bind<GameState>().ToSingleton().CrossContext();
			injectionBinder.Bind<UIFlowModel>().ToSingleton().CrossContext();

			// The config holders, resolved by their type when configs are refreshed.
			injectionBinder.Bind<TimerPriceConfigManager>().ToSingleton().CrossContext();
			injectionBinder.Bind<EpisodeGateConfigManager>().ToSingleton().CrossContext();
			injectionBinder.Bind<ChallengeConfigManager>().ToSingleton().CrossContext();
			injectionBinder.Bind<GenericConfigurationManager>().ToSingleton().CrossContext();
			injectionBinder.Bind<EpisodeMasteryConfigManager>().ToSingleton().CrossContext();
			injectionBinder.Bind<HOBonusSettingsManager>().ToSingleton().CrossContext();
			injectionBinder.Bind<TutorialConfigManager>().ToSingleton().CrossContext();
		}

		/// <summary>
		/// Runs first in mapBindings, so these signals exist before any service, model or command
		/// binding refers to them. The StartSignal and ExitSignal that the base binds are not
		/// listed here and stay local to each context.
		/// </summary>
		protected override void BootstrapSignals()
		{
			// Flow and loading
			CrossContextSignal<ContextStartedSignal>();
			CrossContextSignal<ContextExitedSignal>();
			CrossContextSignal<ShowLoadingMenuSignal>();
			CrossContextSignal<LoadingFadeinCompletedSignal>();
			CrossContextSignal<LoadingFadeoutCompletedSignal>();
			CrossContextSignal<SetUIEventStateSignal>();
			CrossContextSignal<ShowGenericPopupSignal>();
			CrossContextSignal<ShowDownloadProgressSignal>();
			CrossContextSignal<ShowReachabilityPopupSignal>();
			CrossContextSignal<ShowSpendItemMenuSignal>();
			CrossContextSignal<SpendItemAnimationCompletedSignal>();
			CrossContextSignal<ExceptionCaughtSignal>();
			CrossContextSignal<TriggerSequenceFinishedSignal>();
			CrossContextSignal<EnableEpisodeGateButtonsSignal>();
			// Scene and root handshakes
			CrossContextSignal<DialogueCompletedSignal>();
			CrossContextSignal<HOStartGameSignal>();
			CrossContextSignal<HOEndGameSignal>();
			CrossContextSignal<HOQuitSignal>();
			CrossContextSignal<ReplayHOSceneSignal>();
			CrossContextSignal<StartPuzzleSignal>();
			CrossContextSignal<EndPuzzleSignal>();
			CrossContextSignal<QuitPuzzleSignal>();
			CrossContextSignal<ShowPuzzleTutorialSignal>();
			CrossContextSignal<PuzzleTutorialCompletedSignal>();
			CrossContextSignal<StartPuzzleMusicSignal>();
			CrossContextSignal<TrackFunnelSignal>();
			CrossContextSignal<PlaySFXSignal>();
			CrossContextSignal<PlayJingleSignal>();
			CrossContextSignal<GrantRewardsSignal>();
			CrossContextSignal<SaveEpisodeProgressSignal>();
			CrossContextSignal<GatherYourThoughtsStartGameSignal>();
			CrossContextSignal<GatherYourThoughtsEndGameSignal>();
			CrossContextSignal<SetupItemShopSignal>();
			CrossContextSignal<SetupPlayerItemPopupViewSignal>();
			CrossContextSignal<SetFreeGiftSceneSignal>();
			CrossContextSignal<ShowTutorialStepSignal>();
			CrossContextSignal<TutorialStepPerformedSignal>();
			// Model updates
			CrossContextSignal<PlayerUpdatedSignal>();
			CrossContextSignal<EpisodeProgressUpdatedSignal>();
			CrossContextSignal<GameSettingsUpdatedSignal>();
			CrossContextSignal<BuyItemsSuccessSignal>();
			CrossContextSignal<TransactionSucceededSignal>();
			CrossContextSignal<TransactionFailedSignal>();
			CrossContextSignal<TransactionDeferredSignal>();
			CrossContextSignal<TransactionCancelledSignal>();
			CrossContextSignal<StoreProductsLoadedSignal>();
			CrossContextSignal<LoadStoreProductsFailedSignal>();
			CrossContextSignal<HidePlayerItemPopupSignal>();
			CrossContextSignal<PlayerItemPopupCompletedSignal>();
			CrossContextSignal<PlayerItemPoupSkippedSignal>();
			// Main menu
			CrossContextSignal<ShowMainMenuSignal>();
			CrossContextSignal<MainMenuMediatorResetSignal>();
			CrossContextSignal<MainMenuSubviewShownSignal>();
			CrossContextSignal<ShowNextMainMenuAnimationSignal>();
			CrossContextSignal<ShowSceneDiscoveredSignal>();
			CrossContextSignal<ShowSceneProgressAtSceneButtonSignal>();
			CrossContextSignal<ShowSceneStatusChangeAtSceneButtonsSignal>();
			CrossContextSignal<ShowBadgeEarnedAnimationSignal>();
			CrossContextSignal<ShowNewTasksInJournalSignal>();
			CrossContextSignal<ShowJournalSignal>();
			CrossContextSignal<ShowEpisodeMapSignal>();
			CrossContextSignal<MoveBottomBarSignal>();
			CrossContextSignal<SetBadgesSignal>();
			CrossContextSignal<DisableInputSignal>();
			CrossContextSignal<ShowAllScenesSignal>();
			CrossContextSignal<ShowAvailableBadgesSignal>();
			CrossContextSignal<CanDoTryDoSignal>();
			CrossContextSignal<ShowSceneInfoSignal>();
			CrossContextSignal<ShowSettingsMenuSignal>();
			CrossContextSignal<ShowAchievementsSignal>();
			CrossContextSignal<ShowSupportViewSignal>();
			// Dispatched by the scenes' views, mediators and commands, run by the root's commands
			CrossContextSignal<LoadMainViewSignal>();
			CrossContextSignal<CloseCurrentMainViewSignal>();
			CrossContextSignal<CloseMainViewSignal>();
			CrossContextSignal<LoadMainMenuSceneSignal>();
			CrossContextSignal<LoadGlobalMapSceneSignal>();
			CrossContextSignal<LoadEpisodeSignal>();
			CrossContextSignal<LoadEpisodeGateAfterEpisodeSignal>();
			CrossContextSignal<ShowEpisodeGateSignal>();
			CrossContextSignal<ShowTrailerSignal>();
			CrossContextSignal<TryUnlockNextEpisodeSignal>();
			CrossContextSignal<TryPreorderNextEpisodeSignal>();
			CrossContextSignal<AwakeFromBackgroundSignal>();
			CrossContextSignal<CheckAndResumeConcludingTaskSequenceSignal>();
			CrossContextSignal<CheckToShowJournalSignal>();
			CrossContextSignal<ProcessTaskSignal>();
			CrossContextSignal<TryPlayHOSceneSignal>();
			CrossContextSignal<SaveCurrentPlayerSignal>();
			CrossContextSignal<SaveSettingsSignal>();
			CrossContextSignal<SetLanguageSignal>();
			CrossContextSignal<ToggleMusicSignal>();
			CrossContextSignal<ToggleSFXJingleSignal>();
			CrossContextSignal<ToggleAllowMobileDownloadsSignal>();
			CrossContextSignal<InitSupportViewSignal>();
			CrossContextSignal<ShowItemShopSignal>();
			CrossContextSignal<BuyItemsSignal>();
			CrossContextSignal<ReinitializeStoreSignal>();
			CrossContextSignal<ShowPlayerItemPopupSignal>();
			CrossContextSignal<PlaySFXLoopSignal>();
			CrossContextSignal<FadeGameAudioSignal>();
			CrossContextSignal<TryTriggerRatingFlowSignal>();
			CrossContextSignal<ToggleDebugMenuSignal>();
			CrossContextSignal<DebugUnlockTaskSignal>();
			CrossContextSignal<DisableTutorialSignal>();
			CrossContextSignal<ResetEpisodeProgressSignal>();
			CrossContextSignal<ResetPlayerSignal>();
		}

		/// <summary>
		/// One instance of the signal for every context, so dispatches reach listeners and command
		/// bindings in any scene.
		/// </summary>
		private void CrossContextSignal<TSignal>()
		{
			injectionBinder.Bind<TSignal>().ToSingleton().CrossContext();
		}

		/// <summary>
		/// The base mapBindings fetches this StartSignal binding later through
		/// GetOrCreateCommandBinding and adds TriggerContextStartedCommand to it, so in the root
		/// that command runs last, after StartSceneStartCommand. Once lets the start-up sequence
		/// fire for a single dispatch only.
		/// </summary>
		protected override void BootstrapCommands()
		{
			// Start-up: settings before the forced-update check, which only applies while no
			// player is bound; configs after player and settings, which the holders inject.
			commandBinder.Bind<StartSignal>()
				.To<InitGameSettingsCommand>()
				.To<StopSequenceIfForceUpdateAvailableCommand>()
				.To<InitPlayerCommand>()
				.To<RefreshConfigsCommand>()
				.To<AssignInjectionsToServicesCommand>()
				.To<InitGlobalProgressCommand>()
				.To<AddMissingCrashMarkerCommand>()
				.To<UpdateSessionDataForRatingFilterCommand>()
				.To<CheckForCheatersCommand>()
				.To<InitCheckEnergyRechargeCommand>()
				.To<ReinitializeStoreCommand>()
				.To<InitAchievementsCommand>()
				.To<ClearAllNotificationsCommand>()
				.To<StartSceneStartCommand>()
				.InSequence().Once();
			// Makes the forced-update check available on demand. The start sequence has its own
			// step for this, StopSequenceIfForceUpdateAvailableCommand.
			commandBinder.Bind<ShowForceUpdateSignal>().To<CheckForForceUpdateCommand>();

			// Episodes
			commandBinder.Bind<LoadEpisodeSignal>()
				.Then(LoadEpisode)
				.To<TriggerShowMainMenuCommand>()
				.To<DownloadNextEpisodeCommand>()
				.InSequence();
			// Runs the same LoadEpisode steps as LoadEpisodeSignal but stops after them. There is
			// no main menu trigger and no download of the next episode.
			commandBinder.Bind<LoadEpisodeForTestingSignal>().Then(LoadEpisode).InSequence();
			// The episode is downloaded, made current and given its audio before
			// LoadEpisodeGateSceneCommand runs. Because the binding is in sequence, each step
			// waits for the one before it.
			commandBinder.Bind<LoadEpisodeGateAfterEpisodeSignal>()
				.To<DownloadEpisodeCommand>()
				.To<SetCurrentEpisodeCommand>()
				.To<InitAudioCommand>()
				.To<LoadEpisodeGateSceneCommand>()
				.InSequence();
			// SetCurrentEpisodeCommand is also a step in the load, gate and reset sequences; this
			// signal runs it alone.
			commandBinder.Bind<SetCurrentEpisodeSignal>().To<SetCurrentEpisodeCommand>();
			commandBinder.Bind<SetLanguageSignal>().To<SetLanguageCommand>();
			// After the player reset, global progress is rebuilt with the same command the start
			// sequence uses. The current episode and its audio are then set again before the menu
			// is shown.
			commandBinder.Bind<ResetPlayerSignal>()
				.To<ResetPlayerCommand>()
				.To<InitGlobalProgressCommand>()
				.To<SetCurrentEpisodeCommand>()
				.To<InitAudioCommand>()
				.To<TriggerShowMainMenuCommand>()
				.InSequence();
			// Unlike the player reset, this sequence neither rebuilds global progress nor
			// reinitialises audio; it only resets the episode and makes it current again.
			commandBinder.Bind<ResetEpisodeProgressSignal>()
				.To<ResetEpisodeProgressCommand>()
				.To<SetCurrentEpisodeCommand>()
				.To<TriggerShowMainMenuCommand>()
				.InSequence();
			// AddPostStoryTasksCommand runs inside this sequence. AddPostStoryTasksSignal, bound
			// next, runs a different command on its own, the WithInjectedEpisode variant.
			commandBinder.Bind<FinishEpisodeSignal>()
				.To<FinishEpisodeCommand>()
				.To<FinishEpisodeAchievementCommand>()
				.To<AddPostStoryTasksCommand>()
				.To<TriggerShowMainMenuCommand>()
				.Then(MainMenuAnimations).InSequence();
			commandBinder.Bind<AddPostStoryTasksSignal>().To<AddPostStoryTasksWithInjectedEpisodeCommand>();

			// Scenes and views
			commandBinder.Bind<LoadMainMenuSceneSignal>().To<LoadMainMenuSceneCommand>();
			commandBinder.Bind<LoadGlobalMapSceneSignal>().To<LoadGlobalMapSceneCommand>();
			commandBinder.Bind<ShowEpisodeGateSignal>().To<ShowEpisodeGateCommand>();
			commandBinder.Bind<ShowTrailerSignal>().To<ShowTrailerCommand>();
			commandBinder.Bind<LoadMainViewSignal>().To<LoadMainViewCommand>();
			commandBinder.Bind<CloseCurrentMainViewSignal>().To<CloseCurrentMainViewCommand>();
			commandBinder.Bind<CloseMainViewSignal>().To<CloseMainViewCommand>();
			commandBinder.Bind<SetUIEventStateSignal>().To<SetUIEventStateCommand>();
			// Ends in MainMenuAnimations, as FinishEpisodeSignal does, so resuming a concluding
			// sequence runs the same menu animations and tutorial checks.
			commandBinder.Bind<CheckAndResumeConcludingTaskSequenceSignal>()
				.To<CheckAndResumeConcludingTaskSequenceCommand>()
				.Then(MainMenuAnimations).InSequence();
			commandBinder.Bind<CheckToShowJournalSignal>().To<CheckToShowJournalCommand>();
			// RefreshConfigsCommand is also a start-up step; this signal lets it run again later.
			commandBinder.Bind<RefreshConfigsSignal>().To<RefreshConfigsCommand>();
			commandBinder.Bind<ProcessSbsCommandsSignal>().To<ProcessSbsCommandsCommand>();

			// Player, progress and settings
			commandBinder.Bind<GrantRewardsSignal>().To<GrantRewardsCommand>();
			commandBinder.Bind<GrantSceneAccessesSignal>().To<GrantSceneAccessesCommand>();
			commandBinder.Bind<SaveCurrentPlayerSignal>().To<SaveCurrentPlayerCommand>();
			commandBinder.Bind<SaveEpisodeProgressSignal>().To<SaveEpisodeProgressSignalCommand>();
			commandBinder.Bind<SaveSettingsSignal>().To<SaveSettingsCommand>();
			commandBinder.Bind<ModifyPlayerEnergySignal>().To<ModifyPlayerEnergyCommand>();
			commandBinder.Bind<InitCheckEnergyRechargeSignal>().To<InitCheckEnergyRechargeCommand>();
			commandBinder.Bind<TrackFunnelSignal>().To<TrackFunnelCommand>();
			commandBinder.Bind<ToggleMusicSignal>().To<ToggleMusicCommand>();
			commandBinder.Bind<ToggleSFXJingleSignal>().To<ToggleSFXJingleCommand>();
			commandBinder.Bind<ToggleAllowMobileDownloadsSignal>().To<ToggleAllowMobileDownloadsCommand>();
			commandBinder.Bind<ToggleDebugMenuSignal>().To<ToggleDebugMenuCommand>();
			commandBinder.Bind<DisableTutorialSignal>().To<DisableTutorialCommand>();
			commandBinder.Bind<InitSupportViewSignal>().To<InitSupportViewCommand>();

			// Shop and purchases
			commandBinder.Bind<BuyItemsSignal>().To<BuyItemsCommand>();
			commandBinder.Bind<PurchaseSignal>().To<PurchaseCommand>();
			commandBinder.Bind<ReinitializeStoreSignal>().To<ReinitializeStoreCommand>();
			commandBinder.Bind<ShowOutOfItemSignal>().To<ShowOutOfItemCommand>();
			commandBinder.Bind<ShowPlayerItemPopupSignal>().To<ShowPlayerItemPopupCommand>();
			// IAPWarning runs before ShowItemShopCommand in sequence, so the shop command starts
			// only once that step has finished.
			commandBinder.Bind<ShowItemShopSignal>().To<IAPWarning>().To<ShowItemShopCommand>().InSequence();
			commandBinder.Bind<TryUnlockNextEpisodeSignal>().To<TryUnlockNextEpisodeCommand>();
			commandBinder.Bind<TryPreorderNextEpisodeSignal>().To<TryPreorderNextEpisodeCommand>();

			// Audio
			commandBinder.Bind<PlaySFXSignal>().To<PlaySFXCommand>();
			commandBinder.Bind<PlaySFXLoopSignal>().To<PlaySFXLoopCommand>();
			commandBinder.Bind<PlayJingleSignal>().To<PlayJingleCommand>();
			commandBinder.Bind<StopAudioPlayListSignal>().To<StopAudioPlaylistCommand>();
			commandBinder.Bind<FadeGameAudioSignal>().To<FadeGameAudioCommand>();
			commandBinder.Bind<FadeGameAudioImmediateSignal>().To<FadeGameAudioImmediateCommand>();
			commandBinder.Bind<PlayEpisodeMapMusicSignal>().To<PlayEpisodeMapMusicCommand>();
			commandBinder.Bind<StartPuzzleMusicSignal>().To<PlayPuzzleSceneMusicCommand>();

			// Rating, debug menu, tutorial
			commandBinder.Bind<TryTriggerRatingFlowSignal>().To<TryTriggerRatingFlowCommand>();
			// Unlocks a task from the debug menu, checks for a newly discovered scene, and then
			// resets the main menu mediator, in that order.
			commandBinder.Bind<DebugUnlockTaskSignal>()
				.To<DebugUnlockTaskCommand>()
				.To<DebugCheckRecentlyDiscoveredSceneCommand>()
				.To<TriggerMainMenuMediatorResetCommand>()
				.InSequence();
			// Five tutorial signals, this one and the four below, all run the same
			// ShowTutorialUICommand.
			commandBinder.Bind<DoBadgeTaskTutorialSignal>().To<ShowTutorialUICommand>();
			commandBinder.Bind<DoTimerTaskStartTutorialSignal>().To<ShowTutorialUICommand>();
			commandBinder.Bind<DoTimerTaskSkipTutorialSignal>().To<ShowTutorialUICommand>();
			commandBinder.Bind<DoGameLoopTutorialSignal>().To<ShowTutorialUICommand>();
			commandBinder.Bind<DoTaskCompleteTutorialSignal>().To<ShowTutorialUICommand>();

			// The application going to the background and coming back
			commandBinder.Bind<ApplicationPausedSignal>()
				.To<PersistSessionEndCommand>()
				.To<ScheduleEnergyFullNotificationCommand>()
				.To<ScheduleTimerTaskNotificationCommand>()
				.To<ScheduleNextEpisodeNotificationCommand>()
				.To<ScheduleRetentionNotificationCommand>();
			// Neither this binding nor the paused binding above uses InSequence, so their commands
			// do not wait on one another the way the sequences here do.
			commandBinder.Bind<AwakeFromBackgroundSignal>()
				.To<ClearAllNotificationsCommand>()
				.To<FetchConfigsCommand>();

			// A hidden-object round played from the main menu
			commandBinder.Bind<TryPlayHOSceneSignal>()
				.To<TryPlayHOSceneCommand>()
				.To<TriggerCanDoTryDoAndPlaySpendItemAnimationCommand>()
				.To<LoadHOSceneCommand>()
				.To<HOPlayGameCommand>()
				.To<HOShowEndRoundCommand>()
				.To<TriggerShowMainMenuCommand>()
				.Then(MainMenuAnimations).InSequence();

			// The TryPlayHOSceneSignal chain above replays a round from the main menu. Task-driven
			// rounds are bound in BindTasks; they use the same LoadHOScene and HOPlayGame steps,
			// with dialogues around them.
			BindTasks();
		}

		/// <summary>
		/// ProcessTaskCommand asks for the TryDoTaskSignal named by the task's type; each of those
		/// signals runs its task's sequence.
		/// </summary>
		private void BindTasks()
		{
			// ProcessTaskCommand resolves the named TryDoTaskSignal instances that BindTask
			// registers below.
			commandBinder.Bind<ProcessTaskSignal>().To<ProcessTaskCommand>();

			// BindTask must come before the command binding for its signal, because it binds that
			// signal as a singleton and creates the instance that the command binding then fires
			// on.
			BindTask<TryDoFindClueInSceneTaskSignal>(typeof(FindClueInSceneTask));
			// UniqueValues(false) keeps command types that appear more than once in one chain.
			// PlayHOScene alone adds ShowTaskCutsceneCommand four times and
			// AdvanceTaskStateCommand three times, and the default unique-value rule would drop
			// the repeats.
			commandBinder.Bind<TryDoFindClueInSceneTaskSignal>().UniqueValues(false)
				.To<TryDoFindClueInSceneTaskCommand>()
				.Then(PlayHOScene)
				.To<CompleteFindClueInSceneTaskCommand>()
				.To<CheckTaskCompletedTutorialCommand>()
				.Then(Outro).InSequence();

			// Same opening as the clue task, but it ends with the CompleteChallenge group instead
			// of CompleteFindClueInSceneTaskCommand and the task-completed tutorial check.
			BindTask<TryDoFindFilePartInSceneTaskSignal>(typeof(FindFilePartInSceneTask));
			commandBinder.Bind<TryDoFindFilePartInSceneTaskSignal>().UniqueValues(false)
				.To<TryDoFindFilePartInSceneTaskCommand>()
				.Then(PlayHOScene)
				.Then(CompleteChallenge)
				.Then(Outro).InSequence();
			// Bound under MasterSceneTask's type and shares the file-part chain except for its
			// first command.
			BindTask<TryDoMasterEpisodeTaskSignal>(typeof(MasterSceneTask));
			commandBinder.Bind<TryDoMasterEpisodeTaskSignal>().UniqueValues(false)
				.To<TryDoMasterEpisodeTaskCommand>()
				.Then(PlayHOScene)
				.Then(CompleteChallenge)
				.Then(Outro).InSequence();

			// Each of the seven puzzle kinds gets its own do-signal and its own Do command as the
			// third step; the rest of the chain is the same for all.
			BindPuzzleTask<TryDoRotatingTilesPuzzleTaskSignal, DoRotatingTilesPuzzleTaskCommand>(typeof(RotatingTilesPuzzleTask));
			BindPuzzleTask<TryDoLockPickPuzzleTaskSignal, DoLockPickPuzzleTaskCommand>(typeof(LockPickPuzzleTask));
			BindPuzzleTask<TryDoAssemblePuzzleSignal, DoAssemblePuzzleTaskCommand>(typeof(AssemblePuzzleTask));
			BindPuzzleTask<TryDoTimingPuzzleTaskSignal, DoTimingPuzzleTaskCommand>(typeof(TimingPuzzleTask));
			BindPuzzleTask<TryDoSwipePuzzleTaskSignal, DoSwipePuzzleTaskCommand>(typeof(SwipePuzzleTask));
			BindPuzzleTask<TryDoFingerprintsPuzzleTaskSignal, DoFingerprintsPuzzleTaskCommand>(typeof(FingerprintsPuzzleTask));
			BindPuzzleTask<TryDoTakeFingerprintsPuzzleTaskSignal, DoTakeFingerprintsPuzzleTaskCommand>(typeof(TakeFingerprintsPuzzleTask));

			// Talking to a character uses the light chain, with no scene of its own.
			BindTask<TryDoTalkToCharacterClueTaskSignal>(typeof(TalkToCharacterTask));
			BindLightTask<TryDoTalkToCharacterClueTaskSignal>();
			// A single signal instance is registered under two task types, so examine-clue and
			// cinematic tasks both run the light chain below.
			BindTask<TryDoBadgeCostingSignal>(typeof(ExamineClueTask), typeof(CinematicTask));
			BindLightTask<TryDoBadgeCostingSignal>();

			// The timer clue's do-signal, like TryDoTimerTaskSignal and TryDoTimerGateTaskSignal,
			// only runs TryDoTimerTaskCommand. Starting and completing the timer go through the
			// separate start and complete signals below.
			BindTask<TryDoTimerClueTaskSignal>(typeof(TimerClueTask));
			commandBinder.Bind<TryDoTimerClueTaskSignal>().To<TryDoTimerTaskCommand>();
			commandBinder.Bind<TryDoTimerTaskSignal>().To<TryDoTimerTaskCommand>();
			commandBinder.Bind<TryDoTimerGateTaskSignal>().To<TryDoTimerTaskCommand>();
			// Starting a timer completes its start tutorial and saves episode progress before the
			// notifications popup may show.
			commandBinder.Bind<TryDoTimerTaskStartSignal>()
				.To<TryDoTimerTaskStartCommand>()
				.To<TriggerTimerTaskStartTutorialCompletedCommand>()
				.To<SaveEpisodeProgressSequenceCommand>()
				.To<TryTriggerNotificationsPopupCommand>()
				.InSequence();
			// Completion shows the closing cutscene and dialogue inline and advances the task
			// state once, whereas DialogueOut would advance it twice.
			commandBinder.Bind<TryDoTimerTaskCompleteSignal>().UniqueValues(false)
				.To<TryDoTimerTaskCompletedCommand>()
				.To<TriggerTimerTaskSkipTutorialCompletedCommand>()
				.To<ShowTaskCutsceneCommand>()
				.To<BaseShowDialogueCommand>()
				.To<ExitDialogueSceneCommand>()
				.To<AdvanceTaskStateCommand>()
				.To<CompleteLightTaskCommand>()
				.Then(Outro).InSequence();

			// Has no cost step and no dialogue groups: the game is played, then the task completes
			// as a light task.
			BindTask<TryDoGatherYourThoughtsTaskSignal>(typeof(GatherYourThoughtsTask));
			commandBinder.Bind<TryDoGatherYourThoughtsTaskSignal>().UniqueValues(false)
				.To<TryDoGatherYourThoughtsTaskCommand>()
				.To<GatherYourThoughtsPlayGameCommand>()
				.To<CompleteLightTaskCommand>()
				.Then(Outro).InSequence();

			// Bound without UniqueValues(false); its four commands are all different.
			// CheckEndOfContentCommand runs first, and each step starts only after the previous
			// one ends.
			BindTask<TryDoShowEpisodeGateTaskSignal>(typeof(ShowEpisodeGateTask));
			commandBinder.Bind<TryDoShowEpisodeGateTaskSignal>()
				.To<CheckEndOfContentCommand>()
				.To<CheckToShowTrailerCommand>()
				.To<ShowTrailerCommand>()
				.To<ShowEpisodeGateCommand>()
				.InSequence();
			// Challenge reward tasks just show the completed-challenge scene.
			BindTask<TryDoShowCompletedChallengeSceneSignal>(typeof(ShowChallengeRewardSceneTask));
			commandBinder.Bind<TryDoShowCompletedChallengeSceneSignal>().To<ShowCompletedChallengeSceneCommand>();
			// Going to the latest episode only loads the global map scene.
			BindTask<TryDoGoToLatestEpisodeSignal>(typeof(GoToLatestEpisodeTask));
			commandBinder.Bind<TryDoGoToLatestEpisodeSignal>().To<LoadGlobalMapSceneCommand>();
		}

		/// <summary>
		/// One instance of the do-signal, bound under its own type and named by each task type.
		/// </summary>
		private void BindTask<TSignal>(params Type[] taskTypes) where TSignal : TryDoTaskSignal
		{
			// ToSingleton followed by GetInstance creates the one instance now, so that exact
			// object can be bound by value under each task type's name.
			injectionBinder.Bind<TSignal>().ToSingleton().CrossContext();
			var signal = injectionBinder.GetInstance<TSignal>();
			foreach (var taskType in taskTypes)
			{
				// For example, TryDoBadgeCostingSignal can be resolved as TryDoTaskSignal named
				// typeof(ExamineClueTask) and as TryDoTaskSignal named typeof(CinematicTask), and
				// both names give the same instance.
				injectionBinder.Bind<TryDoTaskSignal>().ToValue(signal).ToName(taskType).CrossContext();
			}
		}

		private void BindPuzzleTask<TSignal, TDoCommand>(Type taskType) where TSignal : TryDoTaskSignal
		{
			BindTask<TSignal>(taskType);
			// Order: the cost check, the spend animation, the puzzle's own command, the opening
			// dialogues, the puzzle tutorial and the puzzle itself, then its achievement and the
			// closing dialogues before completion and the rating prompt.
			commandBinder.Bind<TSignal>().UniqueValues(false)
				.To<TryDoBadgeCostingTaskCommand>()
				.To<TriggerCanDoTryDoAndPlaySpendItemAnimationCommand>()
				.To<TDoCommand>()
				.Then(DialogueIn)
				.To<ShowPuzzleTutorialCommand>()
				.To<PuzzlePlayGameCommand>()
				.To<FinishPuzzleAchievementCommand>()
				.Then(DialogueOut)
				.To<CompletePuzzleTaskCommand>()
				.To<TryTriggerRatingFlowAfterPuzzleCommand>()
				.Then(Outro).InSequence();
		}

		/// <summary>
		/// Tasks with no scene of their own: the cost, the dialogues, completion.
		/// </summary>
		private void BindLightTask<TSignal>()
		{
			// DialogueIn directly followed by DialogueOut puts ShowTaskCutsceneCommand in the
			// chain four times and AdvanceTaskStateCommand three times, which UniqueValues(false)
			// keeps.
			commandBinder.Bind<TSignal>().UniqueValues(false)
				.To<TryDoBadgeCostingTaskCommand>()
				.To<TriggerBadgeTaskTutorialCompletedCommand>()
				.To<TriggerCanDoTryDoAndPlaySpendItemAnimationCommand>()
				.Then(DialogueIn)
				.Then(DialogueOut)
				.To<CompleteLightTaskCommand>()
				.Then(Outro).InSequence();
		}

		/// <summary>
		/// Downloads the episode where it isn't bundled, makes it current and loads its audio and
		/// backgrounds.
		/// </summary>
		private static ICommandBinding LoadEpisode(ICommandBinding binding)
		{
			// General assets come before the episode download, and a cancelled episode download
			// fails the sequence, so the steps after it do not run. Game settings are applied
			// after the episode's audio is set up.
			return binding
				.To<DownloadGeneralAssetsCommand>()
				.To<DownloadEpisodeCommandButFailOnCancel>()
				.To<DisableDownloadProgressLabelCommand>()
				.To<SetCurrentEpisodeCommand>()
				.To<InitAudioCommand>()
				.To<ApplyGameSettingsCommand>()
				.To<PreLoadBackgroundsOfPlayableScenesCommand>();
		}

		/// <summary>
		/// Spends the cost, loads the hidden-object scene and plays it between its dialogues.
		/// </summary>
		private static ICommandBinding PlayHOScene(ICommandBinding binding)
		{
			// LoadHOSceneCommand runs before DialogueIn, so the scene is already loaded when the
			// opening dialogue steps start; the round itself sits between the two dialogue groups.
			return binding
				.To<TriggerCanDoTryDoAndPlaySpendItemAnimationCommand>()
				.To<LoadHOSceneCommand>()
				.Then(DialogueIn)
				.To<HOPlayGameCommand>()
				.Then(DialogueOut);
		}

		/// <summary>
		/// Used by the file-part and master tasks in place of a plain completion command: the
		/// challenge task completes, then ShowCompletedChallengeSceneIfCompletedCommand runs.
		/// </summary>
		private static ICommandBinding CompleteChallenge(ICommandBinding binding)
		{
			return binding
				.To<CompleteChallengeTaskCommand>()
				.To<ShowCompletedChallengeSceneIfCompletedCommand>();
		}

		/// <summary>
		/// The task's opening cutscene and dialogue; each step advances the task state.
		/// </summary>
		private static ICommandBinding DialogueIn(ICommandBinding binding)
		{
			// ShowTaskCutsceneCommand runs both before and after the single
			// AdvanceTaskStateCommand, so it is tried for the task state on each side of the
			// advance.
			return binding
				.To<ShowTaskCutsceneCommand>()
				.To<BaseShowDialogueCommand>()
				.To<AdvanceTaskStateCommand>()
				.To<ShowTaskCutsceneCommand>();
		}

		/// <summary>
		/// The task's closing cutscene and dialogue, before the task completes.
		/// </summary>
		private static ICommandBinding DialogueOut(ICommandBinding binding)
		{
			// Advances the state twice, once before and once after the closing dialogue. With
			// DialogueIn's single advance, a puzzle task runs AdvanceTaskStateCommand three times
			// in all.
			return binding
				.To<AdvanceTaskStateCommand>()
				.To<ShowTaskCutsceneCommand>()
				.To<BaseShowDialogueCommand>()
				.To<ExitDialogueSceneCommand>()
				.To<AdvanceTaskStateCommand>()
				.To<ShowTaskCutsceneCommand>();
		}

		/// <summary>
		/// After a task: the next task if one follows at once, the episode's end, the main menu.
		/// </summary>
		private static ICommandBinding Outro(ICommandBinding binding)
		{
			// Every task sequence except the gate, challenge scene, latest-episode and timer start
			// and clue signals ends with this group.
			return binding
				.To<ProcessNewTaskImmediateCommand>()
				.To<CheckEpisodeEndCommand>()
				.To<TriggerShowMainMenuCommand>()
				.Then(MainMenuAnimations);
		}

		/// <summary>
		/// The main menu's concluding animations, then its tutorials.
		/// </summary>
		private static ICommandBinding MainMenuAnimations(ICommandBinding binding)
		{
			// Shared by FinishEpisode, the concluding-sequence resume, the main-menu HO replay and
			// every Outro. Menu input is enabled only after the animation steps and the game state
			// clear, and the tutorial checks come last of the fifteen steps.
			return binding
				.To<StartMainMenuAnimationsSequenceCommand>()
				.To<ShowSceneProgressCommand>()
				.To<ShowSceneStatusChangeCommand>()
				.To<ShowRecentlyDiscoveredSceneCommand>()
				.To<ShowRecentlyUnlockedTasksCommand>()
				.To<CheckToShowJournalCommand>()
				.To<ClearGameStateOfAnimationStateCommand>()
				.To<EnableMainMenuInputCommand>()
				.To<CheckToShowTutorialEpisodeGateCommand>()
				.To<TryTriggerNotificationsPopupCommand>()
				.To<TryTriggerRatingFlowCommand>()
				.To<CheckGameLoopTutorialCommand>()
				.To<CheckTimerTaskStartTutorialCommand>()
				.To<CheckBadgeTaskTutorialCommand>()
				.To<CheckTimerTaskSkipTutorialCommand>();
		}

		/// <summary>
		/// Mediators for the three views the root context itself binds: the loading menu, the
		/// generic popup and the spend-item view.
		/// </summary>
		protected override void BootstrapViews()
		{
			mediationBinder.Bind<LoadingMenuView>().To<LoadingMenuMediator>();
			mediationBinder.Bind<GenericPopupView>().To<PopupMediator>();
			mediationBinder.Bind<SpendItemView>().To<SpendItemMediator>();
		}
	}

	/// <summary>
	/// Tells the game when the application goes to the background and when it comes back.
	/// </summary>
	public class ApplicationLifecycle : MonoBehaviour
	{
		/// <summary>
		/// Set by BootstrapServices right after the component is added; without it the pause
		/// callback has no binder to resolve the signals from.
		/// </summary>
		public HiddenRootContext Context { get; set; }

		/// <summary>
		/// Unity calls this with true when the application goes to the background and with false
		/// when it comes back; each case dispatches one cross-context signal.
		/// </summary>
		private void OnApplicationPause(bool paused)
		{
			if (paused)
			{
				Context.injectionBinder.GetInstance<ApplicationPausedSignal>().Dispatch();
			}
			else
			{
				Context.injectionBinder.GetInstance<AwakeFromBackgroundSignal>().Dispatch();
			}
		}
	}

	/// <summary>
	/// Binds a piece of a command sequence written once and used in several sequences.
	/// </summary>
	internal static class CommandBindingExtensions
	{
		/// <summary>
		/// Calls steps with the binding and returns its result, so a group's To calls join the same
		/// chain in order, just as if they were written inline. For example, .Then(Outro) appends
		/// ProcessNewTaskImmediateCommand, CheckEpisodeEndCommand and TriggerShowMainMenuCommand,
		/// followed by the fifteen MainMenuAnimations steps.
		/// </summary>
		public static ICommandBinding Then(this ICommandBinding binding, Func<ICommandBinding, ICommandBinding> steps)
		{
			return steps(binding);
		}
	}
}
