/*
 * Wraps Unity's Social API with Google Play Games for login, sign-out, achievement increments and
 * leaderboard scores. A login stores the player's id in AndroidTracking.PlusId, and sign-out
 * clears it. Increments and scores do nothing until a user is authenticated, and they invoke no
 * callback in that case, so callers must not wait on the callback before login.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using Alsanor.HiddenGame.Android;

namespace Alsanor.HiddenGame.Controller.Achievement
{
    public static class SocialHelper
    {
        public static void AuthenticateIfNecessary(Action<bool> handler = null)
        {
            // When already signed in, the handler runs at once with true and the platform is not
            // activated again.
            if (Social.localUser.authenticated)
            {
                AlsanorDebug.Log("Already authenticated.");
                if (handler != null)
                {
                    handler(true);
                }
                return;
            }

            AlsanorDebug.Log("Initializing Google Play Game Services");
            PlayGamesPlatform.DebugLogEnabled = Debug.isDebugBuild;
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate(delegate(bool success)
            {
                // The id is stored after a failed login as well as a successful one.
                AndroidTracking.PlusId = Social.localUser.id;
                AlsanorDebug.Log("Google Play Game Services auth result: " + success);
                if (handler != null)
                {
                    handler(success);
                }
            }
            );
        }

        public static void SignOut()
        {
            AndroidTracking.PlusId = string.Empty;
            PlayGamesPlatform.Instance.SignOut();
        }

        public static void IncrementAchievement(string achievementKey, int steps, Action<bool> callback)
        {
            string achievement = AchievementConstants.PlatformDependentAchievementIdForKey(achievementKey);
            if (!Social.Active.localUser.authenticated)
            {
                return;
            }
            // Exact type check, so only PlayGamesPlatform itself passes; the cast below depends on
            // it.
            if (Social.Active.GetType() != typeof(PlayGamesPlatform))
            {
                AlsanorDebug.LogError("Current Platform is not GooglePlayGamesPlatform. ");
                return;
            }
            PlayGamesPlatform platform = (PlayGamesPlatform)Social.Active;
            platform.IncrementAchievement(achievement, 1, delegate(bool success)
            {
                // The callback receives the platform's result even when it is a failure.
                if (!success)
                {
                    AlsanorDebug.LogError("Could not increment achievement");
                }
                if (callback != null)
                {
                    callback(success);
                }
            }
            );
        }

        public static void ReportScore(string leaderboardKey, long score, Action<bool> callback = null)
        {
            if (!Social.Active.localUser.authenticated)
            {
                return;
            }
            // Leaderboard ids go through the same key mapping as achievements.
            string leaderboard = AchievementConstants.PlatformDependentAchievementIdForKey(leaderboardKey);
            Social.ReportScore(score, leaderboard, delegate(bool success)
            {
                if (!success)
                {
                    AlsanorDebug.LogError("Could not post score to leaderboard");
                }
                if (callback != null)
                {
                    callback(success);
                }
            }
            );
        }
    }
}
