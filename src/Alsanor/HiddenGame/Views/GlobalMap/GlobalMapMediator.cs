/*
 * Connects GlobalMapView to the episode manager, the player and the loading signals. On
 * registration it fills the cells and centers on the index of the last id in AllEpisodeIds. It
 * also starts the gate timer routine and pushes a back-button handler. A press on a started,
 * unlocked episode fades to black and loads that episode once the fade completes. Otherwise, if
 * the previous episode is finished, it fades and requests the episode gate for that previous
 * episode. Back loads the player's current episode.
 */
using System.Collections;
using UnityEngine;
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Views.GlobalMap;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service;


namespace Alsanor.HiddenGame.Views.GlobalMap
{
    public class GlobalMapMediator : Mediator
    {
        [Inject]
        public GlobalMapView View { get; set; }

        [Inject]
        public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }

        [Inject]
        public LoadMainMenuSceneSignal LoadMainMenuSceneSignal { get; set; }

        [Inject]
        public LoadEpisodeSignal LoadEpisodeSignal { get; set; }

        [Inject]
        public IEpisodeManager EpisodeManager { get; set; }

        [Inject]
        public EpisodeGateConfigManager EpisodeGateConfigManager { get; set; }

        [Inject]
        public Player Player { get; set; }
        
        [Inject]
        public PlaySFXSignal PlaySFXSignal { get; set; }

        [Inject]
        public ILoaderService LoaderService { get; set; }

        [Inject]
        public LoadEpisodeGateAfterEpisodeSignal LoadEpisodeGateAfterEpisodeSignal { get; set; }

        [Inject]
        public LoadingFadeinCompletedSignal LoadingFadeinCompletedSignal { get; set; }

        [Inject]
        public CloseCurrentMainViewSignal CloseCurrentMainViewSignal { get; set; }

        /// <summary>
        /// Holds the chosen id between the press and the end of the fade.
        /// </summary>
        private string episodeIdToLoad;

        public override void OnRegister()
        {
            View.EpisodeButtonPressedSignal.AddListener(EpisodeCellPressed);
            ShowEpisodeCells();
            View.CenterOnEpisode(EpisodeManager.GetEpisodeIndex(Player.AllEpisodeIds[Player.AllEpisodeIds.Count - 1]));
            StartCoroutine(UpdateRoutine());
            BackButtonView.PushBackButtonHandler(HandleBackButtonPressed);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            StopCoroutine(UpdateRoutine());
            LoadingFadeinCompletedSignal.RemoveListener(HandleLoadingFadeinCompleted);
            BackButtonView.PopBackButtonHandler(HandleBackButtonPressed);
        }

        private void ShowEpisodeCells ()
        {
			View.SetEpisodes (EpisodeManager.GlobalEpisodeProgresses, EpisodeManager, LoaderService);
        }

		private void EpisodeCellPressed(string episodeId)
		{
            if (EpisodeManager.EpisodeUnlocked(episodeId) && EpisodeManager.EpisodeWasStarted(episodeId)) {
                // Removing the listener first makes later presses during the load do nothing.
                View.EpisodeButtonPressedSignal.RemoveListener(EpisodeCellPressed);
                PlaySFXSignal.Dispatch("tap_open");
                episodeIdToLoad = episodeId;
                // The completion listener is added before the fade starts so its signal cannot be
                // missed.
                LoadingFadeinCompletedSignal.AddListener(HandleLoadingFadeinCompleted);
                ShowLoadingMenuSignal.Dispatch(LoadingState.FadeToBlack);
			} else {
				// An episode that is locked or not yet started leads to the gate only when the
				// previous episode is finished; otherwise the press has no effect.
				var previousProgress = EpisodeManager.GetPreviousGlobalEpisodeProgress(episodeId);
				if (previousProgress != null && previousProgress.IsFinished) {
					View.EpisodeButtonPressedSignal.RemoveListener(EpisodeCellPressed);
					PlaySFXSignal.Dispatch("tap_open");
					ShowLoadingMenuSignal.Dispatch(LoadingState.FadeToBlack);
					LoadEpisodeGateAfterEpisodeSignal.Dispatch(previousProgress.Id);
				}
			}

        }

        private void HandleBackButtonPressed()
        {
            LoadEpisodeSignal.Dispatch(Player.CurrentEpisodeId);
            // The handler removes itself, so it acts on a single back press.
            BackButtonView.PopBackButtonHandler(HandleBackButtonPressed);
        }

        private void HandleLoadingFadeinCompleted()
        {
            // One-shot listener: removed on its first call.
            LoadingFadeinCompletedSignal.RemoveListener(HandleLoadingFadeinCompleted);
            // The current main view is closed before the episode load is requested.
            CloseCurrentMainViewSignal.Dispatch();
            LoadEpisodeSignal.Dispatch(episodeIdToLoad);
        }

        /// <summary>
        /// Ticks the gate timer once per second while the last episode is finished but its gate is
        /// not, then refreshes the gate cell. It stops at once if the episode is unfinished or its
        /// gate is already finished.
        /// </summary>
        private IEnumerator UpdateRoutine()
        {
            var lastEpisodeId = Player.LastEpisodeId;

            if (!Player.GlobalProgress[lastEpisodeId].IsFinished || EpisodeGateConfigManager.IsGateFinished(lastEpisodeId)) {
                yield break;
            }

            while (!EpisodeGateConfigManager.IsGateFinished(lastEpisodeId))
            {
                View.UpdateEpisodeGateTimer(EpisodeGateConfigManager.RemainingUnlockTimeForNextEpisode(lastEpisodeId));
                yield return new WaitForSeconds(1f);
            }

			// The routine resumes after one-second waits, so View is checked before use.
			if (View != null) {
				View.UnlockEpisode (EpisodeManager);
			}
        }
    }
}
