/*
 * Runs the main menu's episode map. On registration it subscribes handlers to the injected
 * signals, lays out and wires the scene buttons for the player's current episode, and pushes a
 * back-button handler. A scene click opens either a locked-scene popup or ShowSceneInfoSignal.
 * Animation signals start view coroutines, and the view's completion signal is relayed as
 * ShowNextMainMenuAnimationSignal. Any announced subview disables the map and closes the quit
 * popup, and a reset signal rebuilds everything through OnRemove then OnRegister.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using strange.extensions.mediation.impl;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.Data;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Views.MainMenu;
using Alsanor.HiddenGame.Views.Common;


namespace Alsanor.HiddenGame.Views.MainMenu
{
	public class MainMenuMediator : Mediator, IMainMenuSubviewShown
	{
		/// <summary>
		/// Set only by HandleDisableInputSignal and read by HandleBackButton, so a back press
		/// cannot open the quit popup while input is disabled.
		/// </summary>
		bool _inputDisabled;

		[Inject]
		public MainMenuView View { get; set; }
		[Inject]
		public ShowSceneInfoSignal ShowSceneInfoSignal { get; set; }
		[Inject]
		public MainMenuSubviewShownSignal MainMenuSubviewShownSignal { get; set; }
		[Inject]
		public ShowEpisodeMapSignal ShowEpisodeMapSignal { get; set; }
		[Inject]
		public Player Player { get; set; }
		[Inject]
		public EpisodeProgressUpdatedSignal EpisodeProgressUpdatedSignal { get; set; }
		[Inject]
		public ShowMainMenuSignal ShowMainMenuSignal { get; set; }
		[Inject]
		public ShowSceneProgressAtSceneButtonSignal ShowSceneProgressAtSceneButtonSignal { get; set; }
		[Inject]
		public ShowSceneStatusChangeAtSceneButtonsSignal ShowSceneStatusChangeAtSceneButtonsSignal { get; set; }
		[Inject]
		public ShowBadgeEarnedAnimationSignal ShowBadgeEarnedAnimationSignal { get; set; }
		[Inject]
		public ShowNextMainMenuAnimationSignal ShowNextMainMenuAnimationSignal { get; set; }
		[Inject]
		public ShowAvailableBadgesSignal ShowAvailableBadgesSignal { get; set; }
		[Inject]
		public ShowAllScenesSignal ShowAllScenesSignal { get; set; }
		[Inject]
		public GameState GameState { get; set; }
		[Inject]
		public SetBadgesSignal SetBadgesSignal { get; set; }
		[Inject]
		public DisableInputSignal DisableInputSignal { get; set; }
		[Inject]
		public CheckAndResumeConcludingTaskSequenceSignal CheckAndResumeConcludingTaskSequenceSignal { get; set; }
		[Inject]
		public MainMenuMediatorResetSignal MainMenuMediatorResetSignal { get; set; }


		/// <summary>
		/// Reads through to the view on every access, so after ShowEpisodeMap it yields the map's
		/// current buttons, or null when the view has no EpisodeMapView.
		/// </summary>
		SceneButtonView[] sceneButtons { get { return View.SceneButtons; } }


		public override void OnRegister()
		{
			// Each listener added here has a matching RemoveListener in OnRemove; HandleReset
			// relies on that pairing to avoid double registration.
			MainMenuSubviewShownSignal.AddListener( MainMenuSubviewShown );
			ShowAvailableBadgesSignal.AddListener( ShowAvailableBadges );
			ShowEpisodeMapSignal.AddListener( HandleShowEpisodeMap );
			ShowMainMenuSignal.AddListener( HandleShowMainMenuSignal );
			ShowSceneProgressAtSceneButtonSignal.AddListener( ShowSceneProgressAtSceneButton );
			ShowSceneStatusChangeAtSceneButtonsSignal.AddListener( ShowSceneStatusAtSceneButtons );
			DisableInputSignal.AddListener( HandleDisableInputSignal );
			ShowAllScenesSignal.AddListener( HighlightAllScenes );
			MainMenuMediatorResetSignal.AddListener( HandleReset );

			// Rebuilds the map for Player.CurrentEpisode on every registration, including after a
			// reset.
			Setup();

			// Register back-button handler
			BackButtonView.PushBackButtonHandler( HandleBackButton );
		}

		/// <summary>
		/// Detaches the button click handlers first, then the signal listeners, then pops both
		/// back-button handlers; popping DismissQuitGamePopup also clears the handler
		/// ShowQuitGamePopup pushes if the popup is still open.
		/// </summary>
		public override void OnRemove()
		{
			if( sceneButtons != null )
			{
				foreach( SceneButtonView button in sceneButtons )
				{
					UnRegisterSceneButton( button );
				}
			}
			MainMenuSubviewShownSignal.RemoveListener( MainMenuSubviewShown );
			ShowAvailableBadgesSignal.RemoveListener( ShowAvailableBadges );
			ShowEpisodeMapSignal.RemoveListener( HandleShowEpisodeMap );
			ShowMainMenuSignal.RemoveListener( HandleShowMainMenuSignal );
			ShowSceneProgressAtSceneButtonSignal.RemoveListener( ShowSceneProgressAtSceneButton );
			ShowSceneStatusChangeAtSceneButtonsSignal.RemoveListener( ShowSceneStatusAtSceneButtons );
			DisableInputSignal.RemoveListener( HandleDisableInputSignal );
			ShowAllScenesSignal.RemoveListener( HighlightAllScenes );
			MainMenuMediatorResetSignal.RemoveListener( HandleReset );

			BackButtonView.PopBackButtonHandler( HandleBackButton );
			BackButtonView.PopBackButtonHandler( DismissQuitGamePopup );
		}

		protected void Setup()
		{
			SetupEpisodeMap();
		}

		/// <summary>
		/// OnRemove runs before OnRegister so every listener and back-button handler is unhooked
		/// before being added again.
		/// </summary>
		void HandleReset()
		{
			OnRemove();
			OnRegister();
		}

		/// <summary>
		/// Opens the quit popup only when input is enabled and the view is not running a scene
		/// status animation.
		/// </summary>
		void HandleBackButton()
		{
			// If the menu input is disabled -> return immediately.
			if( _inputDisabled )
			{
				return;
			}

			// Do not push back-button as long as it is not allowed (e.g. status animation of scenes).
			if( View.IsAnimatingSceneStatusChange() )
			{
				return;
			}
			ShowQuitGamePopup();
		}

		/// <summary>
		/// Any subview shown over the menu, including this mediator's own dispatches, disables the
		/// scene buttons; callers that want the map usable again call EnableEpisodeMap(true) after
		/// dispatching.
		/// </summary>
		public void MainMenuSubviewShown( Type viewType )
		{
			EnableEpisodeMap( false );
			DismissQuitGamePopup();
		}

		void ShowAvailableBadges()
		{
			HighlightIncompletedScenes();
			// This dispatch disables the map through MainMenuSubviewShown, so the re-enable on the
			// next line must come after it.
			MainMenuSubviewShownSignal.Dispatch( View.GetType() );
			EnableEpisodeMap( true );
		}

		void ShowSceneLockedPopup( Scene scene )
		{
			// A scene-specific key wins, e.g. id "scene3" looks for
			// "scene3.mainmenuscene.popupscenelocked"; otherwise the generic text is formatted
			// with the localized text of scene.CompleteId.
			string id = scene.Id + ".mainmenuscene.popupscenelocked";
			string message;
			if( Localization.GetKeys().Contains( id ) )
			{
				message = Localization.GetText( id );
			}
			else
			{
				message = Localization.GetFormattedText( "mainmenuscene.popupscenelocked", Localization.GetText( scene.CompleteId ) );
			}
			View.SceneLockedPopup.Show( true, message );

			// Removed again in HandleSceneLockedPopupClicked, so each opening of the popup handles
			// one click.
			View.SceneLockedPopup.ButtonClickedSignal.AddListener( HandleSceneLockedPopupClicked );

			// Disables the scene buttons while the popup is open; HandleSceneLockedPopupClicked
			// turns them back on.
			MainMenuSubviewShownSignal.Dispatch( View.SceneLockedPopup.GetType() );
		}

		/// <summary>
		/// Any button name closes the popup and re-enables the map.
		/// </summary>
		void HandleSceneLockedPopupClicked( string buttonName )
		{
			View.SceneLockedPopup.ButtonClickedSignal.RemoveListener( HandleSceneLockedPopupClicked );
			View.SceneLockedPopup.Show( false, (string)null );
			EnableEpisodeMap( true );
		}

		void ShowQuitGamePopup()
		{
			AlsanorDebug.Log( "Showing Quit game popup" );

			// The first caption and callback quit the application, the second dismisses the popup.
			PopupConfig popupConfig = new PopupConfig();
			popupConfig.id = GenericPopUpId.ConfirmQuit;
			popupConfig.message = Localization.GetText( "quitdialog.body" );
			popupConfig.buttonCaptions = new string[] { Localization.GetText( "quitdialog.ok" ), Localization.GetText( "quitdialog.cancel" ) };
			popupConfig.buttonCallbacks =
				new UnityAction[]
				{
					new UnityAction( Application.Quit ),
					new UnityAction( DismissQuitGamePopup )
				};
			View.QuitGamePopup.Show( true, popupConfig );

			View.QuitGamePopup.ButtonClickedSignal.AddListener( HandleQuitGamePopupButton );
			// Pushed on top of HandleBackButton so a back press while the popup is open dismisses
			// it; DismissQuitGamePopup pops it again.
			BackButtonView.PushBackButtonHandler( DismissQuitGamePopup );
		}

		void DismissQuitGamePopup()
		{
			View.QuitGamePopup.ButtonClickedSignal.RemoveListener( HandleQuitGamePopupButton );
			View.QuitGamePopup.Show( false, (string)null );
			BackButtonView.PopBackButtonHandler( DismissQuitGamePopup );
		}

		/// <summary>
		/// Only the "ButtonPositive" name quits; every click, quitting or not, ends by dismissing
		/// the popup.
		/// </summary>
		void HandleQuitGamePopupButton( string buttonName )
		{
			if( buttonName == "ButtonPositive" )
			{
				AlsanorDebug.Log( "Player quit application from main menu." );
				Application.Quit();
			}
			DismissQuitGamePopup();
		}

		void HandleShowEpisodeMap()
		{
			EnableEpisodeMap( true );
		}

		/// <summary>
		/// Old click handlers are removed while the buttons still carry their previous scene ids,
		/// because ShowEpisodeMap reassigns those ids.
		/// </summary>
		void SetupEpisodeMap()
		{
			if( sceneButtons != null )
			{
				foreach( SceneButtonView button in sceneButtons )
				{
					UnRegisterSceneButton( button );
				}
			}

			// The scale factor depends on whether the current episode's id counts as bundled in
			// GameConstants.
			View.ShowEpisodeMap( Player.CurrentEpisode, AssetFormats.GetAssetScaleFactor( GameConstants.IsBundledEpisode( Player.CurrentEpisode.Id ) ) );

			foreach( SceneButtonView button in sceneButtons )
			{
				RegisterSceneButton( button );
			}

			EnableEpisodeMap( true );
		}

		/// <summary>
		/// Buttons whose SceneId names no scene in the current episode are deactivated and get no
		/// listener.
		/// </summary>
		private void RegisterSceneButton( SceneButtonView button )
		{
			Scene scene = Player.CurrentEpisode.FindItem<Scene>( button.SceneId );

			if( scene == null )
			{
				button.gameObject.SetActive( false );
				return;
			}

			// A listener left from an earlier episode's scene id is dropped first, so only one remains.
			button.OnSceneButtonClicked.RemoveListener( HandleSceneButtonClicked );
			button.OnSceneButtonClicked.AddListener( HandleSceneButtonClicked );
			// The fourth argument is true only when the current hidden-object game is on this
			// scene and raised its mastery; the third and fifth come from GameState's scene lists.
			button.SetupView( scene.Progress, GameState.HOGameModel, GameState.DiscoveredScenesToShow.Contains( scene ),
				GameState.HOGameModel != null && GameState.HOGameModel.Scene == scene && GameState.HOGameModel.MasteryProgressIncreased,
				GameState.ShowStatusUpdateForScenes.Contains( scene ) );
		}

		/// <summary>
		/// Uses the same lookup as RegisterSceneButton, so buttons that got no listener are
		/// skipped.
		/// </summary>
		private void UnRegisterSceneButton( SceneButtonView button )
		{
			Scene scene = Player.CurrentEpisode.FindItem<Scene>( button.SceneId );

			if( scene == null )
			{
				return;
			}

			button.OnSceneButtonClicked.RemoveListener( HandleSceneButtonClicked );
		}

		/// <summary>
		/// Called with false whenever a subview is shown and with true once the map should take
		/// taps again.
		/// </summary>
		void EnableEpisodeMap( bool status )
		{
			Array.ForEach( sceneButtons, ( btn ) => { btn.Enable = status; } );
		}

		/// <summary>
		/// A scene whose Progress.Disabled is set shows the locked popup instead of dispatching
		/// ShowSceneInfoSignal.
		/// </summary>
		void HandleSceneButtonClicked( string sceneId )
		{
			Scene clickedScene = Player.CurrentEpisode.FindItem<Scene>( sceneId );

			// Check if scene is locked.
			if( clickedScene.Progress.Disabled )
			{
				ShowSceneLockedPopup( clickedScene );
				return;
			}

			ShowSceneInfoSignal.Dispatch( clickedScene );
		}

		void HighlightIncompletedScenes()
		{
			// Keeps incomplete scenes whose Mastery is below MasteryLock - 1; with MasteryLock 5,
			// Mastery 3 is highlighted and Mastery 4 is not.
			View.HighlightScenButtons( Player.CurrentEpisode.FindIncompleteScenes()
				.Where( scene => scene.Progress.Mastery < scene.Progress.MasteryLock - 1 ) // Scene is not complete with latest mastery
				.Select( scene => scene.Id ).ToList() );
		}

		void HighlightAllScenesObjects()
		{
			View.HighlightScenButtons( Player.CurrentEpisode.FindAllPlayableScenes().Select( scene => scene.Id ).ToList() );
		}

		/// <summary>
		/// Starting badges are set before the animation; OnBadgeGained relays each badge reached
		/// during it, and ShowNextAnimation runs when the view signals completion.
		/// </summary>
		void ShowSceneProgressAtSceneButton( HOGameModel hoGameModel )
		{
			SetBadgesSignal.Dispatch( hoGameModel.StartingBadges );
			View.SceneButtonsAnimationCompletedSignal.AddListener( ShowNextAnimation );
			View.ShowSceneProgressAnimation( hoGameModel, OnBadgeGained );
		}

		void OnBadgeGained( int badgeToDisplay )
		{
			ShowBadgeEarnedAnimationSignal.Dispatch( badgeToDisplay );
		}

		void ShowSceneStatusAtSceneButtons( List<Scene> scenesToAnimate )
		{
			View.SceneButtonsAnimationCompletedSignal.AddListener( ShowNextAnimation );
			View.ShowSceneStatusChangeAnimation( scenesToAnimate );
		}

		/// <summary>
		/// Removing itself first means each animation started here produces exactly one
		/// ShowNextMainMenuAnimationSignal.
		/// </summary>
		void ShowNextAnimation()
		{
			View.SceneButtonsAnimationCompletedSignal.RemoveListener( ShowNextAnimation );

			ShowNextMainMenuAnimationSignal.Dispatch();
		}

		void HighlightAllScenes()
		{
			HighlightAllScenesObjects();
			MainMenuSubviewShownSignal.Dispatch( View.GetType() );
			EnableEpisodeMap( true );
		}

		/// <summary>
		/// The view turns off its raycaster, and the flag also blocks the back button.
		/// </summary>
		void HandleDisableInputSignal( bool state )
		{
			View.DisableInput( state );
			_inputDisabled = state;
		}

		/// <summary>
		/// Shows or hides the view's grandparent object through IsActive.
		/// </summary>
		void HandleShowMainMenuSignal( bool state )
		{
			View.IsActive = state;
		}

		/// <summary>
		/// Unity calls this with false when the app resumes; only then is the concluding task
		/// sequence checked and resumed.
		/// </summary>
		void OnApplicationPause( bool pause )
		{
			if( !pause )
			{
				CheckAndResumeConcludingTaskSequenceSignal.Dispatch();
			}
		}
	}
}
