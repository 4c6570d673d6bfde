/*
 * Cancels the notifications for all NotificationID values through NotificationHelper and completes
 * at once.
 */
using strange.extensions.command.impl;

namespace Alsanor.HiddenGame.Controller.Notifications
{
    public class ClearAllNotificationsCommand: Command
    {
        public override void Execute()
        {
            NotificationHelper.CancelAllNotifications();
        }
    }
}
