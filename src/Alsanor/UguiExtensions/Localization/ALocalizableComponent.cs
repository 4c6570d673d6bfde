using UnityEngine;

namespace Alsanor.UguiExtensions.Localization {
	/// <summary>
	/// Represents a localizable component
	/// Implementations may contain some tween logic to give the text input extra flair.
	/// If no localizable component is assigned in ATextLocalizer, then the localizer
	/// will try to update the assigned text or button targets.
	/// </summary>
	public abstract class ALocalizableComponent : MonoBehaviour {
		/// <summary>
		/// Setting this replaces the shown text; implementations may animate the change rather than
		/// apply it at once.
		/// </summary>
		public abstract string Text { get; set; }
	}
}
