/*
 * Settings menu view that turns its buttons and toggles into signals for its mediator and slides
 * itself open or closed with the legacy Animation component. Opening activates the object and
 * plays every animation state forward. Closing plays them backward and deactivates the object once
 * they stop. Start closes the menu immediately, wires the controls and fills the debug labels.
 */
using System.Collections;
using Holoville.HOTween;
using Alsanor.HiddenGame.Constants;
using UnityEngine;
using strange.extensions.signal.impl;
using UnityEngine.UI;
using Alsanor.HiddenGame.Util.Versioning;
using Alsanor.HiddenGame.Views.Common;
using static Alsanor.Services.SBS;

namespace Alsanor.HiddenGame.Views.MainMenu {
	public class SettingsMenuView : BaseView {

		[SerializeField]
		private Button _hideMenuButton;

		[SerializeField]
		private Button _hideTopMenuButton;
		
		public Text labelSbsId;
		public Text labelVersion;

        public Toggle ToggleMusic;
        public Toggle ToggleSFX;
		public Toggle ToggleAllowMobileDownloads;
		public GameObject panelRedeem;
		public Button AndroidSignInButton;
		public Button AndroidSignOutButton;
		public Button AndroidShowLeaderboardButton;
		public Button AndroidShowAchievementsButton;
		public GameObject AndroidSignedIn;
		public GameObject AndroidSignedOut;
		public GameObject AndroidSocial;
		public Button SupportButton;

		internal Signal<bool> ToggleMusicUpdatedSignal = new Signal<bool>();
		internal Signal<bool> ToggleSFXUpdatedSignal = new Signal<bool>();
		internal Signal<bool> ToggleMobileDownloadsUpdatedSignal = new Signal<bool>();
		internal Signal HideMenuSignal = new Signal();
		internal Signal AndroidSignInSignal = new Signal();
		internal Signal AndroidSignOutSignal = new Signal();
		internal Signal ShowLeaderboardSignal = new Signal();
		internal Signal ShowAchievementsSignal = new Signal();
		internal Signal ShowSupportSignal = new Signal();
		
		/// <summary>
		/// Static, so the version is loaded once and shared by every instance.
		/// </summary>
		private static string _versionString;
		private string VersionString {
			get {
				if (_versionString == null) {
					Version version = Version.Load();
					_versionString = string.Format("Version: {0}\n{1}\n{2}", version, AssetFormats.BundledFormat, AssetFormats.LaterFormat);
				}
				return _versionString;
			}
		}

		protected override void Start() {
			base.Start();
			
			// Closing with moveImmediate puts the animations at time 0, so the menu starts hidden
			// without a visible slide.
			MoveMenu(false, true);

			_hideMenuButton.onClick.AddListener(HideMenuSignal.Dispatch);
			_hideTopMenuButton.onClick.AddListener(HideMenuSignal.Dispatch);
			ToggleMusic.onValueChanged.AddListener(ToggleMusicUpdatedSignal.Dispatch);
			ToggleSFX.onValueChanged.AddListener(ToggleSFXUpdatedSignal.Dispatch);
			ToggleAllowMobileDownloads.onValueChanged.AddListener(ToggleMobileDownloadsUpdatedSignal.Dispatch);

			labelSbsId.text = string.Format("SBS ID: {0}", Credentials.user_id);
			labelVersion.text = VersionString;
			// Production builds hide both the user id and version labels.
			if (SbsConstants.PRODUCTION_BUILD) {
				labelSbsId.gameObject.SetActive(false);
				labelVersion.gameObject.SetActive(false);
			}

			AndroidSignInButton.onClick.AddListener(AndroidSignInSignal.Dispatch);
			AndroidSignOutButton.onClick.AddListener(AndroidSignOutSignal.Dispatch);
			AndroidShowAchievementsButton.onClick.AddListener(ShowAchievementsSignal.Dispatch);
			AndroidShowLeaderboardButton.onClick.AddListener(ShowLeaderboardSignal.Dispatch);

			panelRedeem.SetActive(false);

			SupportButton.onClick.AddListener(ShowSupportSignal.Dispatch);
		}

		public void MoveMenu(bool state, bool moveImmediate = false) {
			// Nothing happens when the requested state already matches activeSelf. While a close
			// is still playing the object is still active, so an open request is ignored.
			if (state != gameObject.activeSelf) {
				if (state) {
					gameObject.SetActive(true);
				}
				
				foreach (AnimationState animationState in animation) {
					animationState.speed = state ? 1 : -1;
					if (moveImmediate) {
						// Immediate moves jump to the end state: full length when opening, 0 when
						// closing.
						animationState.time = state ? animationState.length : 0f;
					} else {
						// Closing mirrors the current time, so length 0.5 and time 0.1 start the
						// reverse at 0.4; opening keeps the time as it is.
						animationState.time = state ? animationState.time : animationState.length - animationState.time;
					}
				}
				
				StartCoroutine(StartAndWaitForMoveMenuAnimationEnd(state));
			}
		}

		private IEnumerator StartAndWaitForMoveMenuAnimationEnd(bool state) {
			animation.Play();
			
			while (animation.isPlaying) {
				yield return null;
			}

			// Only closing deactivates; an opened menu stays active after its animation ends.
			if (!state) {
				gameObject.SetActive(false);
			}
		}
	}
}
