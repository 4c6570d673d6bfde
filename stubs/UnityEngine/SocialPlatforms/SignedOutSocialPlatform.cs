// Stand-in for Unity's default social platform (engine and device services not available here): never signed in.
using System;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// A platform whose user never gets signed in: sign-in and every report answer false, the UIs
	/// show nothing. Social.Active is this until a platform is activated.
	/// </summary>
	public class SignedOutSocialPlatform : ISocialPlatform
	{
		private readonly SignedOutLocalUser _localUser = new SignedOutLocalUser();

		public ILocalUser localUser
		{
			get { return _localUser; }
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}
	}

	/// <summary>
	/// A local user whose sign-in always fails; its id is empty.
	/// </summary>
	public class SignedOutLocalUser : ILocalUser
	{
		public string id
		{
			get { return string.Empty; }
		}

		public bool authenticated
		{
			get { return false; }
		}

		public void Authenticate(Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}
	}
}
