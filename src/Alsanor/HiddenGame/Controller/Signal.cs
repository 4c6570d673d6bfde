/*
 * Declares the game's StrangeIoC signal types, grouped by feature. No class adds members: each
 * exists so that its type is a distinct key for injection and command binding. The generic
 * arguments fix what a dispatch carries and the order listeners receive it in, so changing them
 * means matching edits to every dispatcher and listener of that signal. Two families share a base.
 * The TryDo task signals inherit the single ITask payload of TryDoTaskSignal, and the tutorial
 * step signals inherit the parameterless DoTutorialStepSignal. Signals with the same payload shape
 * are still separate types, so dispatching one does not reach the other's listeners.
 */
using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Model;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Views;
using Alsanor.HiddenGame.Views.HOScene;
using Alsanor.HiddenGame.Views.PlayerItemPopup;
using UnityEngine;
using Alsanor.Services.ErrorTracking.Utility;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.InAppPurchase;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Puzzle;
using Alsanor.HiddenGame.Model.Characters;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.HOGame.Layout;

namespace Alsanor.HiddenGame.Controller {
    // General
    public class LoadGlobalMapSceneSignal : Signal {}
    public class TrackFunnelSignal : Signal<string, bool> { }
    public class PlaySFXSignal : Signal<string> { }
    /// <summary>
    /// Unlike PlaySFXSignal, this carries a bool beside the string, so a listener gets both in one
    /// dispatch; the two remain unrelated types.
    /// </summary>
    public class PlaySFXLoopSignal : Signal<string, bool> { }
    public class PlayJingleSignal : Signal<string> { }
    public class StopAudioPlayListSignal : Signal<string> { }
    /// <summary>
    /// Same bool payload as FadeGameAudioSignal but a separate type, so a listener can react
    /// differently depending on which of the two was dispatched.
    /// </summary>
    public class FadeGameAudioImmediateSignal : Signal<bool> { }
    public class FadeGameAudioSignal : Signal<bool> { }
    // Global Map
    public class PlayEpisodeMapMusicSignal : Signal { }
    public class ShowAvailableBadgesSignal : Signal { }
    // ScenesOverview
    public class ShowSceneInfoSignal : Signal<Scene> { }
    // ScenesInfoOverView
    public class ShowSettingsMenuSignal : Signal { }
    public class ShowEpisodeMapSignal : Signal { }
    public class MoveBottomBarSignal : Signal<bool> { }
    /// <summary>
    /// The payload is a System.Type rather than an instance, so listeners can compare it with
    /// typeof against view classes without holding the view itself.
    /// </summary>
    public class MainMenuSubviewShownSignal : Signal<Type> { }
    public class MainMenuMediatorResetSignal : Signal { }
    public class ShowSceneDiscoveredSignal : Signal<Scene> { }
    public class ShowSceneProgressAtSceneButtonSignal : Signal<HOGameModel> { }
    /// <summary>
    /// All listeners receive the same List reference, so a listener that modifies the list changes
    /// what later listeners see.
    /// </summary>
    public class ShowSceneStatusChangeAtSceneButtonsSignal : Signal<List<Scene>> { }
    public class ShowBadgeEarnedAnimationSignal : Signal<int> { }
    // Journal
    public class ShowNewTasksInJournalSignal : Signal { }
    public class ShowJournalSignal : Signal<bool> { }
    public class ShowMainMenuSignal : Signal<bool> { }
    public class ShowNextMainMenuAnimationSignal : Signal { }
    // EpisodeGate
    public class ShowEpisodeGateSignal : Signal { }
    public class EnableEpisodeGateButtonsSignal : Signal { }
    public class SetBadgesSignal : Signal<int> { }
    public class DisableInputSignal : Signal<bool> { }
    public class ShowAllScenesSignal : Signal { }
    public class CheckAndResumeConcludingTaskSequenceSignal : Signal { }
    public class CheckToShowJournalSignal : Signal { }
    // Options
    public class SetLanguageSignal : Signal<SystemLanguage> { }
    // Support
    public class InitSupportViewSignal : Signal { }
    public class ShowSupportViewSignal : Signal<string> { }
    // EpisodeSelection
    public class SetCurrentEpisodeSignal : Signal<string> { }
    public class LoadEpisodeSignal : Signal<string> { }
    public class LoadEpisodeForTestingSignal : Signal<string> { }
    public class TryUnlockNextEpisodeSignal : Signal { }
    public class TryPreorderNextEpisodeSignal : Signal { }
    public class LoadEpisodeGateAfterEpisodeSignal : Signal<string> {}
    public class FinishEpisodeSignal : Signal { }
    // Energy
    public class InitCheckEnergyRechargeSignal : Signal { }
    public class ModifyPlayerEnergySignal : Signal<int> { }
    // Settings
    public class SaveSettingsSignal : Signal { }
    public class GameSettingsUpdatedSignal : Signal<GameSettings> { }
    // Toggle Settings
    public class ToggleMusicSignal : Signal<bool> { }
    public class ToggleSFXJingleSignal : Signal<bool> { }
    public class ToggleAllowMobileDownloadsSignal : Signal<bool> { }
    public class ToggleDebugMenuSignal : Signal<bool> { }
    public class DisableTutorialSignal : Signal { }
    // Global Account
    public class SaveCurrentPlayerSignal : Signal { }
    public class PlayerUpdatedSignal : Signal<Player> { }
    // Episode Account
    public class SaveEpisodeProgressSignal : Signal<EpisodeProgress> { }
    public class EpisodeProgressUpdatedSignal : Signal<EpisodeProgress> { }
    // Task View
    public class ProcessTaskSignal : Signal<ITask> { }
    /// <summary>
    /// The reward list is passed by reference like the scene list above, and the bool arrives as
    /// the second listener argument.
    /// </summary>
    public class GrantRewardsSignal : Signal<List<Reward>, bool> { }
    // Scene Access
    public class GrantSceneAccessesSignal : Signal<List<SceneAccess>> { }
    // Try Do Task
    public class TryDoTaskSignal : Signal<ITask> { }
    public class CanDoTryDoSignal : Signal { }
    /// <summary>
    /// Each subclass inherits Signal&lt;ITask&gt; and is dispatched with one ITask, but as its own
    /// type it can be bound to its own command while sharing the payload shape.
    /// </summary>
    public class TryDoFindClueInSceneTaskSignal : TryDoTaskSignal { }
    public class TryDoBadgeCostingSignal : TryDoTaskSignal { }
	public class TryDoTalkToCharacterClueTaskSignal : TryDoTaskSignal { }
    public class TryDoFindFilePartInSceneTaskSignal : TryDoTaskSignal { }
    public class TryDoMasterEpisodeTaskSignal : TryDoTaskSignal { }
    public class TryDoShowCompletedChallengeSceneSignal : TryDoTaskSignal { }
    public class TryDoShowEpisodeGateTaskSignal : TryDoTaskSignal { }
    public class TryDoGoToLatestEpisodeSignal : TryDoTaskSignal { }
    public class TryDoTimerTaskSignal : TryDoTaskSignal { }
    public class TryDoTimerTaskStartSignal : TryDoTaskSignal { }
    public class TryDoTimerTaskCompleteSignal : TryDoTaskSignal { }
    public class TryDoTimerClueTaskSignal : TryDoTaskSignal { }
    public class TryDoTimerGateTaskSignal : TryDoTaskSignal { }
    public class TryDoGatherYourThoughtsTaskSignal : TryDoTaskSignal { }
    public class TryDoRotatingTilesPuzzleTaskSignal : TryDoTaskSignal { }
    public class TryDoLockPickPuzzleTaskSignal : TryDoTaskSignal { }
	public class TryDoAssemblePuzzleSignal : TryDoTaskSignal { }
    public class TryDoTimingPuzzleTaskSignal : TryDoTaskSignal { }
    public class TryDoSwipePuzzleTaskSignal : TryDoTaskSignal { }
    public class TryDoFingerprintsPuzzleTaskSignal : TryDoTaskSignal { }
    public class TryDoTakeFingerprintsPuzzleTaskSignal : TryDoTaskSignal { }
    // Dialogue
    public class SetupDialogueViewSignal : Signal<Dialogue, Dictionary<string, CharacterData>, List<LayerSprite>, HOSceneView> { }
    public class AddDialogueChoiceSignal : Signal<string> { }
    public class DialogueCompletedSignal : Signal { }
    public class ShowDialogueSignal : Signal { }

    // HiddenObject
    public class HOStartGameSignal : Signal { }
    public class HOEndGameSignal : Signal { }
    public class TryPlayHOSceneSignal : Signal<Scene> { }
    public class HOPauseSignal : Signal<bool> { }
    public class HOQuitSignal : Signal { }
    public class HOSceneSetupSignal : Signal { }
    public class HOItemFoundSignal : Signal<string, bool> { }
    public class HOClueFoundSignal : Signal<Clue> { }
    /// <summary>
    /// Besides the animation info, the dispatcher hands listeners an Action&lt;string&gt;, so the
    /// listener can call back into the dispatching side with a string once it is done.
    /// </summary>
    public class HOSetupClueFoundEffectSignal : Signal<HOItemFoundAnimationInfo, Action<string>> { }
    public class HOShowClueFoundPopupSignal : Signal { }
    public class HOSkipClueFoundEffectSignal : Signal { }
    public class HOClueFoundCompletedSignal : Signal { }
    public class HOUpdateItemsSignal : Signal<HOContainer[]> { }
    public class HOHintSignal : Signal { }
    public class HOSuperHintSignal : Signal { }
    public class HOShowHintForObjectSignal : Signal<HOContainer> { }
    public class HOMissedClickSignal : Signal { }
    public class PlayItemFoundAnimationSignal : Signal<HOItemFoundAnimationInfo> { }
    public class PlayRandomRewardFoundAnimationSignal : Signal<HOItemFoundAnimationInfo, bool> { }
    public class HOReplaceHiddenObjectSignal : Signal<string> { }
    public class HOShowShopMenuSignal : Signal<PlayerItem> { }
    public class HOUpdateHintChargesSignal : Signal { }
    public class ReplayHOSceneSignal : Signal { }
    public class HOFinishGameSignal : Signal {}

    // Puzzle
    public class SetupPuzzleViewSignal : Signal<PuzzleConfig, Dictionary<string, Sprite>> {}
    public class ShowPuzzleTutorialSignal : Signal<bool> {}
    public class PuzzleTutorialCompletedSignal : Signal {}
    public class StartPuzzleMusicSignal : Signal {}
    public class StartPuzzleSignal : Signal {}
    /// <summary>
    /// Both arguments are bool, so swapping them at a dispatch still compiles; order must be kept
    /// by hand in every dispatcher and listener.
    /// </summary>
    public class PuzzlePausedSignal : Signal<bool, bool> {}
    public class PuzzleCompletedSignal : Signal {}
    public class EndPuzzleSignal : Signal {}
    public class QuitPuzzleSignal : Signal { }
    // Puzzle Tiles
    public class PuzzleRotateTileSignal : Signal<RotatingTile, TilesPuzzleConfig> {}
    public class PuzzleRotateTileCompletedSignal : Signal<List<RotatingTile>> {}
	// Puzzle Assemble
	public class SetupAssemblePuzzleViewSignal : Signal<AssemblePuzzleConfig, Dictionary<string, Sprite>, Dictionary<string, AssemblePuzzleData.ColliderPoints>> { }

    // Gather your Thoughts
    public class InitGatherYourThoughtsSceneSignal : Signal<GatherYourThoughtsTask> {}
    public class GatherYourThoughtsStartGameSignal : Signal {}
    public class GatherYourThoughtsEndGameSignal : Signal {}
    /// <summary>
    /// The follow-up candidates arrive as an IEnumerable, so a lazily built sequence is
    /// re-evaluated each time a listener enumerates it.
    /// </summary>
    public class SelectGatherYourThoughtsFollowUpTaskSignal : Signal<ITask, IEnumerable<ITask>> { }

    // Trailer
    public class ShowTrailerSignal : Signal { }

    // Items
    public class ShowOutOfItemSignal : Signal<PlayerItem> {}
    /// <summary>
    /// Identical payload to SetupPlayerItemPopupViewSignal below but a different type, so
    /// dispatching this one alone does not reach listeners of the setup signal.
    /// </summary>
    public class ShowPlayerItemPopupSignal : Signal<PlayerItem, PopupMessageType, int, bool> {}
    public class SetupPlayerItemPopupViewSignal : Signal<PlayerItem, PopupMessageType, int, bool> {}
    public class HidePlayerItemPopupSignal : Signal {}
    public class PlayerItemPopupCompletedSignal : Signal {}

    // Item Shop
    public class PlayerItemPoupSkippedSignal : Signal {}
    public class ShowItemShopSignal : Signal<ItemShopProductCategory, bool> {}
    public class SetupItemShopSignal : Signal<ItemShopProductCategory, bool> {}
    public class BuyItemsSignal : Signal<Reward, int> {}
    /// <summary>
    /// Repeats the Reward and int of BuyItemsSignal and adds a bool, though the two classes are
    /// unrelated types.
    /// </summary>
    public class BuyItemsSuccessSignal : Signal<Reward, int, bool> {}

    // In App Purchase
    public class PurchaseSignal : Signal<string> { }
    public class TransactionSucceededSignal : Signal<string> { }
    /// <summary>
    /// Unlike the other transaction signals, which carry only the string, a failure also carries a
    /// TransactionErrorCode.
    /// </summary>
    public class TransactionFailedSignal : Signal<string, TransactionErrorCode> { }
    public class TransactionDeferredSignal : Signal<string> { }
    public class TransactionCancelledSignal : Signal<string> { }
    public class ReinitializeStoreSignal : Signal { }
    public class StoreProductsLoadedSignal : Signal { }
    public class LoadStoreProductsFailedSignal : Signal { }

    // Post Story Tasks
    public class AddPostStoryTasksSignal : Signal<Episode> { }

    // Tutorial
    public class DoHOItemTutorialSignal : DoTutorialStepSignal { }
    public class DoTaskCompleteTutorialSignal : DoTutorialStepSignal {}
	public class DoEndRoundTutorialSignal : DoTutorialStepSignal { }
    public class DoBadgeTaskTutorialSignal : DoTutorialStepSignal {}
    public class DoTimerTaskStartTutorialSignal : DoTutorialStepSignal {}
    public class DoTimerTaskSkipTutorialSignal : DoTutorialStepSignal {}
    public class DoEpisodeGateFreeGiftTutorialSignal : DoTutorialStepSignal {}
    public class DoEpisodeGateSkipTutorialSignal : DoTutorialStepSignal {}
    public class DoGameLoopTutorialSignal : DoTutorialStepSignal { }
    public class DoTutorialStepSignal : Signal {}
    public class TutorialStepPerformedSignal : Signal {}
    /// <summary>
    /// Unlike the parameterless DoTutorialStepSignal family, this carries the TutorialStep itself.
    /// </summary>
    public class ShowTutorialStepSignal : Signal<TutorialStep> {}

    // Daily Gift
    public class SetFreeGiftSceneSignal : Signal<int> {}

    // Debugging
    public class ResetPlayerSignal : Signal<string> {}
    public class ResetEpisodeProgressSignal : Signal<string> {}

    // Debugging
    public class DebugUnlockTaskSignal : Signal<string> {}
    /// <summary>
    /// Takes an ITask, while DebugUnlockTaskSignal above takes only a string.
    /// </summary>
    public class DebugCompleteTaskSignal : Signal<ITask> {}

    // Error Tracking
    public class ExceptionCaughtSignal : Signal<ParsedException> {}

    // Achievements
    public class ShowAchievementsSignal : Signal { }
}
