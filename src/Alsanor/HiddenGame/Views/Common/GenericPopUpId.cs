/*
 * Identifiers for popups, ranging from connectivity and update notices to rating prompts and quit
 * confirmation.
 */
namespace Alsanor.HiddenGame.Views.Common
{
	public enum GenericPopUpId
	{
		InternetRequired,
		ForceUpdate,
		EndOfContent,
		Notification,
		LoveGamePopup,
		RatingPopup,
		FeedbackPopup,
		GenericPopup,
		IapWarning,
		ConfirmQuit
	}
}
