/*
 * Displays one episode tile on the global map. GlobalEpisodeProgress must be assigned before
 * SetupCell, which sets the numbered title, requests the icon, wires the button to dispatch the
 * episode id, and then calls UpdateCell. UpdateCell derives a CellState from the episode manager
 * and the progress. It then shows the matching panel, the badge count, interactability and the
 * challenge icon fading. GlobalMapView reads EpisodeState to find the cell that gets gate timer
 * updates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.EpisodeGate;
using Alsanor.HiddenGame.Service;

namespace Alsanor.HiddenGame.Views.GlobalMap
{
    public class GlobalMapEpisodeCell : View
    {
        /// <summary>
        /// Renders as earned over total, e.g. "3 / 5".
        /// </summary>
        private const string MASTERY_STATUS = "{0} / {1}";

		[SerializeField]
		private Button _buttonEpisode;
		[SerializeField]
		private Text _textEpisodeTitle;
		[SerializeField]
		private Image _imageEpisodeIcon;
		[SerializeField]
		private Text _textMasteryStatus;
		[SerializeField]
		private GameObject _gameObjectPanelMastered;
		[SerializeField]
		private GameObject _gameObjectPanelEpisodeGate;
		[SerializeField]
		private EpisodeGateTimerView _episodeGateTimer;
		[SerializeField]
		private GameObject _gameObjectPanelLocked;
		[SerializeField]
		private GameObject _gameObjectPanelInProgress;
		[SerializeField]
		private GameObject _gameObjectPanelChallenges;
		[SerializeField]
		private Image[] _challengeIcons;

        private static readonly Color COLOR_FULL = new Color(1, 1, 1, 1);
        /// <summary>
        /// Same white at 20% opacity, used for challenge icons not yet earned.
        /// </summary>
        private static readonly Color COLOR_FADED = new Color(1, 1, 1, 0.2f);

        private CanvasGroup _canvasGroup;
        public LayoutElement layoutElement;
		public GlobalEpisodeProgress GlobalEpisodeProgress { get; set; }
        public CellState EpisodeState;
        public Signal<string> EpisodeButtonClickedSignal = new Signal<string>();

        protected override void Awake()
        {
            base.Awake();
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        public void SetupCell (IEpisodeManager episodeManager, ILoaderService loaderService)
		{
			// The manager's index is zero-based, so 1 is added for display.
			_textEpisodeTitle.text = Localization.GetFormattedText ("globalmap.textepisodecelltitle", episodeManager.GetEpisodeIndex(GlobalEpisodeProgress.Id)+1);
			loaderService.LoadGlobalMapIcon (GlobalEpisodeProgress.Id, LoadGlobalMapIconCallback);
			_buttonEpisode.onClick.AddListener(()=>EpisodeButtonClickedSignal.Dispatch(GlobalEpisodeProgress.Id));

            UpdateCell(episodeManager);
		}

		public void UpdateCell(IEpisodeManager episodeManager)
		{
			DefineEpisodeState(episodeManager);
			_gameObjectPanelLocked.SetActive(EpisodeState == CellState.Locked);
			_gameObjectPanelEpisodeGate.SetActive(EpisodeState == CellState.EpisodeGateActive);
			// Finished episodes reuse the in-progress panel, which carries the badge count.
			_gameObjectPanelInProgress.SetActive(EpisodeState == CellState.InProgress || EpisodeState == CellState.Finished);

            _gameObjectPanelMastered.SetActive(EpisodeState == CellState.Mastered);

            if (EpisodeState == CellState.InProgress || EpisodeState == CellState.Finished) {
                _textMasteryStatus.text = string.Format(MASTERY_STATUS, GlobalEpisodeProgress.BadgesEarned, GlobalEpisodeProgress.TotalBadges);
            }

            // Locked cells cannot be clicked; every other state, including an active gate, stays
            // interactable.
            _canvasGroup.interactable = EpisodeState != CellState.Locked;
            // Icons light only in the Finished state. With 2 finished challenges, icons 0 and 1
            // are full and icon 2 is faded. A Mastered cell shows all three faded. At least three
            // icons must be assigned.
            _challengeIcons[0].color = EpisodeState == CellState.Finished && GlobalEpisodeProgress.FinishedChallenges > 0 ? COLOR_FULL : COLOR_FADED;
            _challengeIcons[1].color = EpisodeState == CellState.Finished && GlobalEpisodeProgress.FinishedChallenges > 1 ? COLOR_FULL : COLOR_FADED;
            _challengeIcons[2].color = EpisodeState == CellState.Finished && GlobalEpisodeProgress.FinishedChallenges > 2 ? COLOR_FULL : COLOR_FADED;
            _gameObjectPanelChallenges.SetActive(false);
        }

        public void UpdateEpisodeGateTimer(TimeSpan time)
        {
            _episodeGateTimer.SetTime(time);
        }

        public enum CellState
        {
            Locked,
            EpisodeGateActive,
            InProgress,
            Finished,
            Mastered
        }

        /// <summary>
        /// The checks run in order: previous episode not finished gives Locked, not unlocked gives
        /// EpisodeGateActive, not finished gives InProgress, and all badges earned gives Mastered,
        /// else Finished.
        /// </summary>
        private void DefineEpisodeState (IEpisodeManager episodeManager)
		{
			if (episodeManager.PreviousEpisodeFinished (GlobalEpisodeProgress.Id)) {
				if (episodeManager.EpisodeUnlocked (GlobalEpisodeProgress.Id)) {
					if (GlobalEpisodeProgress.IsFinished) {
						if (GlobalEpisodeProgress.BadgesEarned == GlobalEpisodeProgress.TotalBadges) {
							EpisodeState = CellState.Mastered;
						} else {
							EpisodeState = CellState.Finished;
						}
					} else {
						EpisodeState = CellState.InProgress;
					}
				} else {
					EpisodeState = CellState.EpisodeGateActive;
				}
			} else {
				EpisodeState = CellState.Locked;
			}
		}

		/// <summary>
		/// The loaded sprite replaces the icon only when it is non-null and the image already has a
		/// sprite.
		/// </summary>
		private void LoadGlobalMapIconCallback (Sprite sprite)
		{
			if (sprite != null && _imageEpisodeIcon != null && _imageEpisodeIcon.sprite != null) {
				_imageEpisodeIcon.sprite = sprite;
			}
		}
    }
} // namespace Alsanor.HiddenGame.Views.GlobalMap
