/*
 * Two spot kinds; Hidden comes first, so it is the default.
 */
namespace Alsanor.HiddenGame.Model.HOGame.Layout {
	public enum SpotType {
		Hidden,
		Blocked,
	}
}
