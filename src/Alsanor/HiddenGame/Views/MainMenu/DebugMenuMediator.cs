/*
 * Connects the debug menu's buttons to game signals and player state, and shows the menu only
 * while the debug flag in the settings is on. In OnRegister it subscribes to each View signal and
 * to settings updates, and OnRemove drops the same listeners. Button handlers dispatch injected
 * signals such as granting rewards, resetting progress or loading an episode. Some handlers also
 * act directly on the shared Player object. The two list panels pass a callback to the view, so a
 * generated button's id comes back to this mediator.
 */
using System;
using System.Collections;
using System.Linq;
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class DebugMenuMediator : Mediator
	{
		[Inject]
		public DebugMenuView View { get; set; }
		[Inject]
		public GrantRewardsSignal GrantRewardsSignal { get; set; }
		[Inject]
		public ResetPlayerSignal ResetPlayerSignal { get; set; }
		[Inject]
		public ResetEpisodeProgressSignal ResetEpisodeProgressSignal { get; set; }
		[Inject]
		public LoadMainMenuSceneSignal LoadMainMenuSceneSignal { get; set; }
		[Inject]
		public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }
		[Inject]
		public Alsanor.HiddenGame.Model.Player.Progress.Player Player { get; set; }
		[Inject]
		public IEpisodeManager EpisodeManager { get; set; }
		[Inject]
		public DebugUnlockTaskSignal DebugUnlockTaskSignal { get; set; }
		[Inject]
		public LoadEpisodeSignal LoadEpisodeSignal { get; set; }
		[Inject]
		public GameSettings GameSettings { get; set; }
		[Inject]
		public SaveEpisodeProgressSignal SaveEpisodeProgressSignal { get; set; }
		[Inject]
		public GameSettingsUpdatedSignal GameSettingsUpdatedSignal { get; set; }
		[Inject]
		public ToggleDebugMenuSignal ToggleDebugMenuSignal { get; set; }
		[Inject]
		public GenericConfigurationManager GenericConfigurationManager { get; set; }
		[Inject]
		public TryTriggerRatingFlowSignal TryTriggerRatingFlowSignal { get; set; }
		[Inject]
		public DisableTutorialSignal DisableTutorialSignal { get; set; }

		public override void OnRegister()
		{
			GameSettingsUpdatedSignal.AddListener(GameSettingsUpdated);
			View.ResetPlayerButtonClickedSignal.AddListener(ResetPlayerButtonClicked);
			View.ResetEpisodeProgressButtonClickedSignal.AddListener(ResetEpisodeProgressButtonClicked);
			View.GrantItemButtonClickedSignal.AddListener(GrantItemsButtonClicked);
			View.ShowSaveStatesPanelSignal.AddListener(HandleShowSaveStatesPanelClicked);
			View.ShowEpisodesPanelSignal.AddListener(HandleShowEpisodesPanelClicked);
			View.UpdateEpisodeLocalizationButtonClickedSignal.AddListener(HandleUpdateEpisodeLocalizationButtonClickedSignal);
            View.ResetDebugMenuButtonClickedSignal.AddListener(ResetDebugMenuButtonClicked);
            View.PrepareRatingFilterButtonClickedSignal.AddListener(PrepareRatingFilter);
            View.TriggerRatingFilterButtonClickedSignal.AddListener(TriggerRatingFilter);

			// Applied once by hand so the menu's visibility matches the current settings at
			// registration, before any update signal fires.
			GameSettingsUpdated(GameSettings);
		}

        public override void OnRemove()
        {
            GameSettingsUpdatedSignal.RemoveListener(GameSettingsUpdated);
            View.ResetPlayerButtonClickedSignal.RemoveListener(ResetPlayerButtonClicked);
            View.ResetEpisodeProgressButtonClickedSignal.RemoveListener(ResetEpisodeProgressButtonClicked);
            View.GrantItemButtonClickedSignal.RemoveListener(GrantItemsButtonClicked);
            View.ShowSaveStatesPanelSignal.RemoveListener(HandleShowSaveStatesPanelClicked);
            View.ShowEpisodesPanelSignal.RemoveListener(HandleShowEpisodesPanelClicked);
            View.UpdateEpisodeLocalizationButtonClickedSignal.RemoveListener(HandleUpdateEpisodeLocalizationButtonClickedSignal);
            View.ResetDebugMenuButtonClickedSignal.RemoveListener(ResetDebugMenuButtonClicked);
            View.PrepareRatingFilterButtonClickedSignal.RemoveListener(PrepareRatingFilter);
            View.TriggerRatingFilterButtonClickedSignal.RemoveListener(TriggerRatingFilter);
        }

		private void GameSettingsUpdated(GameSettings gameSettings)
		{
			if(View != null && View.gameObject != null)
				View.gameObject.SetActive(GameSettings.DebugUnlocked);
		}

		private void ResetDebugMenuButtonClicked()
		{
			ToggleDebugMenuSignal.Dispatch(false);
		}

		private void ResetPlayerButtonClicked()
		{
			// The fade to the loading menu is dispatched before the reset signal, so the loading
			// screen is requested first.
			ShowLoadingMenuSignal.Dispatch(LoadingState.FadeToLoadingMenu);
			// The player is reset to the first entry of the bundled episode list.
			ResetPlayerSignal.Dispatch(Constants.GameConstants.BUNDLED_EPISODES[0]);
		}

		private void ResetEpisodeProgressButtonClicked()
		{
			ShowLoadingMenuSignal.Dispatch(LoadingState.FadeToLoadingMenu);
			ResetEpisodeProgressSignal.Dispatch(Player.CurrentEpisode.Id);
			// Dispatched after the reset signal, so the tutorial is disabled once the episode's
			// progress reset has been requested.
			DisableTutorialSignal.Dispatch();
		}

		private void HandleShowSaveStatesPanelClicked()
		{
		    // Keeps only the ids of current-episode tasks whose StartImmediately is false, in
		    // their list order; each id becomes one save-state button.
		    var debugtaskArray = (from task in Player.CurrentEpisode.Tasks where !task.StartImmediately select task.Id).ToArray();
			View.InitSaveStateButtons(debugtaskArray, HandleSaveStateButtonClicked);
		}

		private void HandleShowEpisodesPanelClicked()
		{
		    View.InitEpisodeButtons(EpisodeManager.AllEpisodes.ToArray(), HandleEpisodeButtonClicked);
		}

		private void HandleUpdateEpisodeLocalizationButtonClickedSignal()
		{
			ShowLoadingMenuSignal.Dispatch(LoadingState.FadeToLoadingMenu);

			// Two steps run in order, each result queued back onto the main thread: first the
			// current episode's dialogue configuration is updated, then the localization is
			// fetched for the episode that step returns.
			DialogueConfigurationUpdater.UpdateDialogueConfiguration(Player.CurrentEpisode, true)
				.QueueOnMainThread(episode =>
			    {
			        GoogleLocalizationUpdater.UpdateEpisodeLocalization(episode)
			            .QueueOnMainThread(HandleEpisodeLocalizationLoaded);
			    });
		}

		private void HandleEpisodeLocalizationLoaded(System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> episodeDicts)
		{
			// Picks the table for the current language's ISO code and copies it into a
			// case-insensitive dictionary. If that code is not a key, the indexer throws
			// KeyNotFoundException and the loading End signal is not sent.
			Localization.SetEpisodeDict(new System.Collections.Generic.Dictionary<string, string>(episodeDicts[Localization.Language.ToIsoCode()], StringComparer.OrdinalIgnoreCase));
			ShowLoadingMenuSignal.Dispatch(LoadingState.End);
		}

		IEnumerator SwitchLabelTextWithDelay(UnityEngine.UI.Text label, string textStart, string textEnd, int seconds)
		{
			//Show 'textStart' and switch back to 'textEnd' after 'seconds'

			label.text = textStart;
			// WaitForSeconds follows Time.timeScale, and the label only switches back if the
			// coroutine was started through StartCoroutine.
			yield return new UnityEngine.WaitForSeconds(seconds);
			label.text = textEnd;
		}

		private void GrantItemsButtonClicked(UnityEngine.UI.Button button)
		{
			// The clicked button is matched by reference against the view's buttons. A button
			// matching none of them still dispatches an empty reward list.
			System.Collections.Generic.List<Reward> rewards = new System.Collections.Generic.List<Reward>();

			//Grant badges
			if(button == View.FreeBadgesButton)
			{
				rewards.Add(new Reward(PlayerItem.Badge, View.GrantItemAmount));
			}

			//Grant cash
			if(button == View.FreeCashButton)
			{
				rewards.Add(new Reward(PlayerItem.Cash, View.GrantItemAmount));
			}

			//Grant energy
			if(button == View.FreeEnergyButton)
			{
				rewards.Add(new Reward(PlayerItem.Energy, View.GrantItemAmount));
			}

			//Grant hints
			if(button == View.FreeHintsButton)
			{
				// The hints button grants both hint kinds, each for the view's GrantItemAmount.
				rewards.Add(new Reward(PlayerItem.HintToken, View.GrantItemAmount));
				rewards.Add(new Reward(PlayerItem.SuperHintToken, View.GrantItemAmount));
			}

			GrantRewardsSignal.Dispatch(rewards, false);
			if(button == View.FreeBadgesButton)
			{
				// Only a badge grant also saves the current episode's progress, after the grant
				// signal.
				SaveEpisodeProgressSignal.Dispatch(Player.CurrentEpisode.Progress);
			}
		}

		private void HandleSaveStateButtonClicked(string taskId)
		{
			DisableTutorialSignal.Dispatch();
			DebugUnlockTaskSignal.Dispatch(taskId);
		}

		private void HandleEpisodeButtonClicked(string episodeId)
		{
			DisableTutorialSignal.Dispatch();
			LoadEpisodeSignal.Dispatch(episodeId);
		}

        private void PrepareRatingFilter()
        {
            Player.CrashedInLast24Hours = false;
            Player.SessionData.Clear();
            // SessionData ends up with consecutivePlayingDays entries, each equal to
            // sessionsPerDay. For example, 3 days and 2 sessions per day give [2, 2, 2].
            for (var i = 0; i < GenericConfigurationManager.RatingFilter.consecutivePlayingDays; i++)
            {
                Player.SessionData.Add(GenericConfigurationManager.RatingFilter.sessionsPerDay);
            }
            Player.RateApp = RateApp.Later;
            Player.BuildVersion = "rating.filter.test";
            Player.AskedForRatingInSession = false;
            Player.QuitGameplayInCurrentSession = false;
        }

        private void TriggerRatingFilter()
        {
            // The player state is prepared first, so the rating flow signal sees the reset flags
            // and the filled session history.
            PrepareRatingFilter();
            TryTriggerRatingFlowSignal.Dispatch();
        }
	}
}
