/*
 * Thin static wrapper over the EtceteraAndroid local notification calls. It uses NotificationID
 * values as the notification ids, so each kind can be cancelled by its id.
 */
using System;
namespace Alsanor.HiddenGame.Controller.Notifications
{
    public static class NotificationHelper
    {
        public static void RequestPermission()
        {

        }

        public static void CancelAllNotifications()
        {
            foreach (int id in Enum.GetValues(typeof(NotificationID)))
            {
                EtceteraAndroid.cancelNotification(id);
            }
        }

        public static void ScheduleNotification(NotificationID id, string title, string body, long timeInSeconds)
        {
            // The body string fills two of the text arguments, and the enum value is cast to the
            // int id.
            EtceteraAndroid.scheduleNotification(timeInSeconds, title, body, body, string.Empty, "ic_launcher_small", "ic_launcher", (int)id);
        }

        public static void cancelNotification(NotificationID id)
        {
            EtceteraAndroid.cancelNotification((int)id);
        }
    }
}
