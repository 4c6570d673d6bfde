/*
 * Displays the top status bar: cash, energy as a count and a fill bar, badges, episode numbers and
 * an energy recharge countdown. It turns its button clicks into signals for the mediator. Init
 * must run before ShowMoreEnergyLabel, because it creates the Timer that drives the countdown
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.HiddenGame.Util;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Views.Common;
using strange.extensions.signal.impl;

namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class TopStatusBarView : BaseView
	{
		private const string ENERGY_LABEL = "{0}/{1}";
		private const string ENERGY_RECHARGE_TIME_LEFT_FORMAT = "{0:00}:{1:00}";

		[SerializeField] private Text _cashLabel;
		[SerializeField] private Text _energyLabel;
		[SerializeField] private RectTransform _moreEnergyPanel;
		[SerializeField] private Text _moreEnergyLabel;
		[SerializeField] private Image _energyProgressBar;
		[SerializeField] private Text _badgeLabel;
		[SerializeField] private Image _badgeGlow;
		[SerializeField] private Animation _badgeGainedAnimation;
		[SerializeField] private Button _globalMapButton;
		public Text PreviousEpisodeLabel;
		public Text CurrentEpisodeLabel;
		public Text NextEpisodeLabel;
		[SerializeField] private Button _optionButton;
		[SerializeField] private PointerListener _EnergyButton;
		[SerializeField] private Button _CashButton;

		private Timer _moreEnergyLabelUpdateTimer;

		internal Signal OnEnergyButtonPressed = new Signal();
		internal Signal OnCashButtonPressed = new Signal();
		internal Signal OnOptionButtonPressed = new Signal();
		internal Signal OnGlobalMapButtonPressed = new Signal();

		public string CashLabel
		{
			set { _cashLabel.text = value; }
		}

		public string EnergyLabel
		{
			set
			{
				// Shows the given value over the maximum player energy constant.
				_energyLabel.text = string.Format(ENERGY_LABEL, value, GameConstants.MAX_PLAYER_ENERGY);
			}
		}

		public float EnergyProgressBar
		{
			// Clamps to 0–1, so values outside that range still draw an empty or full bar.
			set { _energyProgressBar.fillAmount = Mathf.Clamp(value, 0.0f, 1.0f); }
		}

		public string BadgeLabel
		{
			set { _badgeLabel.text = value; }
		}

		/// <summary>
		/// Updates the badge count before playing the gained animation, so the new value appears
		/// with it.
		/// </summary>
		public void PlayBadgeGainedAnimation(int badge)
		{
			BadgeLabel = badge.ToString();

			_badgeGainedAnimation.Play();
		}

		public override void Init()
		{
			// The timer is tied to this view. ShowMoreEnergyLabel depends on it existing.
			_moreEnergyLabelUpdateTimer = new Timer(this);

			_optionButton.onClick.AddListener(() => { OnOptionButtonPressed.Dispatch(); } );
			_globalMapButton.onClick.AddListener(() => { OnGlobalMapButtonPressed.Dispatch(); } );
			_EnergyButton.onClick.AddListener((a) => { OnEnergyButtonPressed.Dispatch(); } );
			_CashButton.onClick.AddListener(() => { OnCashButtonPressed.Dispatch(); } );
			
			var glowColor = _badgeGlow.color;
			// Starts the badge glow fully transparent.
			glowColor.a  = 0;
			_badgeGlow.color = glowColor;
		}

		public void ShowMoreEnergyLabel(int seconds)
		{
			// Does nothing while the bar is inactive. The panel stays in whatever state it was
			// left.
			if(gameObject.activeInHierarchy)
			{
				_moreEnergyPanel.gameObject.SetActive(true);
				_moreEnergyLabelUpdateTimer.StartTimer(seconds, HandleMoreEnergyLabelTimerUpdate, updateInterval: 1.0f, repeatEternally: true, pause: true);
			}
		}

		private void HandleMoreEnergyLabelTimerUpdate(Timer timer)
		{
			// Whole minutes include the hours, so 1 h 5 min 7 s shows "65:07".
			var remainingTime = timer.RemainingTime;

			_moreEnergyLabel.text = string.Format(
				ENERGY_RECHARGE_TIME_LEFT_FORMAT,
				(long) remainingTime.TotalMinutes,
				remainingTime.Seconds);
		}

		public void HideMoreEnergyLabel()
		{
			_moreEnergyPanel.gameObject.SetActive(false);
		}
	}
}
