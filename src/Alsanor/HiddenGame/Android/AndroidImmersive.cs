/*
 * Static wrappers call Java static methods that turn Android immersive mode on or off. The
 * MaintainImmersiveMode component checks every frame and turns it back on when a touch ends, or
 * when the soft keyboard is hidden after having been shown.
 */
using UnityEngine;

namespace Alsanor.HiddenGame.Android {
	public class AndroidImmersive {
		public static void EnableImmersiveMode () {
			AndroidJavaClass enabler = new AndroidJavaClass("com.cyvelio.game.immersivemode.ImmersiveModeEnabler");
			enabler.CallStatic("EnableImmersiveMode");
		}

		public static void DisableImmersiveMode () {
			AndroidJavaClass enabler = new AndroidJavaClass("com.cyvelio.game.immersivemode.ImmersiveModeEnabler");
			enabler.CallStatic("DisableImmersiveMode");
		}
	}

	public class MaintainImmersiveMode : MonoBehaviour {

		/// <summary>
		/// Set the first time the keyboard is seen and never cleared, so from then on every frame
		/// with the keyboard hidden turns immersive mode on again.
		/// </summary>
		private bool keyBoardWasShown;

		void CheckKeyboardWasShown() {

			bool isVisible = TouchScreenKeyboard.visible;
			if (isVisible && !keyBoardWasShown) {
				keyBoardWasShown = true;
			}

			if (keyBoardWasShown && !isVisible) {
				AndroidImmersive.EnableImmersiveMode();
			}
		}

		void CheckTapped() {

			Touch[] touches = Input.touches;
			foreach (Touch touch in touches) {

				if (touch.phase == TouchPhase.Ended) {
					AndroidImmersive.EnableImmersiveMode();
				}
			}
		}

		void Update() {

			CheckKeyboardWasShown();
			CheckTapped();
		}
	}
}
