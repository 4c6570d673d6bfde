/*
 * Mediates the top status bar. It keeps the cash, energy, badge and episode number displays in
 * step with the player and episode progress, and turns the view's button signals into menu, shop
 * and map requests. OnRegister subscribes to the view and game signals, calls View.Init, then
 * pushes the current values; OnRemove unsubscribes from the same set. The energy recharge
 * countdown depends on a valid time service. If that service is not yet valid, a single polling
 * coroutine, guarded by timerCheckCoroutineRunning, retries once it becomes valid.
 */
using Alsanor.HiddenGame.Service.Configuration;
using System;
using Alsanor.HiddenGame.Model;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Util;
using Player = Alsanor.HiddenGame.Model.Player.Progress.Player;
using Alsanor.HiddenGame.Controller;
using Alsanor.Threadsafe;
using System.Collections;
using UnityEngine;
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Constants;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class TopStatusBarMediator : Mediator
	{
		[Inject] public TopStatusBarView View { get; set; }

		[Inject] public PlayerUpdatedSignal PlayerUpdatedSignal { get; set; }
		[Inject] public EpisodeProgressUpdatedSignal EpisodeProgressUpdatedSignal { get; set; }

		[Inject] public ShowSettingsMenuSignal ShowSettingsMenuSignal { get; set; }
		[Inject] public LoadGlobalMapSceneSignal LoadGlobalMapSceneSignal { get; set; }
		[Inject] public ShowBadgeEarnedAnimationSignal ShowBadgeEarnedAnimationSignal { get; set; }
		[Inject] public ShowItemShopSignal ShowItemShopSignal { get; set; }
		[Inject] public SetBadgesSignal SetBadgesSignal { get; set; }
		[Inject] public Player Player { get; set; }
		[Inject] public PlaySFXSignal PlaySFXSignal { get; set; }
		[Inject] public IEpisodeManager EpisodeManager { get; set; }
		[Inject] public GameState GameState { get; set; }
		[Inject] public ITimeService TimeService { get; set; }

		/// <summary>
		/// Prevents a second wait coroutine from starting while one is already polling the time
		/// service.
		/// </summary>
		private bool timerCheckCoroutineRunning = false;

		public override void OnRegister()
		{
			View.OnEnergyButtonPressed.AddListener(EnergyButtonPressed);
			View.OnCashButtonPressed.AddListener(CashButtonPressed);
			View.OnOptionButtonPressed.AddListener(OptionButtonPressed);
			View.OnGlobalMapButtonPressed.AddListener(HomeButtonPressed);

			PlayerUpdatedSignal.AddListener(HandlePlayerUpdated);
			EpisodeProgressUpdatedSignal.AddListener(HandleEpisodeProgressUpdated);

			ShowBadgeEarnedAnimationSignal.AddListener(View.PlayBadgeGainedAnimation);

			// Init must run before HandlePlayerUpdated, because it creates the timer that
			// ShowMoreEnergyLabel uses.
			View.Init();

			HandlePlayerUpdated(Player);
			HandleEpisodeProgressUpdated(Player.CurrentEpisode.Progress);
			SetBadgesSignal.AddListener(HandleSetBadges);
		}

		public override void OnRemove()
		{
			View.OnEnergyButtonPressed.RemoveListener(EnergyButtonPressed);
			View.OnCashButtonPressed.RemoveListener(CashButtonPressed);
			View.OnOptionButtonPressed.RemoveListener(OptionButtonPressed);
			View.OnGlobalMapButtonPressed.RemoveListener(HomeButtonPressed);

			PlayerUpdatedSignal.RemoveListener(HandlePlayerUpdated);
			EpisodeProgressUpdatedSignal.RemoveListener(HandleEpisodeProgressUpdated);

			ShowBadgeEarnedAnimationSignal.RemoveListener(View.PlayBadgeGainedAnimation);
			SetBadgesSignal.RemoveListener(HandleSetBadges);
		}

		private void OnEnable()
		{
			// Guards against an enable that happens before View has been injected.
			if (View != null)
			{
				HandlePlayerUpdated(Player);
			}
		}

		private void HandleEpisodeProgressUpdated(EpisodeProgress episodeProgress)
		{
			var badges = episodeProgress.BadgesToUse;
			// While badge updates are delayed, the label keeps showing the hidden object game's
			// starting badge count instead of the episode's current value.
			if (GameState.DelayBadgeUpdate)
			{
				badges = GameState.HOGameModel.StartingBadges;
			}
			else
			{
				badges = episodeProgress.BadgesToUse;
			}
			View.BadgeLabel = badges.ToString();
		}

		private void HandleSetBadges(int numBadges)
		{
			View.BadgeLabel = numBadges.ToString();
		}

		private void HandlePlayerUpdated(Player player)
		{
			View.CashLabel = player.Cash.ToString();
			View.EnergyLabel = player.Energy.ToString();
			// The float cast avoids integer division, which would give 0 for any energy below the
			// maximum. A player at half the maximum gets 0.5.
			View.EnergyProgressBar = (float)player.Energy / GameConstants.MAX_PLAYER_ENERGY;

			UpdateMoreEnergyTimer();

			DisplayEpisodeNumber();
		}

		private void UpdateMoreEnergyTimer()
		{
			if(!Player.FullEnergy)
			{
				// The recharge label is still shown with the current values. The coroutine
				// refreshes it once the time service becomes valid, and it can start only on an
				// active object.
				if(!TimeService.IsValid && !timerCheckCoroutineRunning && gameObject.activeInHierarchy)
				{
					StartCoroutine((UpdateEnergyTimerWhenTimeIsValid()));
				}
				// Passes the recharge date minus the current epoch time as the seconds count for
				// the countdown.
				View.ShowMoreEnergyLabel(Player.NextEnergyRechargeDate - Alsanor.Threadsafe.Time.EpochTime(TimeService.CurrentTime));
			}
			else
			{
				View.HideMoreEnergyLabel();
			}
		}

		private IEnumerator UpdateEnergyTimerWhenTimeIsValid()
		{
			timerCheckCoroutineRunning = true;
			while(!TimeService.IsValid)
			{
				// Polls once per second, then clears the flag and recomputes the countdown.
				yield return new WaitForSeconds(1);
			}
			timerCheckCoroutineRunning = false;
			UpdateMoreEnergyTimer();
		}

		private void DisplayEpisodeNumber()
		{
			// Episode indexes are zero-based, so index 4 shows "05". A previous or next index of
			// -1 becomes 0 and leaves that label empty.
			View.CurrentEpisodeLabel.text = (EpisodeManager.GetEpisodeIndex(Player.CurrentEpisodeId) + 1).ToString("00");

			var previousEpisodeNumber = EpisodeManager.GetPreviousEpisodeIndex(Player.CurrentEpisodeId) + 1;
			View.PreviousEpisodeLabel.text = previousEpisodeNumber == 0 ? string.Empty : previousEpisodeNumber.ToString("00");

			var nextEpisodeNumber = EpisodeManager.GetNextEpisodeIndex(Player.CurrentEpisodeId) + 1;
			View.NextEpisodeLabel.text = nextEpisodeNumber == 0 ? string.Empty : nextEpisodeNumber.ToString("00");
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			// When the app resumes, the countdown is recomputed because time has passed while it
			// was paused.
			if(!pauseStatus)
			{
				UpdateMoreEnergyTimer();
			}
		}

		private void HomeButtonPressed()
		{
			PlaySFXSignal.Dispatch("tap_open");
			LoadGlobalMapSceneSignal.Dispatch();
		}

		private void EnergyButtonPressed()
		{
			// Opens the item shop on the matching category. The same call with the Cash category
			// serves the cash button.
			ShowItemShopSignal.Dispatch(ItemShopProductCategory.Energy, false);
		}

		private void CashButtonPressed()
		{
			ShowItemShopSignal.Dispatch(ItemShopProductCategory.Cash, false);
		}

		private void OptionButtonPressed()
		{
			ShowSettingsMenuSignal.Dispatch();
		}
	}
}
