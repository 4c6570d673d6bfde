/*
 * Numbers notification kinds 1 to 7; the default value 0 names no member.
 */
namespace Alsanor.HiddenGame.Controller.Notifications {
	public enum NotificationID {
		ENERGY_FULL = 1,
		NEXT_EPISODE = 2,
		TIMER_TASK = 3,
		RETENTIION_1 = 4,
		RETENTIION_2 = 5,
		RETENTIION_3 = 6,
		RETENTIION_4 = 7,
	}
}//Alsanor.HiddenGame.Controller.Notifications
