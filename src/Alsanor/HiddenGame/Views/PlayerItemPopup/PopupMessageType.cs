/*
 * Tells whether an item popup reports items added or items running out.
 */
namespace Alsanor.HiddenGame.Views.PlayerItemPopup
{
	public enum PopupMessageType
	{
		Add,
		OutOf
	}
}
