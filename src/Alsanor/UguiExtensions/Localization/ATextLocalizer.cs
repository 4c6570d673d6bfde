using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.UguiExtensions.Localization
{
	/// <summary>
	/// Looks up text by key and pushes it to one target, checked in order: the assigned localizable
	/// component, then a Text, then a Button label.
	/// </summary>
	public abstract class ATextLocalizer : MonoBehaviour
	{
		[SerializeField][HideInInspector] protected string key;

		/// <summary>
		/// Optional specialized localizable component for fancy input mechanics or the like
		/// 
		/// MonoBehaviours that derive from ALocalizableComponent will act like this, text components
		/// by themselves are localized without fancy input possibilities.
		/// </summary>
		public ALocalizableComponent target;

		/// <summary>
		/// Called only with a non-empty key.
		/// </summary>
		protected abstract string GetText(string key);
		public abstract List<string> GetAvailableKeys();
		
		private Text _textComponent;
		private Text textComponent {
			get {
				if (!_textComponent) {
					_textComponent = GetComponent<Text>();
				}
				return _textComponent;
			}
		}

		private Button _buttonComponent;
		private Button buttonComponent {
			get {
				if (!_buttonComponent) {
					_buttonComponent = GetComponent<Button>();
				}
				return _buttonComponent;
			}
		}

		/// <summary>
		/// It is intentionally public because this is where changes take effect. 
		/// If you want a component to change its locKey dynamically, this is the method you should call.
		/// 
		/// Subclassing is not the answer for text revealing animations or similar effects.
		/// The text component takes care of presenting its text to the screen. Please delegate
		/// to an ALocalizableComponent assigned as target for your eyecandy desires.
		/// </summary>
		public void SetKey(string key) {
			this.key = key;
			Refresh();
		}

		/// <summary>
		/// Subclasses register here so Refresh runs when the language changes; the matching removal
		/// happens in OnDestroy.
		/// </summary>
		protected virtual void AddLanguageChangedListener()
		{
		}

		protected virtual void RemoveLanguageChangedListener()
		{
		}

		/// <summary>
		/// Refresh runs before the listener is added, so the first text shows even if no language
		/// change ever fires.
		/// </summary>
		protected void Start() {
			Refresh();
			AddLanguageChangedListener();
		}

		protected void OnDestroy() {
			RemoveLanguageChangedListener();
		}

		/// <summary>
		/// A null or empty key leaves the current text untouched rather than clearing it.
		/// </summary>
		protected void Refresh() {
			if (!string.IsNullOrEmpty(key)) {
				UpdateComponents(GetText(key));
			}
		}

		/// <summary>
		/// Updates potential target components with the given text.
		/// This could be extended to perform several target components
		/// </summary>
		/// <param name="text">Text.</param>
		private void UpdateComponents(string text)
		{
			// A target takes priority, so a Text on the same object is not written directly and
			// any animation is kept.
			if (target != null) {
				target.Text = text;
			} else if (textComponent) {
				textComponent.text = text;
			} else if (buttonComponent) {
				buttonComponent.GetLabel().text = text;
			} else {
				AlsanorDebug.LogWarningFormatted("There is no Text component to update with text '{0}'!", text);
			}
		}

	}
}
