/*
 * Connects the hidden-object HUD view to game-wide signals. The HUD stays hidden until the start
 * signal. Start then shows the view, subscribes to per-frame ticks to refresh the multiplier bar
 * and pushes a back-button handler; end and quit undo those two hooks. For a clue, the clue signal
 * pauses the game and sets a flag, the effect and popup signals drive the view, and the completed
 * signal restores audio and clears the flag; the view raises that signal itself. Pause requests
 * from the view's button, the app being suspended or the back button all go through
 * PauseStateChanged, which plays a sound, dispatches the pause signal and toggles the pause menu.
 */
using System.Linq;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Tutorial;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using strange.extensions.mediation.impl;

namespace Alsanor.HiddenGame.Views.HOScene
{
	public class HOHudMediator : Mediator
	{
		[Inject]
		public HOHudView View{ get; set;}
		
		[Inject]
		public HOUpdateItemsSignal HOUpdateItemsSignal{ get; set;}
		
		[Inject]
		public HOClueFoundSignal HOClueFoundSignal{ get; set;}

		[Inject]
		public HOSetupClueFoundEffectSignal HOSetupClueFoundEffectSignal{ get; set;}
		
		[Inject]
		public HOShowClueFoundPopupSignal HOShowClueFoundPopupSignal{ get; set;}

		[Inject]
		public HOSkipClueFoundEffectSignal HOSkipClueFoundEffectSignal{ get; set;}
		
		[Inject]
		public HOClueFoundCompletedSignal HOClueFoundCompletedSignal{ get; set;}
		
		[Inject]
		public HOStartGameSignal HOStartGameSignal{ get; set;}
		
		[Inject]
		public HOEndGameSignal HOEndGameSignal{ get; set;}
		
		[Inject]
		public HOPauseSignal HOPauseSignal{ get; set;}
		
		[Inject]
		public HOQuitSignal HOQuitSignal{ get; set;}
		
		[Inject]
		public HOGameModel HOGameModel{ get; set;}

		[Inject]
		public PlaySFXSignal PlaySFXSignal{ get; set;}
		
		[Inject]
		public FadeGameAudioSignal FadeGameAudioSignal{ get; set;}

		[Inject]
		public TutorialConfigManager TutorialConfigManager{ get; set;}
		
		[Inject]
		public ITickService TickService{ get; set;}

		private bool _clueFoundShowing;
		
		public override void OnRegister()
		{
			// Deactivates this object at registration; GameStarts later activates the view's
			// object.
			gameObject.SetActive(false);
			
			HOStartGameSignal.AddListener(GameStarts);
			HOEndGameSignal.AddListener(GameEnds);
			HOUpdateItemsSignal.AddListener(UpdateItemSlots);
			HOClueFoundSignal.AddListener(ClueFound);
			HOSetupClueFoundEffectSignal.AddListener(SetupClueFoundEffect);
			HOShowClueFoundPopupSignal.AddListener(ShowClueFoundPopup);
			HOClueFoundCompletedSignal.AddListener(ShowClueFoundPopupCompleted);
			
			View.PauseStateChangeSignal.AddListener(PauseStateChanged);
			View.QuitSignal.AddListener(HandleQuit);
			
			View.AppPauseStatusChangedSignal.AddListener(ApplicationPaused);
			View.SkipClueFoundEffectSignal.AddListener(OnSkip);

			// The view's completion signal is forwarded to the global completed signal, so
			// ShowClueFoundPopupCompleted runs for clues finished in this HUD as well as for any
			// other dispatch of that signal.
			View.ClueFoundCompleted.AddListener(HOClueFoundCompletedSignal.Dispatch);
		}
		
		public override void OnRemove()
		{
			HOStartGameSignal.RemoveListener(GameStarts);
			HOEndGameSignal.RemoveListener(GameEnds);
			HOUpdateItemsSignal.RemoveListener(UpdateItemSlots);
			HOClueFoundSignal.RemoveListener(ClueFound);
			HOSetupClueFoundEffectSignal.RemoveListener(SetupClueFoundEffect);
			HOShowClueFoundPopupSignal.RemoveListener(ShowClueFoundPopup);
			HOClueFoundCompletedSignal.RemoveListener(ShowClueFoundPopupCompleted);
			View.PauseStateChangeSignal.RemoveListener(PauseStateChanged);
			View.QuitSignal.RemoveListener(HandleQuit);
			
			View.AppPauseStatusChangedSignal.RemoveListener(ApplicationPaused);
			View.ClueFoundCompleted.RemoveListener(HOClueFoundCompletedSignal.Dispatch);

			// The tick listener and back-button handler are added only in GameStarts; they are
			// cleared here too so that a mediator removed mid-game leaves neither behind.
			TickService.FrameUpdateSignal.RemoveListener(UpdateMultiplierBar);
			BackButtonView.PopBackButtonHandler(HandleBackButtonPressed);
		}

		private void ClueFound(Clue clue)
		{
			// Pauses through the signal directly rather than PauseStateChanged, so no sound plays
			// and the pause menu stays closed. The flag makes the back button do nothing until
			// ShowClueFoundPopupCompleted clears it.
			GamePauseTriggered(true);
			_clueFoundShowing = true;
		}

		private void SetupClueFoundEffect(HOItemFoundAnimationInfo info, System.Action<string> callback)
		{
			View.ShowClueFoundEffect(info, callback);
		}
		
		private void ShowClueFoundPopup()
		{
			View.ShowClueFoundMenu();
			PlaySFXSignal.Dispatch("clue_show");
			// False fades game audio down while the popup is open; ShowClueFoundPopupCompleted
			// dispatches true to restore it.
			FadeGameAudioSignal.Dispatch(false);
		}
		
		private void ShowClueFoundPopupCompleted()
		{
			FadeGameAudioSignal.Dispatch(true);
			PlaySFXSignal.Dispatch("clue_remove");
			_clueFoundShowing = false;
		}

		private void OnSkip()
		{
			HOSkipClueFoundEffectSignal.Dispatch();
		}

		private void UpdateItemSlots(HOContainer[] activeObjects)
		{
			// Null containers stay null so the view blanks those slots. Other slots look up a key
			// made of the scene's CompleteId, a dot and the item id; for example, scene id "A" and
			// item id "B" give "A.B".
			string[] texts = activeObjects.Select(hoc => hoc != null ? Localization.GetText(HOGameModel.Scene.CompleteId + '.' + HOConstants.GetItemId(hoc)) : null).ToArray();
			View.UpdateItems(texts);
		}

		private void UpdateMultiplierBar(float deltaTime)
		{
			// The bar moves only while unpaused and a multiplier above 1 is active; otherwise it
			// keeps its last fill.
			if(!HOGameModel.Paused && HOGameModel.ScoreMultiplier > 1)
			{
				View.UpdateMultiplierBar(HOGameModel.ScoreMultiplierRemainingProgress);
			}
		}
		
		////////////
		// EVENTS //
		////////////
		
		private void GameStarts()
		{
			View.gameObject.SetActive(true);
			
			TickService.FrameUpdateSignal.AddListener(UpdateMultiplierBar);
			// Registered only once the game starts, so the back button does nothing before then.
			// GameEnds, HandleQuit and OnRemove pop it.
			BackButtonView.PushBackButtonHandler(HandleBackButtonPressed);
		}
		
		private void GameEnds()
		{
			BackButtonView.PopBackButtonHandler(HandleBackButtonPressed);

			TickService.FrameUpdateSignal.RemoveListener(UpdateMultiplierBar);
			// Unity's overloaded comparison also treats a destroyed object as null, so teardown
			// logs an error instead of throwing.
			if(View.gameObject != null)
			{
				View.gameObject.SetActive(false);
			}
			else
			{
				AlsanorDebug.LogError("View.gameObject should not be null.");
			}
		}

		private void ApplicationPaused(bool pauseStatus)
		{
			// Reacts only when the app is suspended and the game is not already paused. Resuming
			// does nothing, so the player comes back to the open pause menu.
			if(pauseStatus && !HOGameModel.Paused)
			{
				PauseStateChanged(pauseStatus);
			}
		}


		private void PauseStateChanged(bool pause)
		{
			PlaySFXSignal.Dispatch("tap_close");
			GamePauseTriggered(pause);
			View.TogglePauseMenu(pause);
		}

		private void GamePauseTriggered(bool pause)
		{
			HOPauseSignal.Dispatch(pause);
		}

		private void HandleBackButtonPressed()
		{
			// Ignored while the HUD is inactive or a clue popup is up, so the back button cannot
			// unpause during the clue sequence.
			if(!View.gameObject.activeInHierarchy || _clueFoundShowing)
			{
				return;
			}

			TutorialStep currentTutorial = TutorialConfigManager.CurrentTutorial;

			// During the HOItem and TaskComplete tutorial steps the back button cannot open the
			// pause menu, but it can still close the menu if the game is already paused.
			if((HOGameModel.Paused == false) && 
				(currentTutorial == TutorialStep.HOItem ||
				 currentTutorial == TutorialStep.TaskComplete))
			{
				return;
			}
			//Simulate button click
			PauseStateChanged(!HOGameModel.Paused);
		}

		private void HandleQuit()
		{
			// Clears the same hooks GameEnds clears before dispatching quit, so they are gone even
			// if no end signal arrives.
			BackButtonView.PopBackButtonHandler(HandleBackButtonPressed);
			TickService.FrameUpdateSignal.RemoveListener(UpdateMultiplierBar);
			PlaySFXSignal.Dispatch("tap_close");
			HOQuitSignal.Dispatch();
		}
	}
}
