/*
 * Records episode-completion achievements after an optional social sign-in. Execute stops at once
 * if sign-in at start is disabled in GameSettings. Otherwise it asks SocialHelper to authenticate
 * and continues in TryBookAchievement, which saves the outcome to GameSettings and, on success,
 * maps the zero-based index of the current episode to achievement progress.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Model.Player;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service.Configuration;
using UnityEngine.SocialPlatforms;
using UnityEngine;
using Alsanor.HiddenGame.Constants;

namespace Alsanor.HiddenGame.Controller.Achievement
{
    public class FinishEpisodeAchievementCommand : Command
    {
        [Inject]
        public Player Player { get; set; }

        [Inject]
        public IEpisodeManager EpisodeManager { get; set; }

        [Inject]
        public GameSettings GameSettings { get; set; }

        [Inject]
        public SaveSettingsSignal SaveSettingsSignal { get; set; }

        private void ReportProgress(string achievementKey, float progress)
        {
            string achievementId = AchievementConstants.PlatformDependentAchievementIdForKey(achievementKey);
            // Progress is sent only while the local user is signed in. A failed report is only
            // logged.
            if (Social.localUser.authenticated)
            {
                Social.ReportProgress(achievementId, progress/*in percent*/, success =>
                {
                    if (!success)
                    {
                        AlsanorDebug.LogError("Could not Report progress on {} achievement", achievementId);
                    }
                });
            }     
        }

        public override void Execute()
        {
            if (GameSettings.DisableSocialLoginOnStart)
            {
                return;
            }

            SocialHelper.AuthenticateIfNecessary(TryBookAchievement);
        }

        private void TryBookAchievement(bool loginSuccessful)
        {
            // A failed login sets the flag, so later runs of this command return early in Execute.
            // The settings are saved before the success check so that both outcomes persist.
            GameSettings.DisableSocialLoginOnStart = !loginSuccessful;
            SaveSettingsSignal.Dispatch();

            if (!loginSuccessful)
            {
                return;
            }

            var episodeId = Player.CurrentEpisode.Id;
            var episodeIndex = EpisodeManager.GetEpisodeIndex(episodeId);
            // Indexes are zero-based: 0, 2 and 12 complete the episode 1, 3 and 13 achievements.
            // Each completion except the last also reports 0 percent on the next achievement. Any
            // other index only logs.
            switch (episodeIndex)
            {
                case 0:
                    ReportProgress(AchievementConstants.finish_episode_1, 100);
                    ReportProgress(AchievementConstants.finish_episode_3, 0);
                    break;
                case 2:
                    ReportProgress(AchievementConstants.finish_episode_3, 100);
                    ReportProgress(AchievementConstants.finish_episode_13, 0);
                    break;
                case 12:
                    ReportProgress(AchievementConstants.finish_episode_13, 100);
                    break;
                default:
                    AlsanorDebug.Log("There is no achievement for episode number: " + episodeId);
                    break;
            }
        }
    }
}
