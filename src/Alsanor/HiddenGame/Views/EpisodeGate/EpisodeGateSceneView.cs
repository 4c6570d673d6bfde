/*
 * Holds the episode gate widgets and reports clicks as button GameObject names through
 * ButtonClickedSignal. Init wires the click listeners and titles, then applies the state.
 * UpdateDisplay, called on each countdown tick, applies the state again and writes the remaining
 * time to the timer matching the visible panel.
 */
using UnityEngine;
using UnityEngine.UI;
using LocalizationExtensions = UnityEngine.UI.LocalizationExtensions;
using Alsanor.HiddenGame.Service.Configuration;
using strange.extensions.signal.impl;


namespace Alsanor.HiddenGame.Views.EpisodeGate
{
	public class EpisodeGateSceneView : strange.extensions.mediation.impl.View
	{
		public Signal<string> ButtonClickedSignal = new Signal<string>();
		public Image imageBoxArt;
		public Button buttonPlay;
		public Button buttonUnlock;
		public Button buttonPreorder;
		public Button buttonPreview;
		public Button[] buttonsClose;
		public GameObject panelPreorder;
		public GameObject panelUnlock;
		public GameObject panelAvailable;
		public GameObject panelPurchasedLabel;
		public Text labelEpisodeTitle;
		public Text labelPanelAvailableEpisodeTitle;
		public Text labelEarlyAccess;

		[SerializeField] EpisodeGateTimerView[] timerViews = null;
		EpisodeGateTimerView activeTimerDisplay = null;

		public void UpdateDisplay(EpisodeGateState state, System.TimeSpan timeLeft)
		{
			UpdateState(state);
			activeTimerDisplay.SetTime(timeLeft);
		}

		void UpdateState(EpisodeGateState state)
		{
			panelUnlock.SetActive(state.showUnlock);
			panelPreorder.SetActive(state.showPreorder);
			panelAvailable.SetActive(state.showAvailable);
			panelPurchasedLabel.SetActive(state.wasPreordered);

			// Uses the first timer view while the unlock panel is active, otherwise the second, so
			// timerViews needs at least two entries.
			activeTimerDisplay = panelUnlock.activeSelf ? timerViews[0] : timerViews[1];

			// The unlock and preorder buttons both show the same state.price.
			LocalizationExtensions.GetLabel(buttonUnlock).text = state.price.ToString();
			LocalizationExtensions.GetLabel(buttonPreorder).text = state.price.ToString();
			// Once preordered, the preorder button is hidden while the purchased label is shown.
			buttonPreorder.gameObject.SetActive(!state.wasPreordered);
			labelEarlyAccess.text = state.earlyAccessText;
		}

		public void Init(EpisodeGateState state, string episodeTitle, bool showPreviewButton)
		{
			buttonUnlock.onClick.AddListener(() => HandleButtonClicked(buttonUnlock));
			buttonPreorder.onClick.AddListener(() => HandleButtonClicked(buttonPreorder));
			buttonPreview.onClick.AddListener(() => HandleButtonClicked(buttonPreview));
			buttonPlay.onClick.AddListener(() => HandleButtonClicked(buttonPlay));

			buttonPreview.gameObject.SetActive(showPreviewButton);

			foreach (Button buttonClose in buttonsClose)
			{
				// Each lambda captures its own loop variable, so every close button reports its
				// own name; the mediator acts on the name buttonClose.
				buttonClose.onClick.AddListener(() => HandleButtonClicked(buttonClose));
			}

			labelEpisodeTitle.text = episodeTitle;
			labelPanelAvailableEpisodeTitle.text = episodeTitle;

			labelEarlyAccess.text = state.earlyAccessText;

			UpdateState(state);
		}

		void HandlePointerDown(PointerListener listener)
		{
			ButtonClickedSignal.Dispatch(listener.name);
		}

		void HandleButtonClicked(Button button)
		{
			ButtonClickedSignal.Dispatch(button.name);
		}
	}
}
