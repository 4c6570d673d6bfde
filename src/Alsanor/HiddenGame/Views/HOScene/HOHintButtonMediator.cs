/*
 * Drives a hint or super-hint button from the player's charges and two timers. Clicking while
 * unpaused with at least one unfound item dispatches the hint signal, disables the button and
 * starts a cooldown timer. That timer's progress fills the bar, and its expiry re-enables the
 * button if charges remain. Regular-hint buttons also run an idle timer: finding an item or
 * starting a game restarts it, each missed click advances it by one, and when it ends the button
 * plays a nudge animation and restarts it. A tap while the button is disabled and out of cooldown
 * opens the shop.
 */
using System.Collections;
using System.Linq;
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Util;

namespace Alsanor.HiddenGame.Views.HOScene
{
	public class HOHintButtonMediator : Mediator
	{
		[Inject]
		public HOHintButtonView View{ get; set;}
		
		[Inject]
		public HOHintSignal HOHintSignal{ get; set;}

		[Inject]
		public HOSuperHintSignal HOSuperHintSignal{ get; set;}

		[Inject]
		public HOShowShopMenuSignal HOShowShopMenuSignal{ get; set;}

		[Inject]
		public HOUpdateHintChargesSignal HOUpdateHintChargesSignal{ get; set;}

		[Inject]
		public Player Player{ get; set;}

		[Inject]
		public HOGameModel HOGameModel{ get; set;}

		[Inject]
		public TutorialConfigManager TutorialConfigManager{ get; set;}
		
		[Inject]
		public HOItemFoundSignal HOItemFoundSignal{ get; set;}
		
		[Inject]
		public HOMissedClickSignal HOMissedClickSignal{ get; set;}
		
		[Inject]
		public HOStartGameSignal HOStartGameSignal{ get; set;}
		
		private Timer _buttonTimer = new Timer();
		private Timer _hintTimer = new Timer();
		
		public override void OnRegister()
		{
			// Starts with no cooldown; the button is enabled only if the charge count is above
			// zero.
			UpdateHintButton(true, View.isSuperHint);
			
			View.OnHintButtonClicked.AddListener(HintButtonClicked);
			
			// Taps reported by the view's pointer listener go to CheckOutOfHints, which opens the
			// shop only when the button is disabled and no cooldown is running.
			View.GetComponent<PointerListener>().onClick.AddListener(CheckOutOfHints);
			
			HOUpdateHintChargesSignal.AddListener(UpdateHintCharges);
			
			if(!View.isSuperHint)
			{
				HOItemFoundSignal.AddListener(ItemFound);
				HOMissedClickSignal.AddListener(ReduceHintTimer);
				HOStartGameSignal.AddListener(RestartHintTimer);
			}
		}
		
		public override void OnRemove()
		{
			_buttonTimer.StopTimer();
			_hintTimer.StopTimer();
			
			View.OnHintButtonClicked.RemoveListener(HintButtonClicked);
			
			HOUpdateHintChargesSignal.RemoveListener(UpdateHintCharges);
			
			if(!View.isSuperHint)
			{
				HOItemFoundSignal.RemoveListener(ItemFound);
				HOMissedClickSignal.RemoveListener(ReduceHintTimer);
				HOStartGameSignal.RemoveListener(RestartHintTimer);
			}
		}
		
		private void HintButtonClicked(bool isSuperHint)
		{
			// Ignored while paused or when every active slot is null, meaning nothing is left to
			// hint at. Charges are checked through HintAvailable, which disables the button at
			// zero.
			if(HOGameModel.Paused || HOGameModel.ActiveObjects.All(activeObj => activeObj == null))
			{
				return;
			}
			
			if(!isSuperHint)
			{
				// A regular hint also restarts the idle nudge timer, so the nudge does not play
				// right after use.
				RestartHintTimer();
				
				HOHintSignal.Dispatch();
			}
			else{
				
				HOSuperHintSignal.Dispatch();
			}
			
			
			UpdateHintButton(false, View.isSuperHint);
		}
		
		private void CheckOutOfHints(PointerListener listener)
		{
			// Opens the shop only when unpaused, with the cooldown over (0 seconds or less
			// remaining) and the button disabled.
			if(!HOGameModel.Paused && _buttonTimer.RemainingTime.TotalSeconds <= 0 && !View.HintAvailable)
			{
				HOShowShopMenuSignal.Dispatch(View.isSuperHint ? PlayerItem.SuperHint : PlayerItem.Hint);
			}	
		}
		
		private void UpdateHintButton(bool status, bool isSuperHint)
		{
			if(status)
			{
				_buttonTimer.StopTimer();
			}
			else
			{
				// Disabling starts a cooldown of View.CoolDownTime, with UpdateProgressBar and
				// ButtonTimerTimedUp as its callbacks.
				_buttonTimer.StartTimer(View.CoolDownTime, UpdateProgressBar, ButtonTimerTimedUp);
			}

			int currentValue = isSuperHint ? Player.SuperHintCharge : Player.RegularHintCharge;
			View.Charges = currentValue;
			// For example, status true with 0 charges leaves the button disabled, and status false
			// disables it even with 3 charges.
			View.HintAvailable = status && currentValue > 0;
		}
		
		private void UpdateHintCharges()
		{
			int currentValue = View.isSuperHint ? Player.SuperHintCharge : Player.RegularHintCharge; 

			// Only a changed count updates the label and availability and plays the nudge.
			if(View.Charges != currentValue)
			{
				View.Charges = currentValue;
				View.HintAvailable = currentValue > 0;
				TriggerHintAnimation();
			}
		}
		
		private void UpdateProgressBar(Timer timer)
		{
			View.UpdateProgressBar(timer.Progress);
		}
		
		private void ButtonTimerTimedUp()
		{
			UpdateHintButton(true, View.isSuperHint);
		}
		
		private void ItemFound(string name, bool status)
		{
			RestartHintTimer();
		}
		
		private void RestartHintTimer()
		{
			// Stops a running AnimateHint so that its end does not restart the timer a second
			// time. The clip is sampled at frame 0 before stopping so the button is left in its
			// resting pose.
			StopAllCoroutines();
			
			
			
			View.gameObject.SampleAnimation(View.animation.clip, 0);
			View.animation.Stop();
			_hintTimer.StopTimer();
			
			// Idle timer of HintCoolDownTime (12 by default in the view); TriggerHintAnimation
			// runs when it ends.
			_hintTimer.StartTimer(View.HintCoolDownTime, TriggerHintAnimation, 0, false);
		}
		
		private void ReduceHintTimer()
		{
			_hintTimer.ElapsedTimeInSeconds++;
		}
		
		private void TriggerHintAnimation()
		{
			// Coroutines cannot start on an inactive object, so the nudge is skipped while hidden.
			// Nothing then restarts the idle timer until an item is found or a game starts.
			if(gameObject.activeInHierarchy)
			{
				StartCoroutine(AnimateHint());
			}
		}
		
		private IEnumerator AnimateHint()
		{
			View.animation.Play();
			
			// Plays for HintAnimationTime (4 by default) seconds, then restarts the idle cycle.
			yield return new UnityEngine.WaitForSeconds(View.HintAnimationTime);
			View.animation.Stop();
			
			RestartHintTimer();
		}
	}
}
