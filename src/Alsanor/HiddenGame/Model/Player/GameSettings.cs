using System;
using LitJson;
using UnityEngine;
using Alsanor.HiddenGame.Util;

namespace Alsanor.HiddenGame.Model.Player
{
	/// <summary>
	/// The player's settings on this device, saved as "settings" by the storage service. A fresh
	/// install starts with these defaults (InitGameSettingsCommand then adjusts language and
	/// notifications).
	/// </summary>
	public class GameSettings
	{
		public SystemLanguage Language { get; set; }
		public bool MuteMusic { get; set; }
		public bool MuteSFX { get; set; }

		/// <summary>
		/// Whether downloads may use a mobile network, not only Wi-Fi.
		/// </summary>
		public bool AllowMobileDownloads { get; set; }

		public bool AllowNotifications { get; set; }

		/// <summary>
		/// How often, and when last, the player was asked to allow notifications.
		/// </summary>
		public int NotificationsRequestCount { get; set; }
		public DateTime DateAskedForNotifications { get; set; }

		public bool IsTutorialEnabled { get; set; }
		public bool DebugUnlocked { get; set; }

		/// <summary>
		/// Set when the social login failed, so it is not tried again at start.
		/// </summary>
		public bool DisableSocialLoginOnStart { get; set; }

		public bool HasSeenIAPWarning { get; set; }

		/// <summary>
		/// Notifications are sent only in the languages the game has texts for.
		/// </summary>
		[JsonIgnore]
		public bool AreNotificationSupportedForCurrentLanguage
		{
			get { return Array.Exists(SupportedLanguages.languages, l => l == Language); }
		}

		public GameSettings()
		{
			Language = SystemLanguage.English;
			IsTutorialEnabled = true;
			DateAskedForNotifications = DateTime.MinValue;
		}
	}
}
