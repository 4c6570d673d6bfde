/*
 * Keeps a requested-visibility flag and a set of suppressing objects, and after every change works
 * out whether the Android progress spinner should show, then calls the matching Java static
 * method. A request to show takes effect only while no suppressor is registered.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.HiddenGame.Android {
	public class ProgressSpinner {

		static List<GameObject> allSuppressors = new List<GameObject>();
		static bool isVisible = false;

		public static void AddSuppressor(GameObject suppressor) {
			// Duplicates are ignored, so one RemoveSuppressor undoes any number of adds of the
			// same object.
			if (!allSuppressors.Contains(suppressor)) {
				allSuppressors.Add(suppressor);
			}

			UpdateSpinner();
		}

		public static void RemoveSuppressor(GameObject suppressor) {
			if (allSuppressors.Contains(suppressor)) {
				allSuppressors.Remove(suppressor);
			}

			UpdateSpinner();
		}

		public static void ShowSpinner () {
			isVisible = true;
			UpdateSpinner();
		}

		public static void HideSpinner () {
			isVisible = false;
			UpdateSpinner();
		}

		static void UpdateSpinner () {
			// Example: ShowSpinner with one suppressor registered keeps it hidden, and removing
			// that suppressor then shows it. Hide is sent again even when the spinner is already
			// hidden.
			if (isVisible && allSuppressors.Count == 0) {
				InternalShowSpinner();
			} else {
				InternalHideSpinner();
			}
		}

		static void InternalShowSpinner () {
			using (AndroidJavaClass spinner = new AndroidJavaClass("com.alsanor.agentalice.progressspinner.ProgressSpinner")) {
				if (spinner != null) spinner.CallStatic("ShowProgressSpinner");
			}
		}

		static void InternalHideSpinner () {
			using (AndroidJavaClass spinner = new AndroidJavaClass("com.alsanor.agentalice.progressspinner.ProgressSpinner")) {
				if (spinner != null) spinner.CallStatic("HideProgressSpinner");
			}
		}
	}
}
