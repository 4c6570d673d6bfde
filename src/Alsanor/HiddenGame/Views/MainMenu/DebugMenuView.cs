/*
 * Holds the debug menu's buttons and panels, which are assigned in the inspector, and turns button
 * clicks into Strange signals for its mediator. The signals are created with the object, so
 * listeners can be added whether the mediator registers before or after Start wires the buttons.
 * It also builds lists of buttons from id arrays on request, and each generated button reports its
 * id through a callback.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Views.Common;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class DebugMenuView : BaseView
	{
		[SerializeField]
		private Button _resetPlayer;
		[SerializeField]
		private Button _resetEpisodeProgress;
		[SerializeField]
		private Button _freeBadges;
		[SerializeField]
		private Button _freeCash;
		[SerializeField]
		private Button _freeEnergy;
		[SerializeField]
		private Button _freeHints;
		[SerializeField]
		private Button _buttonShowSaveStates;
		[SerializeField]
		private Button _showEpisodesButton;
		[SerializeField]
		private GameObject _episodesPanel;
		[SerializeField]
		private Button _resetDebugMenuButton;
		[SerializeField]
		private GameObject _saveStatePanel;
		[SerializeField]
		private GameObject _simpleButtonPrefab;
		[SerializeField]
		private Button _updateEpisodeLocalizationButton;
        [SerializeField]
        private Button _prepareRatingFilterButton;
        [SerializeField]
        private Button _triggerRatingFilterButton;
        /// <summary>
        /// The amount given per grant click; 100 unless the inspector overrides it.
        /// </summary>
        [SerializeField]
		private int _grantItemAmount = 100;

		internal Signal ResetPlayerButtonClickedSignal = new Signal();
		internal Signal ResetEpisodeProgressButtonClickedSignal = new Signal();
		internal Signal ResetDebugMenuButtonClickedSignal = new Signal();
		/// <summary>
		/// The four grant buttons share this signal and pass themselves as its argument. The
		/// mediator tells them apart by comparing references with the Free*Button properties.
		/// </summary>
		internal Signal<Button> GrantItemButtonClickedSignal = new Signal<Button>();
		internal Signal ShowSaveStatesPanelSignal = new Signal();
		internal Signal ShowEpisodesPanelSignal = new Signal();
		internal Signal UpdateEpisodeLocalizationButtonClickedSignal = new Signal();
        internal Signal PrepareRatingFilterButtonClickedSignal = new Signal();
        internal Signal TriggerRatingFilterButtonClickedSignal = new Signal();

		public int GrantItemAmount{
			get{ return _grantItemAmount; }
		}
		public Button ResetPlayerButton {
			get { return _resetPlayer; }
		}
		public Button ResetEpisodeProgressButton {
			get { return _resetEpisodeProgress; }
		}
		public Button FreeBadgesButton {
			get { return _freeBadges; }
		}
		public Button FreeCashButton {
			get { return _freeCash; }
		}
		public Button FreeEnergyButton {
			get { return _freeEnergy; }
		}
		public Button FreeHintsButton {
			get { return _freeHints; }
		}

		protected override void Start()
		{
			base.Start();

			// Only clicks are connected here. Nothing in this class removes these listeners.
			_resetPlayer.onClick.AddListener(ResetPlayerButtonClickedSignal.Dispatch);
			_resetEpisodeProgress.onClick.AddListener(ResetEpisodeProgressButtonClickedSignal.Dispatch);
			_freeBadges.onClick.AddListener(() => { GrantItemButtonClickedSignal.Dispatch(_freeBadges); });
			_freeCash.onClick.AddListener(() => { GrantItemButtonClickedSignal.Dispatch(_freeCash); });
			_freeEnergy.onClick.AddListener(() => { GrantItemButtonClickedSignal.Dispatch(_freeEnergy); });
			_freeHints.onClick.AddListener(() => { GrantItemButtonClickedSignal.Dispatch(_freeHints); });

			_buttonShowSaveStates.onClick.AddListener(ShowSaveStatesPanelSignal.Dispatch);
			_showEpisodesButton.onClick.AddListener(ShowEpisodesPanelSignal.Dispatch);
			_updateEpisodeLocalizationButton.onClick.AddListener(UpdateEpisodeLocalizationButtonClickedSignal.Dispatch);

		    _resetDebugMenuButton.onClick.AddListener(ResetDebugMenuButtonClickedSignal.Dispatch);
            _prepareRatingFilterButton.onClick.AddListener(PrepareRatingFilterButtonClickedSignal.Dispatch);
            _triggerRatingFilterButton.onClick.AddListener(TriggerRatingFilterButtonClickedSignal.Dispatch);
		}

		public void InitSaveStateButtons(string[] states, Action<string> HandleClicked)
		{
			InitButtonPanel(states, _saveStatePanel, HandleClicked);
		}

		public void InitEpisodeButtons(string[] episodeIds, Action<string> HandleClicked)
		{
			InitButtonPanel(episodeIds, _episodesPanel, HandleClicked);
		}

		private void InitButtonPanel(string[] ids, GameObject panel, Action<string> HandleClicked)
		{
			// This activates the panel's parent object, not the panel itself.
			panel.transform.parent.gameObject.SetActive(true);

			for(int i = 0; i < ids.Length; i++)
			{
				var id = ids[i];

				// Each id gets a new instance of _simpleButtonPrefab. The prefab must carry a
				// ButtonView component, or the next lines throw NullReferenceException.
				GameObject button = GameObject.Instantiate(_simpleButtonPrefab) as GameObject;

				ButtonView buttonView = button.GetComponent<ButtonView>();
				buttonView.Label.text = id;

				// The label text is read when the button is clicked, not when it is built, so the
				// callback gets whatever the label shows at that moment.
				buttonView.Button.onClick.AddListener(() => { HandleClicked(buttonView.Label.text); });

				// With worldPositionStays set to false, the button keeps the prefab's local layout
				// values under the panel.
				button.transform.SetParent(panel.transform, false);
			}
		}
	}
}
