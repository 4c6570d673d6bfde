// Stand-in for Unity's ISocialPlatform (engine not available here): a game service for sign-in, achievements and leaderboards.
using System;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// A social platform as Social.Active: its local user, achievement and score reports, and its
	/// native UIs.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		/// <summary>
		/// Reports achievement progress in percent (0–100); the callback gets the success.
		/// </summary>
		void ReportProgress(string achievementID, double progress, Action<bool> callback);

		void ReportScore(long score, string board, Action<bool> callback);

		void ShowAchievementsUI();

		void ShowLeaderboardUI();
	}
}
