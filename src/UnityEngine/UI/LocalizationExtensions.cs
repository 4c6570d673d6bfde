/*
 * Sends Text and Button localization to an ATextLocalizer and finds a button's label.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.UguiExtensions.Localization;

namespace UnityEngine.UI {
	public static class LocalizationExtensions {
		public static void Localize(this Text component, string key) {
			// The ATextLocalizer must be on the same GameObject as the Text.
			component.GetComponent<ATextLocalizer>().SetKey(key);
		}

		public static void Localize(this Button component, string key) {
			component.GetLabel().Localize(key);
		}

		public static Text GetLabel(this Button component) {
			// The label is the first Text found on the button or its children, including inactive
			// ones. Index 0 throws if there is none.
			return component.GetComponentsInChildren<Text>(true)[0];
		}

		public static void SetText(this Button component, string text) {
			component.GetLabel().text = text;
		}
	}
}
