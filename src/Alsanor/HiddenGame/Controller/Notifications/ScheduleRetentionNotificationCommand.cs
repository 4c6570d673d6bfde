/*
 * Schedules four come-back notifications at 3, 5, 7 and 10 days, each with its own NotificationID.
 * Their texts come at random from six localized title and body pairs. Execute shuffles a shared
 * index array and uses its first four entries, so the four notifications get distinct pairs, with
 * title and body taken from the same pair.
 */
using System;
using strange.extensions.command.impl;
using Random = System.Random;
using Alsanor.HiddenGame.Model.Localization;

namespace Alsanor.HiddenGame.Controller.Notifications
{
    public class ScheduleRetentionNotificationCommand: Command
    {
        public ScheduleRetentionNotificationCommand()
        {
        }

        /// <summary>
        /// Days; index i pairs with NotificationIDs[i], and the loop runs over this array's length,
        /// so NotificationIDs must be at least as long.
        /// </summary>
        private static int[] RetentionDelay = new int[] {3, 5, 7, 10};
        private static NotificationID[] NotificationIDs = new NotificationID[] {NotificationID.RETENTIION_1, NotificationID.RETENTIION_2, NotificationID.RETENTIION_3, NotificationID.RETENTIION_4};

        private static string[] RetentionTitles = new string[]
            {
                "notification.comebackplease.title.1",
                "notification.comebackplease.title.2",
                "notification.comebackplease.title.3",
                "notification.comebackplease.title.4",
                "notification.comebackplease.title.5",
                "notification.comebackplease.title.6"
            };

        private static string[] RetentionBodies = new string[]
            {
                "notification.comebackplease.body.1",
                "notification.comebackplease.body.2",
                "notification.comebackplease.body.3",
                "notification.comebackplease.body.4",
                "notification.comebackplease.body.5",
                "notification.comebackplease.body.6"
            };


        /// <summary>
        /// Indexes into the title and body arrays, so its values must stay below their length of
        /// six. It is static, so each run reshuffles the order left by the previous one.
        /// </summary>
        private static int[] ShuffledOffsets = new int[]{0,1,2,3,4,5};


        public override void Execute()
        {
            ShuffledOffsets.Shuffle();

            for (var i = 0; i < RetentionDelay.Length; i++)
            {
                var offset = ShuffledOffsets[i];

                var title = Localization.GetText(RetentionTitles[offset]);
                var body = Localization.GetText(RetentionBodies[offset]);
                // Days to seconds: 3 days is 3 × 86400 = 259200 seconds.
                var seconds = RetentionDelay[i] * 24 * 60 * 60;

                NotificationHelper.ScheduleNotification(NotificationIDs[i], title, body, seconds);
            }
        }
    }
}
