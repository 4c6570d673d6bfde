/*
 * Decides whether to ask the player to enable notifications and, if so, shows a generic popup
 * built on first use. Execute checks the conditions, retains itself, shows the popup, then stamps
 * the ask time and raises the request count. The command stays alive until one of the two button
 * callbacks closes the popup, saves the settings and releases it. Accepting also requests the OS
 * permission and sets AllowNotifications.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Constants;
using Alsanor.HiddenGame.Model.Localization;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Service;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Util;
using Alsanor.HiddenGame.Views.Common;
using Player = Alsanor.HiddenGame.Model.Player.Progress.Player;
using Setting = Alsanor.HiddenGame.Model.Player.Setting;

namespace Alsanor.HiddenGame.Controller.Notifications
{
    public class TryTriggerNotificationsPopupCommand : Command
    {
        [Inject]
        public Player Player
        {
            get;
            set;
        }

        [Inject]
        public GameSettings GameSettings { get; set; }

        [Inject]
        public SaveSettingsSignal SaveSettingsSignal { get; set; }

        [Inject]
        public ShowGenericPopupSignal ShowGenericPopupSignal { get; set; }

        [Inject]
        public ITimeService TimeService { get; set; }

        [Inject]
        public IEpisodeManager EpisodeManager { get; set; }

        /// <summary>
        /// Filled in on first access through PopupConfig; a null buttonCallbacks marks it as not
        /// yet built.
        /// </summary>
        private PopupConfig _popupConfig;

        private PopupConfig PopupConfig
        {
            get
            {
                // Builds the config only once per command, so the close dispatches in both
                // handlers reuse the same id, captions and callbacks.
                if (_popupConfig.buttonCallbacks == null)
                {
                    _popupConfig.id = GenericPopUpId.Notification;
                    _popupConfig.buttonCallbacks = new UnityEngine.Events.UnityAction[]
                        {HandleButtonOk, HandleCancel};

                    //determine correct decline key
                    var declineKey = GetLocaKeyForDeclineButton();

                    _popupConfig.buttonCaptions = new string[]
                    {
                        Localization.GetText("notificationspopup.enablenotifications.accept"),
                        Localization.GetText(declineKey)
                    };
                    _popupConfig.message = Localization.GetText("notificationspopup.enablenotifications.title");
                    _popupConfig.body = Localization.GetText("notificationspopup.enablenotifications.body");
                }

                return _popupConfig;
            }
        }

        public override void Execute()
        {
            if (ShouldShowNotificationsRequest())
            {
                // Keeps the command alive after Execute returns; HandleButtonOk or HandleCancel
                // balances it with Release.
                Retain();
                ShowGenericPopupSignal.Dispatch(true, PopupConfig);

                // Updated after the dispatch, so the PopupConfig getter chose the decline caption
                // from the count before this showing.
                GameSettings.DateAskedForNotifications = TimeService.CurrentTime;
                GameSettings.NotificationsRequestCount++;
            }
        }

        /// <summary>
        /// Returns the last-decline key once at least two earlier requests were counted. Example:
        /// on the third showing the count is still 2 when the config is built, so the last-decline
        /// text is used.
        /// </summary>
        private string GetLocaKeyForDeclineButton()
        {
            return GameSettings.NotificationsRequestCount >= 2 ? "notificationspopup.enablenotifications.lastdecline" : "notificationspopup.enablenotifications.decline";
        }

        /// <summary>
        /// True only when notifications are off and the game language is in
        /// SupportedLanguages.languages, and either the first-request case or the repetition case
        /// holds. The episode index is looked up even when both cases later fail.
        /// </summary>
        private bool ShouldShowNotificationsRequest()
        {
            // Don't ask to enable notifications if notifications are already enabled
            if (GameSettings.AllowNotifications)
                return false;

            // It should be shown at the end of tutorial
            var currentEpisodeIndex = EpisodeManager.GetEpisodeIndex(Player.CurrentEpisode.Id);
            // First-request case: nothing counted yet and the player sits at exactly the
            // configured episode index and task index.
            var shouldShowAfterTutorial = GameSettings.NotificationsRequestCount == 0 && currentEpisodeIndex == GameConstants.EPISODE_INDEX_NEEDED_FOR_FIRST_REQUEST && Player.AtTaskInEpisode == GameConstants.TASK_INDEX_NEEDED_FOR_FIRST_REQUEST;

            // Or 7 days after last asked ONLY if it's a repetitive task of at least 1h and only if it was asked less than 3 times and after tutorial
            var task = Player.CurrentTask as Setting.ITimedTask;
            // The repetition case needs the current task to be an ITimedTask; any other task makes
            // it false. The date test uses <=, so it can pass at the exact moment the block period
            // after the last ask runs out.
            var isTimeForRepetition = task != null && task.TimerPeriodInMinutes >= GameConstants.MIN_TIMER_LENGTH_FOR_NOTIFACTIONS_REQUEST_IN_MINUTES && GameSettings.NotificationsRequestCount < GameConstants.MAX_NOTIFICATIONS_REQUESTS && currentEpisodeIndex > 1 && GameSettings.DateAskedForNotifications.AddDays(GameConstants.BLOCK_NOTIFICATIONS_REQUEST_TIME_IN_DAYS) <= TimeService.CurrentTime;

            // The language filter applies to both cases, so an unsupported language suppresses
            // even the first request.
            var isLanguageSupported = Array.Exists(SupportedLanguages.languages, l => l == GameSettings.Language);

            return (shouldShowAfterTutorial || isTimeForRepetition) && isLanguageSupported;
        }

        /// <summary>
        /// Dispatches the same config with false, the counterpart of the true used to show it. Then
        /// it asks for permission, marks notifications allowed, persists the settings and ends the
        /// command.
        /// </summary>
        private void HandleButtonOk()
        {
            ShowGenericPopupSignal.Dispatch(false, PopupConfig);
            NotificationHelper.RequestPermission();
            GameSettings.AllowNotifications = true;
            SaveSettingsSignal.Dispatch();
            Release();
        }

        /// <summary>
        /// Declining still saves the settings, which persists the ask date and request count
        /// written in Execute.
        /// </summary>
        private void HandleCancel()
        {
            ShowGenericPopupSignal.Dispatch(false, PopupConfig);
            SaveSettingsSignal.Dispatch();
            Release();
        }
    }
}
