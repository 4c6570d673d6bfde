/*
 * Draws the hidden-object HUD: item name slots, the mirrored score-multiplier bar, the pause popup
 * and the clue-found popup. All of these share one legacy Animation, whose "HUDPause" clip slides
 * the HUD. User input is raised as signals for the mediator (pause, quit, skip, completion)
 * instead of being acted on here. A clue passes through three stages, driven by the clue view's
 * screen-tap signal: ShowClueFoundEffect listens for a skip tap, ShowClueFoundMenu swaps that for
 * a completion tap, and CompleteClueFound plays the disappear clip, then unpauses, signals
 * completion and invokes the stored callback with the container id.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Views.Common;
using Alsanor.HiddenGame.Views.Puzzle;

namespace Alsanor.HiddenGame.Views.HOScene
{
	/// <summary>
	/// Represents the hud in the hidden object entity scene.
	/// </summary>
	public class HOHudView : BaseView
	{
		private const string ANIMATION_APPEAR = "ClueFoundAppear";
		private const string ANIMATION_DISAPPEAR = "ClueFoundDissappear";
		private const string ANIMATION_HUD_PAUSE = "HUDPause";
		
		[Inject]
		public HOGameModel HOGameModel{ get; set;}

		/// <summary>
		/// Internal signals the mediator subscribes to; this view only dispatches them.
		/// </summary>
		internal Signal<bool> PauseStateChangeSignal = new Signal<bool>();
		internal Signal SkipClueFoundEffectSignal = new Signal();
		internal Signal ClueFoundCompleted = new Signal();
		internal Signal QuitSignal = new Signal();
		
		public Text[] _itemSlots;
		[SerializeField]
		private Image _multiplierBar;

		[SerializeField]
		public Button _pauseButton;

		[SerializeField]
		private PuzzlePopupView _pauseView;

		[SerializeField]
		private ClueFoundView _clueFoundView;

		public GameObject randomRewardSlot;
		private Action<string> _clueFoundCallback;
		private string _clueId;
		private Clue _currentClue;
		
		protected override void Start()
		{
			base.Start();

			_multiplierBar.fillAmount = 0;

			////Register Buttons
			_pauseButton.onClick.AddListener(() => PauseStateChangeSignal.Dispatch(true));
			// Both popups start hidden without animation, which snaps the HUD to its unpaused
			// pose.
			TogglePopupMenu(_pauseView, false, false);
			_pauseView.ContinueButtonClickedSignal.AddListener(() => PauseStateChangeSignal.Dispatch(false));
			_pauseView.QuitButtonClickedSignal.AddListener(() => QuitSignal.Dispatch());
			
			////Setup HOClueFoundView
			TogglePopupMenu(_clueFoundView, false, false);
		}
		
		public void TogglePauseMenu(bool status, bool animate = true)
		{
			TogglePopupMenu(_pauseView, status, animate);
		}

		/// <summary>
		/// Pass a null view to move only the HUD. The HUD clip runs forward when opening and
		/// backward when closing. With animate, opening starts at time 0 and plays to 1, and
		/// closing starts at 1 and plays back to 0. Without animate, the time is set to the end
		/// pose (1 open, 0 closed), so the clip finishes at once. Blend with weight 1 over 0
		/// seconds applies it immediately; with hideHud false the clip is only stopped.
		/// </summary>
		private void TogglePopupMenu(BaseView view, bool status, bool animate, bool hideHud = true)
		{
			if(view != null)
			{
				view.gameObject.SetActive(status);
			}

			// animate the menu
			animation.Stop(ANIMATION_HUD_PAUSE);
			animation[ANIMATION_HUD_PAUSE].speed = status ? 1 : -1;
			
			if(hideHud)
			{
				if(animate)
				{
					animation[ANIMATION_HUD_PAUSE].normalizedTime = status ? 0 : 1;
				}
				else
				{
					animation[ANIMATION_HUD_PAUSE].normalizedTime = status ? 1 : 0;
				}
				
				animation.Blend(ANIMATION_HUD_PAUSE, 1, 0);
			}
		}
		
		/// <summary>
		/// A remaining progress of 0.25 is shown as a fill of 0.75.
		/// </summary>
		public void UpdateMultiplierBar(float currentValue)
		{
			if(_multiplierBar != null)
			{
				//Since progress bar is mirrored we have to reverse the progress
				_multiplierBar.fillAmount = 1 - currentValue;
			}
		}
		
		public void UpdateItems(string[] itemTexts)
		{
			// Any item update also activates the HUD.
			gameObject.SetActive(true);
			
			// Stops at the shorter of the two arrays; extra slots keep their old contents.
			for(var i = 0; i < _itemSlots.Length && i < itemTexts.Length; i++)
			{
				bool status = itemTexts[i] != null;
				
				// A null entry fades the text and the first Image under the slot's parent to
				// transparent with a 0-second cross-fade, instead of disabling them.
				_itemSlots[i].CrossFadeAlpha(status ? 1 : 0, 0, true);
				_itemSlots[i].transform.parent.GetComponentsInChildren<Image>(true)[0]
					.CrossFadeAlpha(status ? 1 : 0, 0, true);
				
				// The drop animation replays only when a slot gets a new name, so repeating the
				// same list does not re-animate.
				if(status && _itemSlots[i].text != itemTexts[i])
				{
					_itemSlots[i].transform.parent.animation["WordDrop"].normalizedTime = 0;
					_itemSlots[i].transform.parent.animation.Play("WordDrop");
				}
				
				_itemSlots[i].text = status ? itemTexts[i] : string.Empty;
			}
		}

		public void ShowClueFoundEffect(HOItemFoundAnimationInfo info, Action<string> callback)
		{
			_clueFoundView.StartClueFoundEffect();
			// The caption is localized with the scene's CompleteId and the clue id joined by a
			// dot, the same key scheme the HUD mediator uses for item names.
			_clueFoundView.SetupClue(Localization.GetText(HOGameModel.Scene.CompleteId + '.' + info.clue.Id), info.clue.Sprite, (int)info.clue.AnimationType);

			_clueId = info.ho.Id;
			_currentClue = info.clue;
			_clueFoundCallback = callback;

			// Clears any completion tap left from an earlier clue and arms a skip tap. The stored
			// id, clue and callback are overwritten for this clue.
			_clueFoundView.ScreenTappedSignal.RemoveListener(CompleteClueFound);
			_clueFoundView.ScreenTappedSignal.AddListener(OnSkip);
		}

		private void OnSkip()
		{
			_clueFoundView.ScreenTappedSignal.RemoveListener(OnSkip);
			// Removes itself first so a second tap cannot skip twice; ShowClueFoundMenu then arms
			// the completion tap.
			_clueFoundView.SkipAnimation();

			SkipClueFoundEffectSignal.Dispatch();

			ShowClueFoundMenu();
		}
		
		public void ShowClueFoundMenu()
		{
			// Both OnSkip and the mediator's popup signal call this, so it returns if the clue
			// view reports its popup active, leaving the tap listener and appear clip alone.
			if(_clueFoundView.IsPopupActive)
			{
				return;
			}
			
			_clueFoundView.ScreenTappedSignal.RemoveListener(OnSkip);
			_clueFoundView.ScreenTappedSignal.AddListener(CompleteClueFound);
			
			_clueFoundView.ShowFrame(true);
			animation.Play(ANIMATION_APPEAR);
			TogglePopupMenu(null, true, true);
		}

		private void CompleteClueFound()
		{
			_clueFoundView.ScreenTappedSignal.RemoveListener(CompleteClueFound);
			StartCoroutine(HideClueFoundMenuRoutine());
		}
		
		private IEnumerator HideClueFoundMenuRoutine()
		{
			// Captures the clue so that, if ShowClueFoundEffect starts another clue while the clip
			// plays, the loop exits and this routine ends without unpausing or calling back for
			// the old one.
			var clue = _currentClue;
			
			animation.Play(ANIMATION_DISAPPEAR);
			while(animation.IsPlaying(ANIMATION_DISAPPEAR) && clue == _currentClue) yield return null;
			
			if(clue == _currentClue)
			{
				AlsanorDebug.LogWarning(clue, _currentClue);
				TogglePopupMenu(null, false, true);
				// The HUD slides back first. Unpause then goes through the same signal as the
				// pause menu's continue button, which in the mediator also plays the close sound
				// and closes that menu. Next, completion is announced, and the callback gets the
				// container id saved in ShowClueFoundEffect.
				PauseStateChangeSignal.Dispatch(false);
				ClueFoundCompleted.Dispatch();
				_clueFoundView.ShowFrame(false);
				
				if (_clueFoundCallback != null)
				{
					_clueFoundCallback(_clueId);
				}
			}
		}
	}
}
