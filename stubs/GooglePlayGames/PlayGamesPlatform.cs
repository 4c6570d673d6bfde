// Stand-in for the Google Play Games plugin (Play services not available here): a social platform whose sign-in always fails.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	/// <summary>
	/// Google Play Games as a Social platform. No Play services exist here, so the player is never
	/// signed in: Authenticate and every report call back with false.
	/// </summary>
	public class PlayGamesPlatform : SignedOutSocialPlatform
	{
		private static PlayGamesPlatform _instance;

		/// <summary>
		/// Whether the plugin logs what it does; kept, nothing is logged.
		/// </summary>
		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (_instance == null)
					_instance = new PlayGamesPlatform();
				return _instance;
			}
		}

		/// <summary>
		/// Makes this platform Social.Active and answers it.
		/// </summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void SignOut()
		{
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}
	}
}
