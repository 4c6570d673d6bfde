/*
 * Unity view for one hint button. It forwards clicks as a signal carrying whether it is the
 * super-hint button, shows the charge count and cooldown fill, and exposes inspector-set timings
 * to its mediator.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.HiddenGame.Views.HOScene
{
	public class HOHintButtonView : View
    {
		[SerializeField]
		public Button _hintButton;

		[SerializeField]
		private int _coolDownTime;

		[SerializeField]
		private Image _progressBar;
		
		[SerializeField]
		private Text _chargesLabel;
		
		public int HintCoolDownTime = 12;
		public int HintAnimationTime = 4;

		private int _charges;

		public bool isSuperHint;

		internal Signal<bool> OnHintButtonClicked = new Signal<bool>();
		
		internal int Charges
		{
			get
			{
				return _charges;
			}
			set
			{
				// Setting the count also rewrites the label, so the shown number follows this
				// property.
				_charges = value;
				_chargesLabel.text = _charges.ToString();
			}
		}
		
		internal int CoolDownTime
		{
			get
			{
				return _coolDownTime;
			}
		}
		
		protected override void Awake()
		{
			_hintButton.onClick.AddListener(HintButtonClicked);
		}
		
		/// <summary>
		/// Availability is the Button component's enabled flag; while it is false, clicks do not
		/// reach HintButtonClicked.
		/// </summary>
		internal bool HintAvailable
		{
			get
			{
				return _hintButton.enabled;
			}
			set
			{
				_hintButton.enabled = value;
			}
		}
		
		private void HintButtonClicked()
		{
			OnHintButtonClicked.Dispatch(isSuperHint);
		}
		
		internal void UpdateProgressBar(float percentage)
		{
			// Fill from 0 to 1, fed from the cooldown timer's progress.
			_progressBar.fillAmount = percentage;
		}
    }
}
