/*
 * Mediates the settings menu. It opens and closes the menu on signals and the back button,
 * forwards the view's toggles and buttons to app signals, and keeps the toggles and the social
 * sign-in buttons in step with the model. Opening announces the menu through
 * MainMenuSubviewShownSignal and closing shows the episode map, so opening another subview closes
 * this one. A back-button handler is pushed when the menu opens and popped when it closes.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.Player;

namespace Alsanor.HiddenGame.Views.MainMenu {
	public class SettingsMenuMediator : Mediator, IMainMenuSubviewShown {

		[Inject]
		public SettingsMenuView View {
			get;
			set;
		}

		[Inject]
		public ShowSettingsMenuSignal ShowSettingsMenuSignal {
			get;
			set;
		}

		[Inject]
		public SaveSettingsSignal SaveSettingsSignal {
			get;
			set;
		}

		[Inject]
		public GameSettingsUpdatedSignal GameSettingsUpdatedSignal {
			get;
			set;
		}

		[Inject]
		public MainMenuSubviewShownSignal MainMenuSubviewShownSignal {
			get;
			set;
		}

		[Inject]
		public ShowEpisodeMapSignal ShowEpisodeMapSignal {
			get;
			set;
		}

		[Inject]
		public GameSettings GameSettings {
			get;
			set;
		}
		
		[Inject]
		public ToggleMusicSignal ToggleMusicSignal {
			get;
			set;
		}
		
		[Inject]
		public ToggleSFXJingleSignal ToggleSFXJingleSignal {
			get;
			set;
		}
		
		[Inject]
		public ToggleAllowMobileDownloadsSignal ToggleAllowMobileDownloadsSignal {
			get;
			set;
		}

		[Inject]
		public InitSupportViewSignal InitSupportViewSignal {
			get;
			set;
		}
		
		public override void OnRegister() {
			ShowSettingsMenuSignal.AddListener(ShowMenu);
			MainMenuSubviewShownSignal.AddListener(MainMenuSubviewShown);
			GameSettingsUpdatedSignal.AddListener(UpdateGameSettings);
			
			View.HideMenuSignal.AddListener(HideMenu);
			// Toggle values pass straight through to the app signals with no local handling.
			View.ToggleSFXUpdatedSignal.AddListener(ToggleSFXJingleSignal.Dispatch);
			View.ToggleMusicUpdatedSignal.AddListener(ToggleMusicSignal.Dispatch);
			View.ToggleMobileDownloadsUpdatedSignal.AddListener(ToggleAllowMobileDownloadsSignal.Dispatch);
			View.ShowAchievementsSignal.AddListener(HandleShowAchievementsUpdated);
			View.ShowLeaderboardSignal.AddListener(HandleShowLeaderboardUpdated);
			View.AndroidSignInSignal.AddListener(HandleSocialSignIn);
			View.AndroidSignOutSignal.AddListener(HandleSocialSignOut);
			View.ShowSupportSignal.AddListener(InitSupportViewSignal.Dispatch);

			// Runs once at registration so the view starts with the current sign-in state and
			// stored settings.
			UpdateSocialButtonsVisibility();
			UpdateGameSettings(GameSettings);
		}

		public override void OnRemove() {
			ShowSettingsMenuSignal.RemoveListener(ShowMenu);
			MainMenuSubviewShownSignal.RemoveListener(MainMenuSubviewShown);
			GameSettingsUpdatedSignal.RemoveListener(UpdateGameSettings);
			View.HideMenuSignal.RemoveListener(HideMenu);
			// The back handler is popped here too, so it is not left behind if the mediator goes
			// while the menu is open.
			BackButtonView.PopBackButtonHandler(HandleBackButton);
			View.ToggleMusicUpdatedSignal.RemoveListener(ToggleMusicSignal.Dispatch);
			View.ToggleSFXUpdatedSignal.RemoveListener(ToggleSFXJingleSignal.Dispatch);
			View.ToggleMobileDownloadsUpdatedSignal.RemoveListener(ToggleAllowMobileDownloadsSignal.Dispatch);
			View.ShowAchievementsSignal.RemoveListener(HandleShowAchievementsUpdated);
			View.ShowLeaderboardSignal.RemoveListener(HandleShowLeaderboardUpdated);
			View.AndroidSignInSignal.RemoveListener(HandleSocialSignIn);
			View.AndroidSignOutSignal.RemoveListener(HandleSocialSignOut);
			View.ShowSupportSignal.RemoveListener(InitSupportViewSignal.Dispatch);
		}
		
		private void ShowMenu() {
			MoveMenu(true);
			BackButtonView.PushBackButtonHandler(HandleBackButton);
		}

		private void HideMenu() {
			MoveMenu(false);
			BackButtonView.PopBackButtonHandler(HandleBackButton);
		}

		public void MainMenuSubviewShown(Type viewType) {
			// Opening any other subview closes this menu if it is open. Its own type is ignored
			// because opening this menu dispatches this same signal.
			if (viewType != View.GetType() && View.gameObject.activeSelf) {
				MoveMenu(false);
				BackButtonView.PopBackButtonHandler(HandleBackButton);
			}
		}

		private void MoveMenu(bool status) {
			View.MoveMenu(status);
			// Opening announces this view's type to the other subviews, and closing hands the
			// screen back to the episode map.
			if (status) {
				MainMenuSubviewShownSignal.Dispatch(View.GetType());
			} else {
				ShowEpisodeMapSignal.Dispatch();
			}
		}

		private void HandleShowAchievementsUpdated() {
			// Does nothing unless the local user is already signed in.
			if (Social.Active.localUser.authenticated) { 
				Social.ShowAchievementsUI();
			}
		}

		private void HandleShowLeaderboardUpdated() {
			if (Social.Active.localUser.authenticated) { 
				Social.ShowLeaderboardUI();
			}
		}

		private void HandleSocialSignIn() {
			// The buttons refresh only on a successful sign-in; on failure the signed-out buttons
			// stay.
			Controller.Achievement.SocialHelper.AuthenticateIfNecessary(success => {
				if (success) {
					UpdateSocialButtonsVisibility();
				}
			});
		}

		private void HandleSocialSignOut() {
			Controller.Achievement.SocialHelper.SignOut();
			// Sign-out refreshes the buttons at once, with no callback.
			UpdateSocialButtonsVisibility();
		}

		private void UpdateSocialButtonsVisibility() {
			var signedIn = Social.Active.localUser.authenticated;
			View.AndroidSignedIn.SetActive(signedIn);
			View.AndroidSignedOut.SetActive(!signedIn);
		}

		private void UpdateGameSettings(GameSettings gameSettings) {
			// The settings store mute flags, so the sound toggles show their inverse.
			View.ToggleSFX.isOn = !gameSettings.MuteSFX;
			View.ToggleMusic.isOn = !gameSettings.MuteMusic;
			View.ToggleAllowMobileDownloads.isOn = gameSettings.AllowMobileDownloads;
		}

		private void HandleBackButton() {
			HideMenu();
		}
	}
}
