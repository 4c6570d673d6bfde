// Stand-in for Unity's Social API (engine and device services not available here): forwards to the active platform, which stays signed out.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>
	/// The game's social service: everything goes to Active, which is a signed-out platform until
	/// another (Google Play Games) is activated.
	/// </summary>
	public static class Social
	{
		private static ISocialPlatform _active;

		public static ISocialPlatform Active
		{
			get
			{
				if (_active == null)
					_active = new SignedOutSocialPlatform();
				return _active;
			}
			set { _active = value; }
		}

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}
	}
}
