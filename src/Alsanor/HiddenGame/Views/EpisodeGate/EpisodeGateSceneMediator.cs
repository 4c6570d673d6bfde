/*
 * Runs the episode gate screen. On registration it fills the view from the episode state and the
 * current episode, then starts a countdown to the next episode's unlock, but only once the time
 * service reports a valid time. Until then it shows an internet-required popup: its first button
 * retries SetupTimer and its second aborts back to the current episode. When a connection exists,
 * it also fades in a loading menu and requests a time update whose result re-enters
 * StartUpdateRoutine. View clicks are ignored until EnableEpisodeGateButtonsSignal fires, and
 * OnRemove undoes the listeners and back-button handler added in OnRegister and stops the
 * countdown.
 */
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player.Progress;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using Alsanor.HiddenGame.Service.CDNService;
using Alsanor.HiddenGame.Views.Common;
using Alsanor.HiddenGame.Views;
using UnityEngine;
using System;
using Alsanor.HiddenGame.Constants;
using System.Collections;
using UnityEngine.UI;
using Object = UnityEngine.Object;


namespace Alsanor.HiddenGame.Views.EpisodeGate
{
	public class EpisodeGateSceneMediator : strange.extensions.mediation.impl.Mediator
	{
		[Inject] public Alsanor.HiddenGame.Model.Player.Progress.Player Player { get; set; }

		[Inject] public EpisodeGateSceneView View { get; set; }

		[Inject] public Alsanor.HiddenGame.Service.Configuration.IEpisodeManager EpisodeManager { get; set; }

		[Inject] public LoadGlobalMapSceneSignal LoadGlobalMapSceneSignal { get; set; }

		[Inject] public TryUnlockNextEpisodeSignal TryUnlockNextEpisodeSignal { get; set; }

		[Inject] public TryPreorderNextEpisodeSignal TryPreorderNextEpisodeSignal { get; set; }

		[Inject] public LoadEpisodeSignal LoadEpisodeSignal { get; set; }

		[Inject] public Alsanor.HiddenGame.Service.Configuration.EpisodeGateConfigManager EpisodeGateConfigManager { get; set; }

		[Inject] public ShowTrailerSignal ShowTrailerSignal { get; set; }

		[Inject] public Alsanor.HiddenGame.Model.UI.UIFlowModel UIFlowModel { get; set; }

		[Inject] public CloseCurrentMainViewSignal CloseCurrentMainViewSignal { get; set; }

		[Inject] public EnableEpisodeGateButtonsSignal EnableEpisodeGateButtonsSignal { get; set; }

		[Inject] public Alsanor.HiddenGame.Service.ITimeService TimeService { get; set; }

		[Inject] public AwakeFromBackgroundSignal AwakeFromBackgroundSignal { get; set; }

		[Inject] public ShowGenericPopupSignal ShowGenericPopupSignal { get; set; }

		[Inject] public ShowLoadingMenuSignal ShowLoadingMenuSignal { get; set; }

		[Inject] public TrackFunnelSignal TrackFunnelSignal { get; set; }

		[Inject] public AAContentManager AAContentManager { get; set; }

		/// <summary>
		/// A new config is built on every read, so callers can set buttonStates on their copy
		/// without changing later reads. The callback order matches the popup's buttons: retry the
		/// timer first, abort second.
		/// </summary>
		PopupConfig Popup
		{
			get
			{
				return new PopupConfig
				{
					id = GenericPopUpId.InternetRequired,
					buttonCallbacks = new UnityEngine.Events.UnityAction[]
					{
						SetupTimer,
						Abort
					}
				};
			}
		}

		private Coroutine timerUpdate = null;

		public int PreorderPrice
		{
			get
			{
				return this.EpisodeGateConfigManager.PreorderPrice;
			}
		}
		/// <summary>
		/// Stays false until EnableEpisodeGateButtonsSignal fires; until then HandleButtonClicked
		/// drops every click.
		/// </summary>
		bool _enableButtons = false;

		public override void OnRegister()
		{
			SetupView();
			SetupTimer();
			AwakeFromBackgroundSignal.AddListener(HandleAwakeFromBackground);
			EnableEpisodeGateButtonsSignal.AddListener(EnableButtons);
			BackButtonView.PushBackButtonHandler(HandleBackButtonPressed);
		}

		/// <summary>
		/// Unity stops a behaviour's coroutines when it is disabled, so a countdown still recorded
		/// in timerUpdate is set up again here. A countdown that ended normally has already cleared
		/// the field and is not restarted.
		/// </summary>
		void OnEnable()
		{
			if (timerUpdate != null)
			{
				SetupTimer();
			}
		}


		public override void OnRemove()
		{
			View.ButtonClickedSignal.RemoveListener(HandleButtonClicked);
			EnableEpisodeGateButtonsSignal.RemoveListener(EnableButtons);
			AwakeFromBackgroundSignal.RemoveListener(HandleAwakeFromBackground);
			BackButtonView.PopBackButtonHandler(HandleBackButtonPressed);

			if (timerUpdate != null)
			{
				StopCoroutine(timerUpdate);
				timerUpdate = null;
			}
		}

		void HandleAwakeFromBackground()
		{
			SetupTimer();
		}

		void SetupView()
		{
			var state = EpisodeManager.GetEpisodeState();

			// Adds 2 to the current episode's index to get the gated episode's displayed number;
			// an index of 0 shows as 2.
			int displayedEpisodeNumber = EpisodeManager.GetEpisodeIndex(Player.CurrentEpisode.Id) + 2;
			string epiosdeTitle = Model.Localization.Localization.GetFormattedText("episode.with.number.label", displayedEpisodeNumber);


			bool isCutsceneAvailable = AAContentManager.IsCutsceneAvailable(Player.CurrentEpisodeId, Player.CurrentEpisode.Trailer.Id);
			View.Init(state, epiosdeTitle, isCutsceneAvailable);

			View.ButtonClickedSignal.AddListener(HandleButtonClicked);

			const string BOX_ART = "box_art";
			Sprite boxArt;
			if(Player.CurrentEpisode.Data.IconsDictionary.TryGetValue(BOX_ART, out boxArt))
			{
				View.imageBoxArt.sprite = boxArt;
			}

			// When the current episode is the first one, the preview button is hidden, overriding
			// the cutscene availability passed to View.Init above.
			if(Player.CurrentEpisode.Id == Player.AllEpisodeIds[0])
			{
				View.buttonPreview.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Bound to the popup's second button: hides the popup and reloads the current episode.
		/// </summary>
		void Abort()
		{
			ShowGenericPopupSignal.Dispatch(false, Popup);
			CloseGateAndReturnToLastEpisode();
		}

		void SetupTimer()
		{
			var config = Popup;
			if (TimeService.IsValid)
			{
				StartUpdateRoutine(TimeService.CurrentTime);
			}
			else
			{
				if (!AAContentManager.HasConnection)
				{
					// With no connection, both popup buttons are enabled. With a connection, retry
					// is disabled while the time update runs.
					config.buttonStates = new bool[] { true, true };
				}
				else
				{
					config.buttonStates = new bool[] { false, true };
					// The fade to the loading menu is dispatched one frame later by the routine
					// below.
					StartCoroutine(ShowDelayedLoadingScreenRoutine());
					// The fetched time is handed to StartUpdateRoutine on the main thread, and
					// that method checks validity again.
					TimeService.UpdateAsync().QueueOnMainThread(StartUpdateRoutine);
				}

				ShowGenericPopupSignal.Dispatch(true, config);
			}
		}

		IEnumerator ShowDelayedLoadingScreenRoutine()
		{
			yield return 0;
			ShowLoadingMenuSignal.Dispatch(LoadingState.FadeToLoadingMenu);
		}

		/// <summary>
		/// If the time is now valid, it ends the loading menu, hides the popup and starts the
		/// countdown. Otherwise it shows the popup again with both buttons enabled and fades to
		/// black.
		/// </summary>
		void StartUpdateRoutine(DateTime now)
		{
			if (TimeService.IsValid)
			{
				ShowLoadingMenuSignal.Dispatch(LoadingState.End);
				ShowGenericPopupSignal.Dispatch(false, new PopupConfig(GenericPopUpId.InternetRequired));

				// Kept so that OnRemove can stop the countdown and OnEnable can restart it.
				timerUpdate = StartCoroutine(UpdateRoutine());
			}
			else
			{
				PopupConfig config = Popup;
				config.buttonStates = new bool[] { true, true };
				ShowGenericPopupSignal.Dispatch(true, config);
				ShowLoadingMenuSignal.Dispatch(LoadingState.FadeToBlack);
			}
		}


		IEnumerator UpdateRoutine()
		{
			WaitForSeconds waitForOneSecond = new WaitForSeconds(1.0f);
			TimeSpan remainingTimeSpan = EpisodeGateConfigManager.RemainingUnlockTimeForNextEpisode(Player.CurrentEpisode.Id);
			TimeSpan previousTimespan = remainingTimeSpan;

			// The loop runs one extra tick after the remaining time reaches zero. With 1s left, it
			// displays 1s, then remaining becomes 0 while previous is still 1s, so it displays 0
			// with a freshly queried state before both values are zero and it exits.
			while (remainingTimeSpan > TimeSpan.Zero || previousTimespan > TimeSpan.Zero)
			{
				// The state is queried again each tick, so the panels switch when the gate's state
				// changes.
				View.UpdateDisplay(EpisodeManager.GetEpisodeState(), remainingTimeSpan);
				yield return waitForOneSecond;
				previousTimespan = remainingTimeSpan;
				remainingTimeSpan = EpisodeGateConfigManager.RemainingUnlockTimeForNextEpisode(Player.CurrentEpisode.Id);
			}

			// Cleared so that OnEnable does not restart a finished countdown.
			timerUpdate = null;
		}

		void EnableButtons()
		{
			_enableButtons = true;
		}

		void HandleButtonClicked(string buttonId)
		{
			if (!_enableButtons)
			{
				return;
			}

			// Cases are the GameObject names the view reports; renaming a button in the scene
			// breaks its action.
			switch (buttonId)
			{
				case "buttonPreorder":
					TryPreorderNextEpisodeSignal.Dispatch();
					break;
				case "buttonUnlock":
					TryUnlockNextEpisodeSignal.Dispatch();
					break;
				case "buttonPlay":
					TrackFunnelStepPlayNow();
					CloseCurrentMainViewSignal.Dispatch();

					AlsanorDebug.Log(Player.CurrentEpisodeId, EpisodeManager.GetNextEpisodeId(Player.CurrentEpisodeId));
					// Closes the gate view and loads the episode that follows the current one.
					LoadEpisodeSignal.Dispatch(EpisodeManager.GetNextEpisodeId(Player.CurrentEpisode.Id));
					break;
				case "buttonPreview":
					ShowTrailerSignal.Dispatch();
					break;
				case "buttonClose":
					CloseGateAndReturnToLastEpisode();
					break;
				default:
					break;
			}
		}

		private void HandleBackButtonPressed()
		{
			CloseGateAndReturnToLastEpisode();
		}
		/// <summary>
		/// Reloads the player's current episode, leaving the gate without advancing.
		/// </summary>
		private void CloseGateAndReturnToLastEpisode()
		{
			LoadEpisodeSignal.Dispatch(Player.CurrentEpisodeId);
		}

		private void TrackFunnelStepPlayNow()
		{
			TrackFunnelSignal.Dispatch(FunnelType.play_now_next_episode.ToString(), false);
		}
	}
}
